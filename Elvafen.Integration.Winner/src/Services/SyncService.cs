/*
 * Pushes locally recorded design files to Elvafen and reports progress and outcome only through
 * events. FilesSyncing is raised before each upload. FilesSynced is raised when every attempted
 * upload ended Synced. Error is raised with a code for failure, lost authorisation or an
 * exception. Records are moved to Queued before any upload is tried.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Elvafen.Integration.Winner.DataAccess;
using Elvafen.Integration.Winner.Models;

namespace Elvafen.Integration.Winner.Services
{
    public sealed class SyncService : ISyncService
    {
        private readonly ILogger<SyncService> _logger;

        private readonly IDesignFileRecordService _designFileRecordService;

        private readonly IDesignFileService _designFileService;

        public SyncService(
            ILogger<SyncService> logger,
            IDesignFileRecordService designFileRecordService,
            IDesignFileService designFileService)
        {
            _logger = logger;
            _designFileRecordService = designFileRecordService;
            _designFileService = designFileService;
        }

        public event EventHandler FilesSyncing;

        public event EventHandler FilesSynced;

        public event EventHandler<ErrorEventArgs> Error;
        
        /// <summary>
        /// Marks every unsynced record Queued, then stores each one that is still Queued. Every
        /// exception is logged and raised as SYNC_FAILED, so callers only learn of failures through
        /// the Error event.
        /// </summary>
        public async Task TrySyncingDesignsWithElvafenAsync()
        {
            try
            {
                var designFiles = await _designFileRecordService.GetDesignFileRecordsFromLocalDb();
                // Deferred filter, evaluated again over the same records for Count, Any and both
                // loops below.
                var notSyncedDesigns = designFiles.Where(f => f.Status != DesignFileRecordStatus.Synced);

                _logger.LogInformation($"{notSyncedDesigns.Count()} designs found without a status of Synced");

                // With no unsynced records the method returns without raising any event.
                if(!notSyncedDesigns.Any())
                    return;

                // Every record is marked Queued before the first upload begins.
                foreach (var design in notSyncedDesigns)
                {
                    await _designFileRecordService.TryUpdatingDesignFileRecordSyncStatus(design, DesignFileRecordStatus.Queued);
                }

                bool allSuccess = true;

                foreach (var file in notSyncedDesigns)
                {
                    // Reread from the local store so that a record whose status has moved away
                    // from Queued since the loop above is skipped rather than sent.
                    var designCurrent = await _designFileRecordService.GetDesignFileRecordFromLocalDb(file.Filename);

                    if (designCurrent.Status != DesignFileRecordStatus.Queued)
                    {
                        _logger.LogInformation(designCurrent.Filename + " no longer queued to send to Elvafen - don't try and store.");
                        continue;
                    }

                    _logger.LogInformation("try storing " + designCurrent.Filename + " to Elvafen.");
                    OnFilesSyncing();

                    var storeResult = await _designFileService.TryStoreAsync(designCurrent.Filename);

                    // Lost authorisation ends the run at once: the remaining files are not
                    // attempted, and neither FilesSynced nor the general SYNC_FAILED is raised.
                    if (!storeResult.Authorised)
                    {
                        OnUnauthorised();
                        return;
                    }

                    // A missing record in the result counts as a failure, the same as any status
                    // other than Synced.
                    var storeStatus = storeResult.DesignFileRecord?.Status;

                    if (storeStatus != DesignFileRecordStatus.Synced)
                    {
                        _logger.LogError("did not store " + designCurrent.Filename + " to Elvafen successfully - show alert to user.");
                        allSuccess = false;
                    }
                }

                // Example: three unsynced files, where one is skipped, one stores as Synced and
                // one fails, give a single SYNC_FAILED with no exception. If the failing one had
                // been skipped as well, FilesSynced would be raised instead.
                if (!allSuccess)
                {
                    OnFilesNotSynced();
                    return;
                }

                OnFilesSynced();
            }
            catch (Exception e)
            {
                _logger.LogError(e.ToString());
                Error?.Invoke(this, new ErrorEventArgs("SYNC_FAILED", e));
            }
        }
        
        private void OnFilesSyncing()
        {
            FilesSyncing?.Invoke(this, EventArgs.Empty);
        }
        
        private void OnFilesSynced()
        {
            FilesSynced?.Invoke(this, EventArgs.Empty);
        }

        private void OnFilesNotSynced()
        {
            Error?.Invoke(this, new ErrorEventArgs("SYNC_FAILED", null));
        }

        private void OnUnauthorised()
        {
            Error?.Invoke(this, new ErrorEventArgs("SYNC_FAILED_UNAUTHORISED", null));
        }
    }
}
