/*
 * Contract for keeping design file records in a local store: list every record or fetch one by
 * filename, get or create a record from filename, quote type, lead and optional quote id, and set
 * a record's DesignFileRecordStatus.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Elvafen.Integration.Winner.DataAccess;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner
{
    public interface IDesignFileRecordService
    {
        Task<DesignFileRecord> TryGetOrCreateDesignFileRecord(string filename, int quoteTypeId, int leadId, int? quoteId);
        Task TryUpdatingDesignFileRecordSyncStatus(DesignFileRecord designFileRecord, DesignFileRecordStatus status);
        Task<IEnumerable<DesignFileRecord>> GetDesignFileRecordsFromLocalDb();
        Task UpdateDesignFileRecordToLocalDb(DesignFileRecord designFileRecord);
        Task<DesignFileRecord> GetDesignFileRecordFromLocalDb(string filename);
    }
}
