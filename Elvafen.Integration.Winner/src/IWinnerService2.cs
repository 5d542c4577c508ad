/*
 * Contract for the drawing host: InitializeAsync reports Success or Failure through a callback,
 * while InitializedWait exposes a task to await. Drawings are then created, opened or recovered by
 * DesignIdentifier, and events announce opens, closes, backups, checkpoints and errors.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner
{
    public interface IWinnerService2
    {
        event EventHandler<DrawingOpenedEventArgs> DrawingOpened;
        event EventHandler DrawingClosed;
        event EventHandler BackupCreated;
        event EventHandler SessionCheckpointCreated;
        event EventHandler<ErrorEventArgs> Error;

        bool IsInitializing { get; }
        bool IsInitialized { get; }
        bool HasOpenDrawing { get; }

        Task InitializedWait { get; }

        void InitializeAsync(InitializationCallback callback);
        Task CreateOrOpenDrawingAsync(DesignIdentifier identifier, bool readOnly = false, bool overwrite = false);
        Task RecoverDrawingAsync(DesignIdentifier identifier, string path = null);
    }
}
