using System;

namespace Elvafen.Integration.Winner.DataAccess
{
    /// <summary>
    /// One stored design file with its quote link and sync state.
    /// </summary>
    public class DesignFileRecord
    {
        /// <summary>
        /// Gets or sets the filename
        /// </summary>
        public string Filename { get; set; }
        /// <summary>
        /// Gets or sets a timestamp of the last modified date and time
        /// </summary>
        public DateTime LastModifiedDateTime { get; set; }
        /// <summary>
        /// Gets or sets the timestamp of the last successful sync date and time
        /// </summary>
        public DateTime? SyncedDateTime { get; set; }
        /// <summary>
        /// Gets or sets the lead ID of the design
        /// </summary>
        public int LeadId { get; set; }
        /// <summary>
        /// Gets or sets the Elvafen quote type of the design
        /// </summary>
        public int QuoteTypeId { get; set; }
        /// <summary>
        /// Gets or sets the parent quote ID of the design 
        /// (versioning chain parent quote. only set for new latest versions of the winner design)
        /// </summary>
        public int? ParentQuoteId { get; set; }
        /// <summary>
        /// Gets or sets the quote ID of the design 
        /// </summary>
        public int? QuoteId { get; set; }
        /// <summary>
        /// Gets or sets friendly filename
        /// </summary>
        public string FriendlyFilename { get; set; }
        /// <summary>
        /// Gets or sets the status of the design
        /// </summary>
        public DesignFileRecordStatus Status { get; set; }
        /// <summary>
        /// Gets or sets timestamp of the date and time that the last sync attempt was made
        /// (successful or not)
        /// </summary>
        public DateTime? LatestSyncAttemptDateTime { get; set; }
    }
}
