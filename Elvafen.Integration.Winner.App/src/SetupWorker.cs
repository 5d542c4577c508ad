/*
 * Builds the per-user folder tree and seeds it with the shipped settings file and database,
 * reporting the outcome as a boolean. Options are read before any folder is touched, so invalid
 * options stop setup before anything is created. Any exception from validation, directory creation
 * or copying is logged and turned into false instead of being thrown.
 */
using System;
using System.IO;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

using Elvafen.Integration.Winner.Configuration;

namespace Elvafen.Integration.Winner.App
{
    public sealed class SetupWorker
    {
        private readonly ILogger<SetupWorker> _logger;
        private readonly FolderSettings _folderSettings;
        private readonly IOptions<WinnerOptions> _winnerOptions;

        public SetupWorker(
            ILogger<SetupWorker> logger,
            FolderSettings folderSettings,
            IOptions<WinnerOptions> winnerOptions)
        {
            _logger = logger;
            _folderSettings = folderSettings;
            _winnerOptions = winnerOptions;
        }

        /// <summary>
        /// Returns true only if every step completed. Folders made before a failure stay in place,
        /// and a rerun skips whatever already exists, so calling it again is repeatable.
        /// </summary>
        public bool TryPrepareFileSystem()
        {
            // Blank paths are skipped, so an unset export folder does not cause an error.
            void CreateDirectoryIfNotExists(string path)
            {
                if (!string.IsNullOrWhiteSpace(path) && !Directory.Exists(path)) Directory.CreateDirectory(path);
            }

            try
            {
                // Reading Value runs the options validation, and a failure falls into the catch
                // below.
                var winnerOptions = _winnerOptions.Value;

                CreateDirectoryIfNotExists(_folderSettings.RootPath);
                CreateDirectoryIfNotExists(_folderSettings.SessionsPath);
                CreateDirectoryIfNotExists(_folderSettings.BackupsPath);
                CreateDirectoryIfNotExists(_folderSettings.PickupPath);
                CreateDirectoryIfNotExists(_folderSettings.ErrorPath);
                CreateDirectoryIfNotExists(winnerOptions.ShowcaseExportFolder);

                // RootPath is created above before this copy runs, so the destination folder
                // exists; Startup reads configuration from this same per-user path.
                var appSettingsPathTo = Path.Combine(_folderSettings.RootPath, "appsettings.json");

                // Existing files are never overwritten, so user settings and the database survive
                // upgrades.
                if (!File.Exists(appSettingsPathTo))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "appsettings.json"), appSettingsPathTo);

                // Copied after the settings file, so if that copy throws, the database is not
                // seeded on this run.
                var databasePathTo = Path.Combine(_folderSettings.RootPath, "Database.db");
                if (!File.Exists(databasePathTo))
                    File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataAccess", "Database.db"), databasePathTo);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error setting up files and folders");
                return false;
            }

            return true;
        }
    }
}
