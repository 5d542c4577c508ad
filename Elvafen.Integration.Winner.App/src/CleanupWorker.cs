/*
 * Runs a single cleanup pass when the host starts. It deletes files in the backups folder and the
 * logs folder whose dates fall on or before midnight fourteen days ago, then finishes. All file
 * access goes through the I/O wrapper, and a folder that does not exist is skipped. Only top-level
 * files are looked at, so subfolders are left alone.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

using Elvafen.Integration.Winner.Configuration;

namespace Elvafen.Integration.Winner.App
{
    public sealed class CleanupWorker : BackgroundService
    {
        private readonly ILogger<CleanupWorker> _logger;
        private readonly FolderSettings _folderSettings;
        private readonly ISystemIOWrapper _io;

        public CleanupWorker(ILogger<CleanupWorker> logger, FolderSettings folderSettings, ISystemIOWrapper io)
        {
            _logger = logger;
            _folderSettings = folderSettings;
            _io = io;
        }

        protected override Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // DateTime.Today is local midnight, so a run on day 20 at any hour gives a limit of
            // day 6 at 00:00. Because the comparisons below use <=, a file stamped exactly at the
            // limit is also deleted.
            var limit = DateTime.Today.AddDays(-14);
            _logger.LogInformation("Deleting backups made before limit={0}", limit);
            DeleteBackupsCreatedOrModifiedBefore(limit);

            _logger.LogInformation("Deleting logs made before limit={0}", limit);
            DeleteLogsCreatedBefore(limit);

            // There is no await here, so both deletions run to the end before this method returns
            // the completed task.
            return Task.CompletedTask;
        }

        private void DeleteBackupsCreatedOrModifiedBefore(DateTime limit)
        {
            if (!_io.DirectoryExists(_folderSettings.BackupsPath))
                return;
            
            // A backup's age is the later of its creation time and its last-write time. A file
            // created long ago but written recently is therefore kept.
            foreach (var f in _io.DirectoryInfoGetFiles(_folderSettings.BackupsPath, "*", SearchOption.TopDirectoryOnly)
                .Select(f => (f, date: f.LastWriteTime <= f.CreationTime ? f.CreationTime : f.LastWriteTime))
                .Where(c => c.date <= limit)
                .Select(c => c.f))
            {
                _logger.LogInformation("Deleting backup file name={0}", f.Name);
                _io.FileDelete(f.FullName);
            }
        }

        private void DeleteLogsCreatedBefore(DateTime limit)
        {
            if (!_io.DirectoryExists(_folderSettings.LogsPath))
                return;

            // Logs are judged by creation time only, so a log created before the limit is deleted
            // even if it was written to recently.
            foreach (var f in _io.DirectoryInfoGetFiles(_folderSettings.LogsPath, "*", SearchOption.TopDirectoryOnly).Where(f => f.CreationTime <= limit))
            {
                _logger.LogInformation("Deleting log file name={0}", f.Name);
                _io.FileDelete(f.FullName);
            }
        }
    }
}
