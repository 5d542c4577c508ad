/*
 * Carries a design session's name, its last write time, which may be null, and whether it can be
 * resumed; the constructor sets all three, and they stay settable.
 */
using System;
namespace Elvafen.Integration.Winner.Models
{
    public class SessionInfo
    {
        public SessionInfo(string sessionName, DateTime? lastWriteTime, bool isResumable)
        {
            this.SessionName = sessionName;
            this.LastWriteTime = lastWriteTime;
            this.IsResumable = isResumable;
        }

        public string SessionName { get; set; }
        public DateTime? LastWriteTime { get; set; }
        public bool IsResumable { get; set; }
    }
}
