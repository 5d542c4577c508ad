using System;
using System.Threading.Tasks;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.App
{
    internal static class Program
    {
        private static ILogger<Type> _logger;

        private static IHost BuildHost(string[] args)
            => Startup
                .CreateHostBuilder(args)
                .UseConsoleLifetime()
                .Build();

        /// <summary>
        /// Windows Forms needs the entry thread to be STA. Main stays synchronous, since the
        /// attribute does not carry over to the entry point made for an async Main.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            using var host = BuildHost(args);
            _logger = host.Services.GetRequiredService<ILogger<Type>>();
            _logger.LogInformation("host built. try acquire sis.");
            using var sis = host.Services.GetRequiredService<ISingleInstanceStrategy>();

            // A second launch fails to acquire the instance lock and only passes its arguments to
            // the running copy, never starting the host.
            if (!sis.TryAcquire())
            {
                _logger.LogInformation("could not acquire. try forward command.");

                ForwardCommand(args, host.Services);

                return;
            }

            _logger.LogInformation("begin runformasync.");

            RunFormAsync(host).GetAwaiter().GetResult();
        }
        
        private static void ForwardCommand(string[] args, IServiceProvider services)
        {
            services.GetRequiredService<ICommandForwarder>().ForwardCommand(args);
        }

        private static async Task RunFormAsync(IHost host)
        {
            // Hosted services, including the command and cleanup workers, start before the form so
            // commands can arrive while the UI runs. The start is waited for on this thread, so the
            // form below runs on the STA entry thread.
            host.StartAsync().GetAwaiter().GetResult();

            _logger.LogInformation("program started.");

            // The boolean result is ignored, so the form still opens if folder setup fails.
            host.Services.GetRequiredService<SetupWorker>().TryPrepareFileSystem();
            host.Services.GetRequiredService<FormWorker>().Run();

            // Reached only after the message loop returns, which stops the background workers.
            await host.StopAsync();

            _logger.LogInformation("program stopped.");
        }
    }
}
