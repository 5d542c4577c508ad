/*
 * Contract for tracking design sessions: begin one from a DesignIdentifier or a file path with
 * SessionOptions, save checkpoints, end or remove sessions, look one up by output folder and file
 * name, and list orphaned ones.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Elvafen.Integration.Winner.Models;

namespace Elvafen.Integration.Winner
{
    public interface IDesignSessionService
    {
        bool TryFindSession(string outputFolder, string outputFileName, out IDesignSession session);

        Task<IIdentifiedDesignSession> BeginSessionAsync(DesignIdentifier identifier, SessionOptions options = SessionOptions.None);
        IIdentifiedDesignSession BeginSession(string filePath, DesignIdentifier identifier = null, SessionOptions options = SessionOptions.None);
        void SaveCheckpoint(IIdentifiedDesignSession session);

        Task EndSessionAsync(IDesignSession session);
        void RemoveSession(DesignIdentifier identifier);

        IEnumerable<SessionInfo> GetOrphanedSessions();
    }
}
