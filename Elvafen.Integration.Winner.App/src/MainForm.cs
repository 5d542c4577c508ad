/*
 * Runs a tray-resident status window for the Winner integration: on load and on every
 * configuration change, BeginInitialize checks configuration and the Winner service state, then
 * routes the outcome through ChangeStatus, which sets the heading and body labels and which
 * buttons show. Service events from Winner (drawing opened or closed, errors) and from SyncingForm
 * (send result) turn into status changes, tray balloons or a sync run. A SessionConflictException
 * swaps the buttons for Recover, Overwrite and Cancel and caches the session name that the Recover
 * and Overwrite handlers later parse. Most UI-touching helpers re-enter themselves through Invoke
 * when called off the UI thread. A user close is turned into a minimize to tray unless
 * CloseApplication has set _exiting first.
 */
using Elvafen.Int.WinnerDesign;
using Elvafen.Integration.Winner.App.Forms;
using Elvafen.Integration.Winner.App.Resources;
using Elvafen.Integration.Winner.Communication;
using Microsoft.Extensions.Logging;
using System;
using System.Windows.Forms;

namespace Elvafen.Integration.Winner.App
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// The statuses ChangeStatus switches over; each one picks the heading and body text and
        /// which of the Settings and Exit buttons are shown.
        /// </summary>
        private enum StatusMessage
        {
            WinnerNotInstalled,
            WinnerCrashed,
            ConfigurationRequired,
            Initializing,
            InitializationFailed,
            Initialized,
        }

        private readonly ILogger<MainForm> _logger;
        private readonly IWinnerService2 _winnerService;
        private readonly IConfigurationService _configService;
        private readonly IFormProvider _formProvider;

        /// <summary>
        /// Child windows are created once through the form provider in the constructor and then
        /// only shown or hidden by ToggleVisibility, so the same instance and its state is reused
        /// each time.
        /// </summary>
        private readonly AboutForm AboutForm;
        private readonly BackupRecoveryForm BackupsForm;
        private readonly SyncingForm SyncingForm;
        private readonly SettingsForm SettingsForm;
        private readonly SessionRecoveryForm SessionRecoveryForm;
        private readonly ShowcaseConfigurationForm ShowcaseForm;

        /// <summary>
        /// Set only by CloseApplication; MainForm_FormClosing reads it to let a close go through
        /// instead of cancelling it into a minimize.
        /// </summary>
        private bool _exiting = false;
        /// <summary>
        /// Session name from the last SessionConflictException; read by ResumeSession_Click and
        /// ReplaceSession_Click and set back to null only after their drawing call returns.
        /// </summary>
        private string sessionName;

        public MainForm(
            ILogger<MainForm> logger,
            IWinnerService2 winnerService,
            IConfigurationService configService,
            IFormProvider formProvider)
        {
            _logger = logger;
            _winnerService = winnerService;
            _configService = configService;
            _formProvider = formProvider;

            // InitializeComponent creates the components container, so it must run before the
            // child forms are added to it below, or components would still be null.
            InitializeComponent();

            AboutForm = _formProvider.Get<AboutForm>();
            BackupsForm = _formProvider.Get<BackupRecoveryForm>();
            SyncingForm = _formProvider.Get<SyncingForm>();
            SettingsForm = _formProvider.Get<SettingsForm>();
            SessionRecoveryForm = _formProvider.Get<SessionRecoveryForm>();
            ShowcaseForm = _formProvider.Get<ShowcaseConfigurationForm>();

            // Ensure main ui components are disposed when main form is.
            components.Add(AboutForm);
            components.Add(BackupsForm);
            components.Add(SyncingForm);
            components.Add(SettingsForm);
            components.Add(SessionRecoveryForm);
            components.Add(ShowcaseForm);

            // Hook up winner events.
            _configService.ConfigurationChanged += Configuration_Changed;
            // The handlers reach the UI only through helpers that check InvokeRequired, so these
            // events can be raised from any thread.
            _winnerService.DrawingOpened += WinnerService_DrawingOpened;
            _winnerService.DrawingClosed += WinnerService_DrawingClosed;
            _winnerService.BackupCreated += WinnerService_BackupCreated;
            _winnerService.SessionCheckpointCreated += WinnerService_SessionCheckpointCreated;
            _winnerService.Error += WinnerService_Error;

            // Hook up sync form events.
            SyncingForm.SendSuccessful += SyncingForm_SendSuccessful;
            SyncingForm.SendFailed += SyncingForm_SendFailed;
        }

        /// <summary>
        /// First initialization attempt; later attempts come from Configuration_Changed.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            BeginInitialize();
        }

        /// <summary>
        /// Re-runs the whole check on every configuration change, so saving settings while
        /// ConfigurationRequired is shown moves the status on to initializing or ready.
        /// </summary>
        private void Configuration_Changed(object sender, EventArgs e)
        {
            BeginInitialize();
        }

        /// <summary>
        /// Order matters: no configuration stops here with ConfigurationRequired, an already
        /// initialized service goes straight to Initialized, and only then is the status set to
        /// Initializing and a start attempted. Catch clauses are tried in order, so the
        /// not-installed and initializing exceptions get their own statuses before the general
        /// WinnerException and Exception fallbacks.
        /// </summary>
        private void BeginInitialize()
        {
            try
            {
                // Ensure we have config - if not, can't do anything until configured.
                if (_configService.HasConfiguration() == false)
                {
                    OnConfigurationRequired();
                    return;
                }

                // Winner is already initialized.
                if (_winnerService.IsInitialized)
                {
                    OnInitialized();
                    return;
                }

                // Default to initializing.
                OnInitializing();

                // Initialize if it is not running.
                if (_winnerService.IsInitializing == false && _winnerService.IsInitialized == false)
                {
                    // Not awaited; the outcome arrives later through InitializationCallback, which
                    // may run off the UI thread, hence the Invoke guard in ChangeStatus.
                    _winnerService.InitializeAsync(InitializationCallback);
                }
            }
            catch (WinnerNotInstalledException)
            {
                OnWinnerNotInstalled();
            }
            catch (WinnerInitializingException)
            {
                OnInitializing();
            }
            catch (WinnerException ex)
            {
                OnInitializationFailed(ex);
            }
            catch (Exception ex)
            {
                OnError(Strings.INIT_ERROR, ex);
            }
        }

        /// <summary>
        /// Any result other than Success counts as failure and passes no exception, so the failed
        /// status shows its heading with an empty body.
        /// </summary>
        private void InitializationCallback(InitializationResult result)
        {
            if (result == InitializationResult.Success)
            {
                OnInitialized();
            }
            else
            {
                OnInitializationFailed();
            }
        }

        /// <summary>
        /// Each menu item toggles one child window; the menu item and SettingsButton share the same
        /// SettingsForm instance.
        /// </summary>
        private void SyncStatusContextMenuItem_Click(object sender, EventArgs e)
        {
            ToggleVisibility(SyncingForm);
        }

        private void FileRecoveryContextMenuItem_Click(object sender, EventArgs e)
        {
            ToggleVisibility(BackupsForm);
        }

        private void sessionRecoveryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToggleVisibility(SessionRecoveryForm);
        }

        private void ShowcaseContextMenuItem_Click(object sender, EventArgs e)
        {
            ToggleVisibility(ShowcaseForm);
        }

        private void SettingsContextMenuItem_Click(object sender, EventArgs e)
        {
            ToggleVisibility(SettingsForm);
        }

        private void SettingsButton_Click(object sender, EventArgs e)
        {
            ToggleVisibility(SettingsForm);
        }

        private void AboutContextMenuItem_Click(object sender, EventArgs e)
        {
            ToggleVisibility(AboutForm);
        }

        /// <summary>
        /// Every balloon this form raises goes through NotifyIcon, so clicking any of them,
        /// including error balloons, toggles the syncing window.
        /// </summary>
        private void NotifyIcon_BalloonTipClicked(object sender, EventArgs e)
        {
            if (sender is NotifyIcon == false)
            {
                return;
            }

            ToggleVisibility(SyncingForm);
        }

        private void WinnerService_DrawingOpened(object sender, DrawingOpenedEventArgs e)
        {
            OnDrawingOpened(e.AlreadyOpen);
        }

        private void WinnerService_DrawingClosed(object sender, EventArgs e)
        {
            OnDrawingClosed();
        }

        private void WinnerService_BackupCreated(object sender, EventArgs e)
        {
            OnBackupCreated();
        }

        private void WinnerService_SessionCheckpointCreated(object sender, EventArgs e)
        {
            OnSessionCheckpointCreated();
        }

        /// <summary>
        /// The message text "WINNER_PROCESS_STOPPED" becomes the crashed status with its Exit
        /// button and restored window; any other message goes to OnError as a resource key or
        /// literal text.
        /// </summary>
        private void WinnerService_Error(object sender, ErrorEventArgs e)
        {
            if (e.Message == "WINNER_PROCESS_STOPPED")
            {
                OnWinnerCrashed();
                return;
            }

            OnError(e.Message, e.Exception);
        }

        private void OnConfigurationRequired()
        {
            ChangeStatus(StatusMessage.ConfigurationRequired);
        }

        private void OnWinnerNotInstalled()
        {
            ChangeStatus(StatusMessage.WinnerNotInstalled);
        }

        private void OnWinnerCrashed()
        {
            ChangeStatus(StatusMessage.WinnerCrashed);
        }

        private void OnInitializing()
        {
            ChangeStatus(StatusMessage.Initializing);
        }

        private void OnInitialized()
        {
            ChangeStatus(StatusMessage.Initialized);
        }

        private void OnInitializationFailed()
        {
            ChangeStatus(StatusMessage.InitializationFailed);
        }

        private void OnInitializationFailed(Exception ex)
        {
            ChangeStatus(StatusMessage.InitializationFailed, ex);
        }

        /// <summary>
        /// A drawing that was already open only adds a short two-second balloon; in both cases any
        /// conflict buttons are cleared and the window goes back to the tray.
        /// </summary>
        private void OnDrawingOpened(bool alreadyOpen)
        {
            if (alreadyOpen)
            {
                ShowBalloon(Strings.DRAWING_ALREADY_OPEN, Strings.ONE_DRAWING_PER_LEAD, ToolTipIcon.Info, 2000);
            }

            ClearSessionOptions();
            MinimizeToTray();
        }

        /// <summary>
        /// Being async void, nothing can await this, so sync failures are caught here and shown as
        /// a balloon under the SYNC_FAILED text rather than escaping.
        /// </summary>
        private async void OnDrawingClosed()
        {
            try
            {
                // Sync save.
                await SyncingForm.SyncWithElvafenAsync();
                OnSyncCompleted();
            }
            catch (Exception ex)
            {
                OnError(Strings.SYNC_FAILED, ex);
            }
        }

        private void OnBackupCreated()
        {
        }

        private void OnSessionCheckpointCreated()
        {
        }

        private void OnSyncCompleted()
        {
        }

        /// <summary>
        /// Both send-result balloons stay for ten seconds; clicking either one opens the syncing
        /// window through NotifyIcon_BalloonTipClicked.
        /// </summary>
        private void SyncingForm_SendFailed(object sender, EventArgs e)
        {
            ShowBalloon("Error", Strings.UNABLE_TO_SEND_DESIGN_TO_ELVAFEN, ToolTipIcon.Error, 10000);
        }

        private void SyncingForm_SendSuccessful(object sender, EventArgs e)
        {
            ShowBalloon("Success!", Strings.DESIGN_SENT_TO_ELVAFEN, ToolTipIcon.Info, 10000);
        }

        /// <summary>
        /// The message is looked up as a resource key and used as is when no key matches: a raw key
        /// from a service error resolves to its localized text, while text that is already
        /// localized, such as the value of Strings.SYNC_FAILED, finds no entry and is shown
        /// unchanged.
        /// </summary>
        private void OnError(string message, Exception ex)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => OnError(message, ex)));
                return;
            }

            // Show balloon.
            // Note the expectation here is that the message has already been localized.
            if (ex is SessionConflictException conflict)
            {
                // Cache cased session name for later...(i.e. Ft_4_51)
                sessionName = conflict.SessionName;

                // Just grab balloon tip as we're going to embed message in this notification instead...
                var balloon = Strings.ResourceManager.GetString(message) ?? message;

                ShowMessage("Inactive session found", balloon);

                ExitButton.Visible = false;
                SettingsButton.Visible = false;

                ResumeSession.Visible = true;
                ReplaceSession.Visible = true;
                CancelSession.Visible = true;

                // Recover stays visible but disabled when the conflict reports the session as not
                // resumable, leaving Overwrite and Cancel.
                ResumeSession.Enabled = conflict.Resumable;
                RestoreMainForm();

                return;
            }

            // Otherwise default exception handling.
            // Get resource string by key otherwise use message as is.
            string resource = Strings.ResourceManager.GetString(message) ?? message;
            ShowBalloon(Strings.ERROR, resource, ToolTipIcon.Error, 10000);
        }

        /// <summary>
        /// Settings and Exit are hidden first and each case turns on only what it needs; the
        /// session conflict buttons are not touched here.
        /// </summary>
        private void ChangeStatus(StatusMessage message, Exception ex = null)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => ChangeStatus(message, ex)));
                return;
            }

            // Always hide these buttons - only shown for specific statuses.
            SettingsButton.Visible = false;
            ExitButton.Visible = false;

            switch (message)
            {
                case StatusMessage.WinnerNotInstalled:
                    {
                        ShowMessage(Strings.WINNER_NOT_INSTALLED, Strings.WINNER_NOT_INSTALLED_BODY);
                        break;
                    }
                case StatusMessage.WinnerCrashed:
                    {
                        ShowMessage(Strings.WINNER_CRASHED, Strings.WINNER_PROCESS_STOPPED_BODY);
                        ExitButton.Visible = true;
                        RestoreMainForm();

                        break;
                    }
                case StatusMessage.ConfigurationRequired:
                    {
                        ShowMessage(Strings.CONFIGURATION_REQUIRED, Strings.CONFIGURATION_REQUIRED_BODY);
                        SettingsButton.Visible = true;

                        // Force a balloon if not expanded.
                        if (Visible is false)
                        {
                            ShowBalloon(Strings.ERROR, Strings.ERROR_CONFIGURATION_REQUIRED, ToolTipIcon.Warning);
                        }

                        break;
                    }
                case StatusMessage.Initializing:
                    {
                        ShowMessage(Strings.INITIALISING);
                        break;
                    }
                case StatusMessage.InitializationFailed:
                    {
                        // From InitializationCallback ex is null, so ShowMessage receives null and
                        // the body becomes empty.
                        ShowMessage(Strings.INITIALISATION_FAILED, ex?.Message);

                        if (Visible is false)
                        {
                            ShowBalloon(Strings.ERROR, Strings.ERROR_INITIALISATION_FAILED, ToolTipIcon.Error);
                        }

                        break;
                    }
                case StatusMessage.Initialized:
                    {
                        ShowMessage(Strings.READY);
                        // Reaching Initialized always sends the window back to the tray.
                        MinimizeToTray();

                        break;
                    }
            }
        }

        /// <summary>
        /// Show comes first so a hidden form becomes visible, then Normal undoes a minimize and
        /// ShowInTaskbar reverses what MainForm_Resize set when it was minimized.
        /// </summary>
        private void RestoreMainForm()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(RestoreMainForm));
                return;
            }

            Show();
            WindowState = FormWindowState.Normal;
            ShowInTaskbar = true;
            Activate();
        }

        /// <summary>
        /// A null or whitespace body becomes an empty label, so a heading-only status such as
        /// Initializing clears any text left by the status before it.
        /// </summary>
        private void ShowMessage(string heading, string body = null)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => ShowMessage(heading, body)));
                return;
            }

            MessageHeadingLabel.Text = heading;
            MessageBodyLabel.Text = string.IsNullOrWhiteSpace(body) ? string.Empty : body;
        }

        /// <summary>
        /// A null or whitespace text becomes empty before display; the timeout is in milliseconds
        /// and defaults to ten seconds.
        /// </summary>
        private void ShowBalloon(string title, string text, ToolTipIcon icon = ToolTipIcon.Info, int timeout = 10000)
        {
            // Sync results arrive on worker threads; under Mono the tray balloon only shows from the
            // UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => ShowBalloon(title, text, icon, timeout)));
                return;
            }

            NotifyIcon.BalloonTipTitle = title;
            NotifyIcon.BalloonTipText = string.IsNullOrWhiteSpace(text) ? string.Empty : text;
            NotifyIcon.BalloonTipIcon = icon;
            NotifyIcon.ShowBalloonTip(timeout);
        }

        /// <summary>
        /// Hidden windows are only hidden, not closed, so the next toggle shows the same instance;
        /// Activate brings it in front of other windows.
        /// </summary>
        private void ToggleVisibility(Form form)
        {
            if (form.Visible)
            {
                form.Hide();
            }
            else
            {
                form.Show();
                form.Activate();
            }
        }

        private void ExitContextMenuItem_Click(object sender, EventArgs e)
        {
            CloseApplication();
        }

        private void NotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            RestoreMainForm();
        }

        /// <summary>
        /// When minimized the window drops out of the taskbar, leaving only the tray icon; a
        /// double-click on the icon calls RestoreMainForm to bring it back.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                ShowInTaskbar = false;
            }
        }

        /// <summary>
        /// Three paths: an exit flagged by CloseApplication or a Windows shutdown closes normally,
        /// a user close is cancelled and minimized to the tray, and any other close reason falls
        /// through and closes.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_exiting || e.CloseReason == CloseReason.WindowsShutDown)
            {
                return;
            }

            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                MinimizeToTray();
            }
        }

        private void MinimizeToTray()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(MinimizeToTray));
                return;
            }

            WindowState = FormWindowState.Minimized;
        }

        private void ExitButton_Click(object sender, EventArgs e)
        {
            CloseApplication();
        }

        /// <summary>
        /// The flag must be set before Close, since Close raises FormClosing synchronously and
        /// would otherwise be cancelled as a user close.
        /// </summary>
        private void CloseApplication()
        {
            _exiting = true;
            Close();
        }

        /// <summary>
        /// Dismisses the conflict prompt only; sessionName stays cached until a later recover or
        /// overwrite completes.
        /// </summary>
        private void CancelSession_Click(object sender, EventArgs e)
        {
            ClearSessionOptions();
            MinimizeToTray();
        }

        /// <summary>
        /// Resets the heading to "Ready" with an empty body and hides the three session buttons,
        /// leaving Settings and Exit as they are.
        /// </summary>
        private void ClearSessionOptions()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => ClearSessionOptions()));
                return;
            }

            ShowMessage("Ready");

            ResumeSession.Visible = false;
            ReplaceSession.Visible = false;
            CancelSession.Visible = false;
        }

        private async void ResumeSession_Click(object sender, EventArgs e)
        {
            // Does nothing if no conflict name is cached or it does not parse, so the buttons stay
            // up. The name is cleared only after the recovery call completes; a failed call is
            // shown as an error, since nothing could await this async void handler.
            try
            {
                if (DesignIdentifier.TryParse(sessionName, out var id))
                {
                    await _winnerService.RecoverDrawingAsync(id, null);
                    sessionName = null;
                }
            }
            catch (Exception ex)
            {
                OnError(Strings.DRAWING_OPEN_FAILED, ex);
            }
        }

        /// <summary>
        /// Same guard and error handling as recover. The cached name is dropped only once the
        /// drawing call returns.
        /// </summary>
        private async void ReplaceSession_Click(object sender, EventArgs e)
        {
            try
            {
                if (DesignIdentifier.TryParse(sessionName, out var id))
                {
                    await _winnerService.CreateOrOpenDrawingAsync(id, false, true);
                    sessionName = null;
                }
            }
            catch (Exception ex)
            {
                OnError(Strings.DRAWING_OPEN_FAILED, ex);
            }
        }
    }
}
