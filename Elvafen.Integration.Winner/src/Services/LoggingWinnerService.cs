/*
 * Wraps another IWinnerService2 and forwards every call and event to it. It writes a log entry
 * before each call or event, and when a call fails it writes an error entry and rethrows. The
 * constructor subscribes to the five inner events and re-raises each on this instance with the
 * inner sender and arguments. Dispose removes those subscriptions, after which the wrapper no
 * longer passes events on. The status properties read straight through to the inner service.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.Services
{
    public sealed class LoggingWinnerService : IWinnerService2, IDisposable
    {
        private readonly IWinnerService2 _inner;
        private readonly ILogger<LoggingWinnerService> _logger;

        public LoggingWinnerService(IWinnerService2 inner, ILogger<LoggingWinnerService> logger)
        {
            _inner = inner;
            _logger = logger;

            _inner.DrawingOpened += Inner_DrawingOpened;

            _inner.DrawingClosed += Inner_DrawingClosed;

            _inner.BackupCreated += Inner_BackupCreated;

            _inner.SessionCheckpointCreated += Inner_SessionCheckpointCreated;

            _inner.Error += Inner_Error;
        }

        public event EventHandler<DrawingOpenedEventArgs> DrawingOpened;

        public event EventHandler DrawingClosed;

        public event EventHandler BackupCreated;

        public event EventHandler SessionCheckpointCreated;

        public event EventHandler<ErrorEventArgs> Error;

        public bool IsInitializing => _inner.IsInitializing;

        public bool IsInitialized => _inner.IsInitialized;

        public bool HasOpenDrawing => _inner.HasOpenDrawing;

        public Task InitializedWait => _inner.InitializedWait;
        
        private void Inner_DrawingOpened(object sender, DrawingOpenedEventArgs e)
        {
            Log("DrawingOpened", this.DrawingOpened, sender, e);
        }

        private void Inner_DrawingClosed(object sender, EventArgs e)
        {
            Log("DrawingClosed", this.DrawingClosed, sender, e);
        }

        private void Inner_BackupCreated(object sender, EventArgs e)
        {
            Log("BackupCreated", this.BackupCreated, sender, e);
        }

        private void Inner_SessionCheckpointCreated(object sender, EventArgs e)
        {
            Log("SessionCheckpointCreated", this.SessionCheckpointCreated, sender, e);
        }

        private void Inner_Error(object sender, ErrorEventArgs e)
        {
            Log("Error", this.Error, sender, e);
        }

        /// <summary>
        /// Logs first, then invokes the handler; with no subscribers the null-conditional call does
        /// nothing and only the log entry remains. The generic overload below does the same for
        /// events with typed arguments.
        /// </summary>
        private void Log(string name, EventHandler handler, object sender, EventArgs e)
        {
            _logger.LogInformation("Invoking {0}", name);
            handler?.Invoke(sender, e);
        }

        private void Log<TArgs>(string name, EventHandler<TArgs> handler, object sender, TArgs e)
        {
            _logger.LogInformation("Invoking {0}", name);
            handler?.Invoke(sender, e);
        }

        /// <summary>
        /// The inner call is synchronous, so "Completed" is logged when that call returns, not when
        /// the callback runs.
        /// </summary>
        public void InitializeAsync(InitializationCallback callback)
        {
            _logger.LogInformation("Calling InitializeAsync");
            
            try
            {
                _inner.InitializeAsync(callback);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "InitializeAsync");
                // A bare throw keeps the original stack trace, and the completion entry is skipped
                // on failure.
                throw;
            }
            
            _logger.LogDebug("Completed InitializeAsync");
        }
        
        /// <summary>
        /// Logs the arguments, awaits the inner call and logs completion only after the awaited
        /// task finishes without an exception.
        /// </summary>
        public async Task CreateOrOpenDrawingAsync(DesignIdentifier identifier, bool readOnly = false, bool overwrite = false)
        {
            _logger.LogInformation("Calling CreateOrOpenDrawingAsync identifier={0}, readOnly={1}, overwrite={2}", identifier, readOnly, overwrite);
            
            try
            {
                await _inner.CreateOrOpenDrawingAsync(identifier, readOnly, overwrite);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "CreateOrOpenDrawingAsync");
                throw;
            }
            
            _logger.LogDebug("Completed CreateOrOpenDrawingAsync");
        }

        /// <summary>
        /// Same log-and-rethrow pattern as CreateOrOpenDrawingAsync, with the identifier and the
        /// optional path in the entry.
        /// </summary>
        public async Task RecoverDrawingAsync(DesignIdentifier identifier, string path = null)
        {
            _logger.LogInformation("Calling RecoverDrawingAsync identifier={0}, path={1}", identifier, path);
            
            try
            {
                await _inner.RecoverDrawingAsync(identifier, path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "RecoverDrawingAsync");
                throw;
            }
            
            _logger.LogDebug("Completed RecoverDrawingAsync");
        }

        /// <summary>
        /// Only detaches from the inner events; this method does not dispose the inner service.
        /// Subscribers on this wrapper stay attached but are no longer called.
        /// </summary>
        public void Dispose()
        {
            _inner.DrawingOpened -= Inner_DrawingOpened;

            _inner.DrawingClosed -= Inner_DrawingClosed;

            _inner.BackupCreated -= Inner_BackupCreated;

            _inner.SessionCheckpointCreated -= Inner_SessionCheckpointCreated;

            _inner.Error -= Inner_Error;
        }
    }
}
