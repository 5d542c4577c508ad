/*
 * Contract for syncing designs, with syncing, synced and error events; marked Obsolete, so any use
 * raises a compiler warning.
 */
using System;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner
{
    [Obsolete("Thought we might go this way but not sure we've got time...")]
    public interface ISyncService
    {
        event EventHandler FilesSyncing;
        event EventHandler FilesSynced;
        event EventHandler<ErrorEventArgs> Error;

        Task TrySyncingDesignsWithElvafenAsync();
    }
}
