/*
 * Coordinates a Winner client with design sessions, drawings and backups, and turns the client's
 * events into the service's own. InitializeAsync starts initialization; the client's outcome event
 * then runs the stored callback once and settles InitializedWait. Creating, opening and recovering
 * a drawing begin a session and have the drawing service show it, or activate the Winner drawing
 * when its session is already active. On save or close, the service backs up the file, checkpoints
 * identified sessions and ends the session only if those steps succeeded. Failures in these flows
 * become Error events with a code string.
 */
using Elvafen.Int.WinnerDesign;
using Microsoft.Extensions.Logging;
using System;
using System.Threading.Tasks;

namespace Elvafen.Integration.Winner.Services
{
    public sealed class WinnerService2 : IWinnerService2, IDisposable
    {
        private readonly ILogger<WinnerService2> _logger;
        private readonly IElvafenClient _elvafenClient;
        private readonly IWinnerClient _winnerClient;
        private readonly IDesignSessionService _sessionService;
        private readonly IBackupService _backupService;
        private readonly IDrawingService _drawingService;

        /// <summary>
        /// Holds the callback from InitializeAsync until the client reports an outcome; each
        /// outcome handler clears it after invoking it, and Dispose clears it too.
        /// </summary>
        private InitializationCallback _callback;

        public event EventHandler<DrawingOpenedEventArgs> DrawingOpened;
        public event EventHandler DrawingClosed;
        public event EventHandler BackupCreated;
        public event EventHandler SessionCheckpointCreated;
        public event EventHandler<ErrorEventArgs> Error;

        /// <summary>
        /// Settled only by the first initialization outcome: completed on success, cancelled on
        /// failure. It is never reset, so a later outcome just logs a warning, and awaiting
        /// InitializedWait after a failure throws TaskCanceledException.
        /// </summary>
        private readonly TaskCompletionSource _initializedWait = new TaskCompletionSource();
        
        public WinnerService2(
            ILogger<WinnerService2> logger,
            IElvafenClient elvafenClient,
            IWinnerClient winnerClient,
            IDesignSessionService sessionService,
            IBackupService backupService,
            IDrawingService drawingService)
        {
            _logger = logger;

            _elvafenClient = elvafenClient;
            _winnerClient = winnerClient;
            _sessionService = sessionService;
            _backupService = backupService;
            _drawingService = drawingService;

            // Handlers are attached at construction and removed in Dispose.
            _winnerClient.Initialized += WinnerClient_Initialized;
            _winnerClient.InitializationFailed += WinnerClient_InitializationFailed;
            _winnerClient.SaveClose += WinnerClient_SaveClose;
            _winnerClient.Backup += WinnerClient_Backup;
        }

        public bool IsInitializing => this._winnerClient.IsInitializing;

        public bool IsInitialized => this._winnerClient.IsInitialized;

        public bool HasOpenDrawing => this._winnerClient.HasOpenDrawing;

        public Task InitializedWait => this._initializedWait.Task;
        

        /// <summary>
        /// Initializes the Winner client
        /// </summary>
        public void InitializeAsync(InitializationCallback callback)
        {
            // Returns once initialization has started; the result arrives later through the
            // callback. The checks run in order (null callback, Winner not installed,
            // initializing, initialized), and each throws before any state changes.
            if (callback == null) { throw new ArgumentNullException("callback"); }

            if (!_winnerClient.IsWinnerInstalled()) { throw new WinnerNotInstalledException(); }
            if (this.IsInitializing) { throw new WinnerInitializingException(); }
            if (this.IsInitialized) { throw new WinnerInitializedException(); }

            // Settings are fetched before the callback is stored; an Elvafen error there is logged
            // and replaced by defaults.
            var settings = TryGetWinnerInitSettings();

            try
            {
                // The callback is stored before BeginInitialize so that an outcome raised during
                // that call finds it. If BeginInitialize throws, the callback is cleared and the
                // exception rethrown.
                this._callback = callback;
                this._winnerClient.BeginInitialize(settings);
            }
            catch
            {
                this._callback = null;
                throw;
            }
        }

        public async Task CreateOrOpenDrawingAsync(DesignIdentifier identifier, bool readOnly = false, bool overwrite = false)
        {
            if (identifier == null) { throw new ArgumentNullException("identifier"); }
            if (!this.IsInitialized) { throw new WinnerNotInitializedException(); }

            // A missing QuoteId means a new drawing is created; with a QuoteId, the quote's
            // drawing is opened.
            bool isCreate = !identifier.QuoteId.HasValue;

            if (readOnly && isCreate)
            {
                throw new NotSupportedException("readOnly is only supported when a quoteId is specified");
            }

            // Flags combine bitwise; e.g. readOnly plus overwrite gives ReadOnly |
            // ReplaceInactive, and neither gives None.
            var options = SessionOptions.None;
            if (readOnly)
            {
                options |= SessionOptions.ReadOnly;
            }

            if (overwrite)
            {
                options |= SessionOptions.ReplaceInactive;
            }
            await TryOpenDrawingAsync(identifier, isCreate, options);
        }

        public async Task RecoverDrawingAsync(DesignIdentifier identifier, string path = null)
        {
            if (identifier == null) { throw new ArgumentNullException("identifier"); }
            if (!this.IsInitialized) { throw new WinnerNotInitializedException(); }

            // Its outcome is reported only through DrawingOpened or Error.
            await TryRecoverDrawingAsync(identifier, path);
        }

        private void WinnerClient_Initialized(object sender, EventArgs e)
        {
            // The local copy means the check and the call use one reference. The field is cleared
            // only after the callback returns, so a throwing callback leaves it set and
            // _initializedWait unsettled.
            var callback = this._callback;
            if (callback != null)
            {
                callback(InitializationResult.Success);
                this._callback = null;
            }

            var success = this._initializedWait.TrySetResult();
            if(!success) { _logger.LogWarning("Unable to set initializedWait result to completed"); }

        }

        private void WinnerClient_InitializationFailed(object sender, EventArgs e)
        {
            // Mirrors the success handler with Failure, then cancels the wait.
            var callback = this._callback;
            if (callback != null)
            {
                callback(InitializationResult.Failure);
                this._callback = null;
            }

            var success = this._initializedWait.TrySetCanceled();
            if (!success) { _logger.LogWarning("Unable to set initializedWait result to cancelled"); }
        }

       

        private void WinnerClient_Backup(object sender, BackupEventArgs e)
        {
            // The bool result is dropped; a failure shows only as BACKUP_FAILED.
            TryCreateBackup(e.OutputFolder, e.OutputFileName);
        }

        /// <summary>
        /// async void to fit the event signature, so the client's raise can return before the
        /// session has ended.
        /// </summary>
        private async void WinnerClient_SaveClose(object sender, SaveCloseEventArgs e)
        {
            // Recover means Winner stopped: it is reported as WINNER_PROCESS_STOPPED, and no
            // backup, checkpoint or session end is attempted.
            if (e.Recover)
            {
                OnWinnerCrashed();
                return;
            }

            // Backup and checkpoint results are combined with &=, so any failure blocks the end;
            // e.g. backup true and checkpoint false give false, then SESSION_END_BLOCKED.
            var success = true;

            if (e.SaveChanges)
            {
                success &= this.TryCreateBackup(e.OutputFolder, e.OutputFileName);
            }

            // The backup has already run, but without a matching session handling stops, and
            // DrawingClosed is not raised.
            if (!this._sessionService.TryFindSession(e.OutputFolder, e.OutputFileName, out IDesignSession session))
            {
                this.OnSessionNotFound();
                return;
            }

            // Read-only sessions are not checkpointed; an unidentified session raises
            // CHECKPOINT_NOT_SUPPORTED but leaves success unchanged, so it can still end.
            if (e.SaveChanges && !session.ReadOnly)
            {
                if (session is IIdentifiedDesignSession identifiedSession)
                {
                    success &= this.TrySaveCheckpoint(identifiedSession);
                }
                else
                {
                    OnSessionCheckpointNotSupported();
                }
            }
            
            if (e.Closed)
            {
                if (success)
                {
                    await TryEndSessionAsync(session);
                }
                else
                {
                    OnSessionEndBlocked();
                }

                // Raised after the session was either ended or blocked.
                OnDrawingClosed();
            }
        }

        private WinnerInitSettings TryGetWinnerInitSettings()
        {
            // Any Elvafen exception is logged without its details; an exception and a null result
            // both fall back to WinnerInitSettings.Default.
            WinnerInitSettings settings = null;
            try
            {
                settings = this._elvafenClient.GetWinnerInitSettings();
            }
            catch
            {
                _logger.LogWarning("Failed to retrieve init settings from Elvafen. Using defaults.");
            }

            if (settings == null)
            {
                settings = WinnerInitSettings.Default;
            }

            // IMode is forced to Multiple whichever source supplied the settings.
            if (settings.IMode != IMode.Multiple)
            {
                _logger.LogWarning("Overriding IMode to use IMode=Multiple");
                settings.IMode = IMode.Multiple;
            }

            return settings;
        }


        private async Task TryOpenDrawingAsync(DesignIdentifier identifier, bool isCreate, SessionOptions options)
        {
            try
            {
                var session = await this._sessionService.BeginSessionAsync(identifier, options);

                if (isCreate)
                {
                    await this._drawingService.CreateDrawingAsync(session);
                }
                else
                {
                    await this._drawingService.OpenDrawingAsync(session);
                }
                OnDrawingOpened();
            }
            catch (SessionActiveException ex)
            {
                try
                {
                    // An active session means its drawing may already be open, so it is brought
                    // forward. If activation fails, that session is removed and the open is
                    // retried by recursion, which repeats while attempts keep meeting active
                    // sessions that can't be activated.
                    var activated = this._winnerClient.ActivateDrawing(ex.DrawingName);
                    if (!activated)
                    {
                        this._sessionService.RemoveSession(ex.Identifier);
                        await this.TryOpenDrawingAsync(identifier, isCreate, options);
                        return;
                    }
                }
                catch (Exception exx)
                {
                    // Errors from activation or session removal count as create or open failures,
                    // according to isCreate.
                    if (isCreate)
                    {
                        OnDrawingCreateFailed(exx);
                    }
                    else
                    {
                        OnDrawingOpenFailed(exx);
                    }
                    return;
                }
                // Successful activation raises DrawingOpened with true.
                OnDrawingActivated(ex.Identifier);
            }
            catch (SessionConflictException ex)
            {
                // Conflicts are SESSION_CONFLICT for both create and open, unlike the general
                // catch.
                OnSessionConflict(ex);
            }
            catch (Exception ex)
            {
                if (isCreate)
                {
                    OnDrawingCreateFailed(ex);
                }
                else
                {
                    OnDrawingOpenFailed(ex);
                }
            }
        }

        private async Task TryRecoverDrawingAsync(DesignIdentifier identifier, string path)
        {
            try
            {
                IDesignSession session;
                // A non-empty path begins a session from that file with ReplaceInactive,
                // synchronously; otherwise an inactive session for the identifier is resumed. The
                // drawing is then opened, never created.
                if (!string.IsNullOrEmpty(path))
                {
                    session = this._sessionService.BeginSession(path, identifier, SessionOptions.ReplaceInactive);
                }
                else
                {
                    session = await this._sessionService.BeginSessionAsync(identifier, SessionOptions.ResumeInactive);
                }
                await this._drawingService.OpenDrawingAsync(session);
                OnDrawingOpened();
            }
            catch (SessionActiveException ex)
            {
                try
                {
                    // Same activate-or-retry handling as TryOpenDrawingAsync, with every failure
                    // reported as DRAWING_OPEN_FAILED, a SessionConflictException included.
                    var activated = this._winnerClient.ActivateDrawing(ex.DrawingName);
                    if (!activated)
                    {
                        this._sessionService.RemoveSession(ex.Identifier);
                        await this.TryRecoverDrawingAsync(identifier, path);
                        return;
                    }
                }
                catch (Exception exx)
                {
                    OnDrawingOpenFailed(exx);
                    return;
                }
                OnDrawingActivated(ex.Identifier);
            }
            catch (Exception ex)
            {
                OnDrawingOpenFailed(ex);
            }
        }

        private bool TryCreateBackup(string outputFolder, string outputFileName)
        {
            try
            {
                // The identifier stays null unless a session matches the folder and file name and
                // is an IIdentifiedDesignSession.
                DesignIdentifier identifier = null;
                if (this._sessionService.TryFindSession(outputFolder, outputFileName, out IDesignSession session))
                {
                    if (session is IIdentifiedDesignSession identifiedSession)
                    {
                        identifier = identifiedSession.Identifier;
                    }
                }

                this._backupService.CreateBackup(outputFolder, outputFileName, identifier);

                OnBackupCreated();

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, from the lookup or the backup, gives BACKUP_FAILED and false.
                OnBackupFailed(ex);
                return false;
            }
        }

        private bool TrySaveCheckpoint(IIdentifiedDesignSession session)
        {
            try
            {
                // An exception here gives CHECKPOINT_FAILED and false, which blocks the session
                // end.
                this._sessionService.SaveCheckpoint(session);

                OnSessionCheckpointCreated();

                return true;
            }
            catch (Exception ex)
            {
                OnSessionCheckpointFailed(ex);
                return false;
            }
        }

        private async Task<bool> TryEndSessionAsync(IDesignSession session)
        {
            try
            {
                await this._sessionService.EndSessionAsync(session);

                OnSessionEnded();

                return true;
            }
            catch(Exception ex)
            {
                // An exception from EndSessionAsync gives SESSION_END_FAILED and false.
                OnSessionEndFailed(ex);
                return false;
            }
        }
        
        private void OnDrawingOpened()
        {
            // False marks a drawing opened or created here; OnDrawingActivated passes true.
            DrawingOpened?.Invoke(this, new DrawingOpenedEventArgs(false));
        }

        private void OnDrawingActivated(DesignIdentifier identifier)
        {
            DrawingOpened?.Invoke(this, new DrawingOpenedEventArgs(true));
        }

        private void OnDrawingClosed()
        {
            DrawingClosed?.Invoke(this, EventArgs.Empty);
        }

        private void OnBackupCreated()
        {
            BackupCreated?.Invoke(this, EventArgs.Empty);
        }

        private void OnSessionCheckpointCreated()
        {
            SessionCheckpointCreated?.Invoke(this, EventArgs.Empty);
        }

        private void OnSessionEnded()
        {
        }

        private void OnWinnerCrashed()
        {
            // Each helper raises Error with a fixed code; four codes carry no exception:
            // WINNER_PROCESS_STOPPED, SESSION_NOT_FOUND, CHECKPOINT_NOT_SUPPORTED and
            // SESSION_END_BLOCKED.
            Error?.Invoke(this, new ErrorEventArgs("WINNER_PROCESS_STOPPED", null));
        }

        private void OnDrawingCreateFailed(Exception ex)
        {
            Error?.Invoke(this, new ErrorEventArgs("DRAWING_CREATE_FAILED", ex));
        }

        private void OnDrawingOpenFailed(Exception ex)
        {
            Error?.Invoke(this, new ErrorEventArgs("DRAWING_OPEN_FAILED", ex));
        }

        private void OnBackupFailed(Exception ex)
        {
            Error?.Invoke(this, new ErrorEventArgs("BACKUP_FAILED", ex));
        }

        private void OnSessionConflict(SessionConflictException ex)
        {
            Error?.Invoke(this, new ErrorEventArgs("SESSION_CONFLICT", ex));
        }

        private void OnSessionNotFound()
        {
            Error?.Invoke(this, new ErrorEventArgs("SESSION_NOT_FOUND", null));
        }

        private void OnSessionCheckpointNotSupported()
        {
            Error?.Invoke(this, new ErrorEventArgs("CHECKPOINT_NOT_SUPPORTED", null));
        }

        private void OnSessionCheckpointFailed(Exception ex)
        {
            Error?.Invoke(this, new ErrorEventArgs("CHECKPOINT_FAILED", ex));
        }

        private void OnSessionEndFailed(Exception ex)
        {
            Error?.Invoke(this, new ErrorEventArgs("SESSION_END_FAILED", ex));
        }

        private void OnSessionEndBlocked()
        {
            Error?.Invoke(this, new ErrorEventArgs("SESSION_END_BLOCKED", null));
        }

        public void Dispose()
        {
            // Removing the handlers and the callback means a late client event invokes nothing; an
            // unsettled wait stays unsettled.
            this._winnerClient.Initialized -= WinnerClient_Initialized;
            this._winnerClient.InitializationFailed -= WinnerClient_InitializationFailed;
            this._winnerClient.SaveClose -= WinnerClient_SaveClose;
            this._winnerClient.Backup -= WinnerClient_Backup;

            this._callback = null;
        }
    }

}
