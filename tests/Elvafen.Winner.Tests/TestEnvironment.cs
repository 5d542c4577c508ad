using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Elvafen.Integration.Winner.App;
using Elvafen.Integration.Winner.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

// The native stand-ins hold process-wide state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elvafen.Winner.Tests
{
    /// <summary>
    /// The CRM stand-in from stubs/crm, started once for all tests on a port of its choosing.
    /// </summary>
    public sealed class CrmServer : IDisposable
    {
        public const string Token = "test-token";
        private readonly Process _process;

        public CrmServer()
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "crm", "crm_stub.py")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }

            _process = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(root, "stubs", "crm", "crm_stub.py")}\" --token {Token}")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            Url = _process.StandardOutput.ReadLine().Split(' ')[2];
        }

        public string Url { get; }

        public void Dispose()
        {
            _process.Kill();
        }
    }

    [CollectionDefinition("Agent")]
    public sealed class AgentCollection : ICollectionFixture<CrmServer>
    {
    }

    /// <summary>
    /// A fresh per-user folder: the program's ApplicationData points at a new temporary folder,
    /// holding an appsettings.json for the given CRM.
    /// </summary>
    public sealed class AgentFolder
    {
        public AgentFolder(string url = "", string token = "", bool prepared = true)
        {
            // Mono posts every WinForms continuation to the first thread that made a control; the
            // tests' threads change, so continuations run on the pool and forms take Invoke calls.
            System.Windows.Forms.WindowsFormsSynchronizationContext.AutoInstall = false;
            var home = Path.Combine(Path.GetTempPath(), "agent-" + Guid.NewGuid().ToString("N"));
            // Mono reads ApplicationData from XDG_CONFIG_HOME, else $HOME/.config.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, ".config"));
            Folders = FolderSettings.FromAppData();
            if (!prepared)
            {
                return;
            }

            foreach (var path in new[] { Folders.SessionsPath, Folders.BackupsPath, Folders.PickupPath, Folders.LogsPath })
            {
                Directory.CreateDirectory(path);
            }

            File.WriteAllText(AppSettingsPath, File.ReadAllText(Shipped("appsettings.json"))
                .Replace("\"URL\": \"\"", $"\"URL\": \"{url}\"").Replace("\"Token\": \"\"", $"\"Token\": \"{token}\""));
            File.Copy(Shipped("DataAccess", "Database.db"), Path.Combine(Folders.RootPath, "Database.db"));
        }

        public FolderSettings Folders { get; }

        public string AppSettingsPath => Path.Combine(Folders.RootPath, "appsettings.json");

        public static string Shipped(params string[] parts)
            => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(parts));

        /// <summary>
        /// The program's host, as Program builds it.
        /// </summary>
        public static IHost BuildHost() => Startup.CreateHostBuilder(Array.Empty<string>()).Build();
    }

    public static class Wait
    {
        /// <summary>
        /// Polls, handling this thread's window messages meanwhile, so forms made on it can take
        /// their Invoke calls.
        /// </summary>
        public static void Until(Func<bool> condition, string what = "condition")
        {
            var until = DateTime.UtcNow.AddSeconds(20);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, $"timed out waiting for {what}");
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Waits for a task while handling window messages, since the task's continuations may be
        /// posted to this thread.
        /// </summary>
        public static void For(Task task)
        {
            Until(() => task.IsCompleted, "a task");
            task.GetAwaiter().GetResult();
        }

        public static T Control<T>(System.Windows.Forms.Control form, string name) where T : System.Windows.Forms.Control
            => (T)form.Controls.Find(name, true)[0];
    }
}
