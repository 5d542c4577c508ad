/*
 * Fixes the agent's working folders under one root and derives the Logs, Sessions, Backups, Pickup
 * and Error subfolder paths from it. The root is either any given path or a folder under the
 * user's application data.
 */
using System;
using System.IO;

namespace Elvafen.Integration.Winner.Configuration
{
    public sealed class FolderSettings
    {
        public readonly string RootPath;

        /// <summary>
        /// Holds the extension without a leading dot, so a filename needs "." + ZipFileExtension.
        /// </summary>
        public const string ZipFileExtension = "zip";

        private FolderSettings(string rootPath)
        {
            this.RootPath = rootPath;
        }

        /// <summary>
        /// Stores the path exactly as given; it is not checked, normalised or created.
        /// </summary>
        public static FolderSettings FromFolder(string path)
        {
            return new FolderSettings(path);
        }

        /// <summary>
        /// Example: on Windows this resolves to the roaming AppData folder followed by
        /// Elvafen\Elvafen Winner Agent.
        /// </summary>
        public static FolderSettings FromAppData(string companyName = "Elvafen", string agentName = "Elvafen Winner Agent")
        {
            var path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                companyName,
                agentName);

            return new FolderSettings(path);
        }

        /// <summary>
        /// Each subfolder path is rebuilt by Path.Combine on every access, and nothing here creates
        /// the folder; e.g. a RootPath of C:\Agent gives C:\Agent\Logs.
        /// </summary>
        public string LogsPath => Path.Combine(this.RootPath, "Logs");

        public string SessionsPath => Path.Combine(this.RootPath, "Sessions");

        public string BackupsPath => Path.Combine(this.RootPath, "Backups");

        public string PickupPath => Path.Combine(this.RootPath, "Pickup");

        public string ErrorPath => Path.Combine(this.RootPath, "Error");
    }
}
