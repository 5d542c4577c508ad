/*
 * Builds the generic host. It loads an optional appsettings.json from the folder settings' root
 * path, reloading it when the file changes, logs through log4net, and registers services in four
 * groups. The first group binds and validates options and ties two option sections to that same
 * file. The second sets up single-instance detection through a named mutex and command passing
 * over a named pipe. The third registers the design, sync, backup and drawing services, several of
 * them behind logging decorators. The fourth registers the forms, the hosted workers, and the two
 * workers Program runs itself.
 */
using System.IO;
using System.Reflection;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Elvafen.Integration.Winner.App.Forms;
using Elvafen.Integration.Winner.Configuration;

namespace Elvafen.Integration.Winner.App
{
    public sealed class Startup
    {
        /// <summary>
        /// One GUID names both the mutex and the pipe. Every copy of the app therefore finds the
        /// same mutex, and the forwarder in a second copy meets the publisher in the first on the
        /// same pipe.
        /// </summary>
        private const string AppGuid = "49e81538-95db-4517-b6db-9f8b51e289e0";
        private const string MutexName = AppGuid;
        private const string PipeName = AppGuid;

        public static IHostBuilder CreateHostBuilder(string[] args)
        {
            // Created before the host is built, so this one object supplies the settings file path
            // and is also registered as the folder settings singleton that the workers receive.
            var folderSettings = FolderSettings.FromAppData("Elvafen", "Elvafen Winner Agent");
            var pathToAppSettings = Path.Combine(folderSettings.RootPath, "appsettings.json");

            // The content root is set to the executable's folder rather than the working
            // directory.
            return Microsoft.Extensions.Hosting.Host
                .CreateDefaultBuilder(args)
                .UseContentRoot(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location))
                .ConfigureAppConfiguration(c => { c.AddJsonFile(pathToAppSettings, optional: true, reloadOnChange: true); })
                .ConfigureServices((hostContext, services) =>
                {
                    var c = hostContext.Configuration;

                    // Data-annotation checks and the Validate delegate run when WinnerOptions is
                    // first resolved, not at startup. Invalid settings then throw on that first
                    // access.
                    services
                        .AddLogging(logging => { logging.AddLog4Net("log4net.config", true); })
                        .AddSingleton(folderSettings)
                        .AddOptions<WinnerOptions>()
                        .Bind(c.GetSection(WinnerOptions.SectionKey))
                        .ValidateDataAnnotations()
                        .Validate(WinnerOptions.Validate);

                    // Both writable sections are given the same file that was added as a
                    // configuration source above.
                    services.ConfigureWritable<ElvafenOptions>(section: c.GetSection(ElvafenOptions.SectionKey), file: pathToAppSettings);
                    services.ConfigureWritable<ShowcaseOptions>(section: c.GetSection(ShowcaseOptions.SectionKey), file: pathToAppSettings);
                })
                .ConfigureServices((hostContext, services) =>
                {
                    services.AddSingleton<ISingleInstanceStrategy>(new GlobalMutexStrategy(mutexName: MutexName));
                    
                    // The concrete class is the singleton. The two interface registrations resolve
                    // to it, so the reader used by CommandWorker and the writer used by the
                    // publishers are the same object. Being transient only repeats the lookup; the
                    // object returned is still that one instance.
                    services.AddSingleton<SingleCommandReaderWriter>();
                    services.AddTransient<ICommandReader>(sp => sp.GetRequiredService<SingleCommandReaderWriter>());
                    services.AddTransient<ICommandWriter>(sp => sp.GetRequiredService<SingleCommandReaderWriter>());

                    services.AddSingleton<ICommandVerifier, HardcodedVerifier>();

                    // A factory is used because the pipe name is passed as a constructor argument.
                    services.AddSingleton<ICommandForwarder>(sp =>
                    {
                        var logger = sp.GetRequiredService<ILogger<NamedPipeCommandForwarder>>();
                        return new NamedPipeCommandForwarder(pipeName: PipeName, logger: logger);
                    });

                    services.AddHostedService<CommandLinePublisher>();
                    // GetService is used instead of GetRequiredService, so a missing writer or
                    // verifier would be passed in as null rather than failing resolution.
                    services.AddHostedService(sp =>
                    {
                        var logger = sp.GetRequiredService<ILogger<NamedPipeCommandPublisher>>();
                        var writer = sp.GetService<ICommandWriter>();
                        var verifier = sp.GetService<ICommandVerifier>();
                        return new NamedPipeCommandPublisher(pipeName: PipeName, writer: writer, verifier: verifier, logger: logger);
                    });
                    
                    services.AddSingleton<ISystemIOWrapper, SystemIOWrapper>();
                    // Decorate replaces the registration above. Resolving ISystemIOWrapper then
                    // returns LoggingSystemIOWrapper wrapping SystemIOWrapper, so each decoration
                    // must come after the registration it wraps.
                    services.Decorate<ISystemIOWrapper, LoggingSystemIOWrapper>();
                })
                .ConfigureServices((hostContext, services) =>
                {
                    services.AddSingleton<IElvafenClient, ElvafenClient>();
                    services.Decorate<IElvafenClient, LoggingElvafenClient>();

                    services.AddSingleton<Elvafen.Int.WinnerDesign.IWinnerClient, Elvafen.Int.WinnerDesign.Client.WinnerClient>();
                    services.AddSingleton<Elvafen.Int.WinnerDesign.Client.IWinnerComLibWrapper, Elvafen.Int.WinnerDesign.Client.WinnerComLibWrapper>();
                    services.Decorate<Elvafen.Int.WinnerDesign.Client.IWinnerComLibWrapper, Elvafen.Int.WinnerDesign.Client.LoggingWinnerComLibWrapper>();
                    services.AddSingleton<IDesignFileRecordService, DesignFileRecordService>();

                    services.AddSingleton<IDesignFileService, DesignFileService>();
                    services.AddSingleton<ISyncService, Services.SyncService>();
                    services.AddSingleton<IBackupService, Services.BackupService>();
                    services.AddSingleton<IConfigurationService, Services.ConfigurationService>();
                    services.AddSingleton<IDesignSessionService, Services.DesignSessionService>();
                    services.AddSingleton<IDrawingService, Services.DrawingService>();
                    services.AddSingleton<IWinnerService2, Services.WinnerService2>();
                    // CommandWorker receives the logging wrapper around WinnerService2, not
                    // WinnerService2 directly.
                    services.Decorate<IWinnerService2, Services.LoggingWinnerService>();
                })
                .ConfigureServices((hostContext, services) =>
                {
                    services.AddSingleton<IFormProvider, FormProvider>();
                    // Each form is a singleton, so every resolution within one host returns the
                    // same form object.
                    services.AddSingleton<MainForm>();
                    services.AddSingleton<AboutForm>();
                    services.AddSingleton<BackupRecoveryForm>();
                    services.AddSingleton<SyncingForm>();
                    services.AddSingleton<SettingsForm>();
                    services.AddSingleton<SessionRecoveryForm>();
                    services.AddSingleton<ShowcaseConfigurationForm>();

                    // Hosted services are started in the order they are registered. These two
                    // workers therefore start after the command-line and named-pipe publishers.
                    services.AddHostedService<CleanupWorker>();
                    services.AddHostedService<CommandWorker>();

                    // These two are not hosted services. Program resolves them and calls them
                    // itself after the host has started, so the form runs on the entry thread.
                    services.AddSingleton<SetupWorker>(); 
                    services.AddSingleton<FormWorker>();
                });
        }
    }
}
