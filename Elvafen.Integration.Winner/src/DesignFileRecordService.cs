/*
 * Keeps a per-file sync record in a SQLite database file named Database.db under the configured
 * root folder, keyed by file name. TryGetOrCreateDesignFileRecord looks a record up through
 * GetDesignFileRecordFromLocalDb, which reads the whole DesignFileRecords table, and inserts a new
 * NotSynced record when none matches. TryUpdatingDesignFileRecordSyncStatus stamps a status and a
 * time on the caller's record and writes it back through UpdateDesignFileRecordToLocalDb. Each
 * database method opens and disposes its own connection, so no connection is shared between calls.
 * The two Try methods log and swallow exceptions, while the others let them reach the caller.
 */
using Elvafen.Integration.Winner.Configuration;
using Elvafen.Integration.Winner.DataAccess;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.IO;

namespace Elvafen.Integration.Winner
{
    public sealed class DesignFileRecordService : IDesignFileRecordService
    {
        /// <summary>
        ///  logger
        /// </summary>
        private readonly ILogger<DesignFileService> _logger;

        /// <summary>
        /// sqlite db connection string
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// constructor
        /// </summary>
        public DesignFileRecordService(ILogger<DesignFileService> logger, FolderSettings folderSettings)
        {
            _logger = logger;
            // Path.Combine places the database file directly inside RootPath; for example, a
            // RootPath of C:\Data gives "Data Source=C:\Data\Database.db".
            _connectionString = "Data Source=" + Path.Combine(folderSettings.RootPath, "Database.db");
        }

        /// <summary>
        /// to try to get design file record from local db or create one.
        /// if it is create a new design file record, it will be automatically added to db.
        /// </summary>
        /// <returns>design file record</returns>
        public async Task<DesignFileRecord> TryGetOrCreateDesignFileRecord(string filename, int quoteTypeId, int leadId, int? parentQuoteId)
        {
            // Stays null if the lookup throws, so a caller gets null back on a read failure.
            DesignFileRecord designFileRecord = null;

            try
            {
                _logger.LogInformation($"get design file record from local db for {filename} if exists.");
                // Matching is by exact, case-sensitive file name, and an existing record is
                // returned as stored: the quote type, lead and parent quote arguments are not
                // applied to it.
                designFileRecord = await GetDesignFileRecordFromLocalDb(filename);
                if (designFileRecord == null)
                {
                    _logger.LogInformation($"design file record for {filename} does not exist in local db.");
                    // A new record starts NotSynced, with no sync times and no QuoteId, and uses
                    // the file name as its friendly name as well.
                    designFileRecord = new DesignFileRecord()
                    {
                        Filename = filename,
                        LeadId = leadId,
                        ParentQuoteId = parentQuoteId,
                        QuoteTypeId = quoteTypeId,
                        LastModifiedDateTime = DateTime.Now,
                        SyncedDateTime = null,
                        FriendlyFilename = filename,
                        Status = DesignFileRecordStatus.NotSynced,
                        LatestSyncAttemptDateTime = null
                    };
                    // The variable is assigned before this insert runs, so if the insert throws,
                    // the unsaved in-memory instance is still returned rather than null.
                    await AddDesignFileRecordToLocalDb(designFileRecord);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged and never rethrown, so callers must treat a null result
                // as a failure.
                _logger.LogError(ex.ToString());
            }

            return designFileRecord;
        }

        /// <summary>
        /// to try to update design file record's sync status.
        /// </summary>
        /// <param name="designFileRecord">design file record</param>
        /// <param name="status">design file record status</param>
        /// <returns></returns>
        public async Task TryUpdatingDesignFileRecordSyncStatus(DesignFileRecord designFileRecord, DesignFileRecordStatus status)
        {
            try
            {
                // One timestamp is taken up front so the logged time and the stored time are
                // identical.
                DateTime now = DateTime.Now;
                _logger.LogInformation($"try updating design file record sync status.");

                // A null record is logged and ignored instead of raising an exception.
                if (designFileRecord == null)
                {
                    _logger.LogWarning("the design file record passed is null.");
                    return;
                }

                _logger.LogInformation($"try set the design file record staus to {status}.");

                // Synced sets SyncedDateTime and Error sets LatestSyncAttemptDateTime; any other
                // status changes only Status. LastModifiedDateTime is not touched by this method.
                if (status == DesignFileRecordStatus.Synced)
                {
                    _logger.LogInformation($"try set the design file synced date & time to {now}.");

                    designFileRecord.SyncedDateTime = now;
                }
                else if (status == DesignFileRecordStatus.Error)
                {
                    _logger.LogInformation($"try set the design file latest sync attempt date & time to {now}.");

                    designFileRecord.LatestSyncAttemptDateTime = now;
                }

                // The caller's object is changed before the write, so if the update throws, the
                // object keeps the new status and time while the stored row keeps the old ones.
                designFileRecord.Status = status;
                await UpdateDesignFileRecordToLocalDb(designFileRecord);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.ToString());
            }
        }

        /// <summary>
        /// to get design file records from local db
        /// </summary>
        /// <returns>design file records</returns>
        public async Task<IEnumerable<DesignFileRecord>> GetDesignFileRecordsFromLocalDb()
        {
            _logger.LogInformation("get design file records from local db");

            List<DesignFileRecord> designFileRecords = new List<DesignFileRecord>();

            // Reads every row without a filter; the single-record lookup below depends on this and
            // filters in memory, so its cost grows with the table size.
            var queryString = "SELECT * FROM DesignFileRecords";
            _logger.LogInformation($"connect to {_connectionString}");
            // The connection is disposed when this block ends, so the returned list is fully
            // materialised before that happens.
            using (var connection = new SQLiteConnection(_connectionString, true))
            {
                await connection.OpenAsync();
                using SQLiteCommand command = new SQLiteCommand(queryString, connection);
                // Nothing here catches exceptions, so a missing table or file reaches the caller,
                // or is swallowed by the Try method that called it.
                using (var dataReader = await command.ExecuteReaderAsync())
                {
                    while (dataReader.Read())
                    {
                        // Columns are read by name, so their order in the table does not matter.
                        // Nullable columns are checked with IsDBNull first and map to null, while
                        // the other columns must hold a value in every row. Status is stored as an
                        // integer and cast back to the enum.
                        designFileRecords.Add(new DesignFileRecord()
                        {
                            Filename = dataReader.GetString("Filename"),
                            FriendlyFilename = dataReader.GetString("FriendlyFilename"),
                            LastModifiedDateTime = dataReader.GetDateTime("LastModifiedDateTime"),
                            LeadId = dataReader.GetInt32("LeadId"),
                            ParentQuoteId = dataReader.IsDBNull("ParentQuoteId") ? null : dataReader.GetInt32("ParentQuoteId"),
                            QuoteId = dataReader.IsDBNull("QuoteId") ? null : dataReader.GetInt32("QuoteId"),
                            QuoteTypeId = dataReader.GetInt32("QuoteTypeId"),
                            SyncedDateTime = dataReader.IsDBNull("SyncedDateTime") ? null : dataReader.GetDateTime("SyncedDateTime"),
                            Status = (DesignFileRecordStatus)dataReader.GetInt32("Status"),
                            LatestSyncAttemptDateTime = dataReader.IsDBNull("LatestSyncAttemptDateTime") ? null : dataReader.GetDateTime("LatestSyncAttemptDateTime")
                        });
                    }
                };
            }

            _logger.LogInformation($"{designFileRecords.Count} design file records found.");

            return designFileRecords;
        }

        /// <summary>
        /// to add a design file record to the local db
        /// </summary>
        /// <param name="designFileRecord">design file record</param>
        /// <returns></returns>
        private async Task AddDesignFileRecordToLocalDb(DesignFileRecord designFileRecord)
        {
            _logger.LogInformation("add design file record to local db.");

            _logger.LogInformation(JsonConvert.SerializeObject(designFileRecord));

            // Parameters are bound by name, so their order below does not need to follow the
            // column list.
            var queryString = @"
INSERT INTO DesignFileRecords(Filename, LastModifiedDateTime, SyncedDateTime, LeadId, QuoteTypeId, ParentQuoteId, FriendlyFilename, Status, LatestSyncAttemptDateTime, QuoteId)
VALUES(@filename,@lastModifiedDateTime,@syncedDateTime,@leadId,@quoteTypeId,@parentQuoteId,@friendlyFilename,@status,@latestSyncAttemptDateTime,@quoteId);
";
            _logger.LogInformation($"connect to {_connectionString}");
            using (var connection = new SQLiteConnection(_connectionString, true))
            {
                await connection.OpenAsync();
                using SQLiteCommand command = new SQLiteCommand(queryString, connection);
                command.Parameters.AddWithValue("@filename", designFileRecord.Filename);
                command.Parameters.AddWithValue("@lastModifiedDateTime", designFileRecord.LastModifiedDateTime);
                // A nullable value without a value becomes DBNull.Value so the column receives SQL
                // NULL; otherwise the boxed value is bound. The same pattern is used for each
                // nullable field.
                command.Parameters.AddWithValue("@syncedDateTime", designFileRecord.SyncedDateTime.HasValue ? designFileRecord.SyncedDateTime : DBNull.Value);
                command.Parameters.AddWithValue("@leadId", designFileRecord.LeadId);
                command.Parameters.AddWithValue("@quoteTypeId", designFileRecord.QuoteTypeId);
                command.Parameters.AddWithValue("@parentQuoteId", designFileRecord.ParentQuoteId.HasValue ? designFileRecord.ParentQuoteId : DBNull.Value);
                command.Parameters.AddWithValue("@quoteId", designFileRecord.QuoteId.HasValue ? designFileRecord.QuoteId : DBNull.Value);
                command.Parameters.AddWithValue("@friendlyFilename", designFileRecord.FriendlyFilename);
                command.Parameters.AddWithValue("@status", designFileRecord.Status);
                command.Parameters.AddWithValue("@latestSyncAttemptDateTime", designFileRecord.LatestSyncAttemptDateTime.HasValue ? designFileRecord.LatestSyncAttemptDateTime : DBNull.Value);

                await command.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// to update a design file record to the local db
        /// </summary>
        /// <param name="designFileRecord">design file record</param>
        /// <returns></returns>
        public async Task UpdateDesignFileRecordToLocalDb(DesignFileRecord designFileRecord)
        {
            _logger.LogInformation("update design file record to local db.");

            _logger.LogInformation(JsonConvert.SerializeObject(designFileRecord));

            // Filename is the only key: it selects the row and is never changed itself. Every
            // other column is overwritten from the object, so a partly filled object clears the
            // values it lacks. If no row has that name, nothing changes and no error is raised.
            var queryString = @"
UPDATE DesignFileRecords
SET LastModifiedDateTime = @lastModifiedDateTime,
	SyncedDateTime = @syncedDateTime, 
	LeadId = @leadId, 
	QuoteTypeId = @quoteTypeId, 
	ParentQuoteId = @parentQuoteId,
    QuoteId = @quoteId,
	FriendlyFilename = @friendlyFilename,
	Status = @status, 
    LatestSyncAttemptDateTime = @latestSyncAttemptDateTime
WHERE Filename = @filename;
";
            _logger.LogInformation($"connect to {_connectionString}");
            using (var connection = new SQLiteConnection(_connectionString, true))
            {
                await connection.OpenAsync();
                using SQLiteCommand command = new SQLiteCommand(queryString, connection);
                command.Parameters.AddWithValue("@filename", designFileRecord.Filename);
                command.Parameters.AddWithValue("@lastModifiedDateTime", designFileRecord.LastModifiedDateTime);
                command.Parameters.AddWithValue("@syncedDateTime", designFileRecord.SyncedDateTime.HasValue ? designFileRecord.SyncedDateTime : DBNull.Value);
                command.Parameters.AddWithValue("@leadId", designFileRecord.LeadId);
                command.Parameters.AddWithValue("@quoteTypeId", designFileRecord.QuoteTypeId);
                command.Parameters.AddWithValue("@parentQuoteId", designFileRecord.ParentQuoteId.HasValue ? designFileRecord.ParentQuoteId : DBNull.Value);
                command.Parameters.AddWithValue("@quoteId", designFileRecord.QuoteId.HasValue ? designFileRecord.QuoteId : DBNull.Value);
                command.Parameters.AddWithValue("@friendlyFilename", designFileRecord.FriendlyFilename);
                command.Parameters.AddWithValue("@status", designFileRecord.Status);
                command.Parameters.AddWithValue("@latestSyncAttemptDateTime", designFileRecord.LatestSyncAttemptDateTime.HasValue ? designFileRecord.LatestSyncAttemptDateTime : DBNull.Value);

                // The affected-row count is discarded, so a zero-row update cannot be told apart
                // from a successful one.
                await command.ExecuteNonQueryAsync();
            }
        }

        /// <summary>
        /// to get design file record from local db
        /// </summary>
        /// <param name="filename">filename</param>
        /// <returns></returns>
        public async Task<DesignFileRecord> GetDesignFileRecordFromLocalDb(string filename)
        {
            _logger.LogInformation("get design file record from local db.");

            // FirstOrDefault returns null when nothing matches, and returns the first row in read
            // order when several rows share a name.
            var result = (await GetDesignFileRecordsFromLocalDb()).FirstOrDefault(f => f.Filename == filename);

            // When no record is found, this logs the text "null".
            _logger.LogInformation(JsonConvert.SerializeObject(result));

            return result;
        }
    }
}
