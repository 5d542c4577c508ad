/*
 * Sync states a design file record can hold, stored as fixed integers 0 to 5.
 */
namespace Elvafen.Integration.Winner.DataAccess
{
    public enum DesignFileRecordStatus
    {
        NotSynced = 0,
        Syncing = 1,
        Synced = 2,
        Queued = 3,
        NoPickupFileFound = 4,
        Error = 5,
    }
}
