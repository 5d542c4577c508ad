/*
 * Lists the design sessions that the design session service reports as orphaned, and lets the user
 * resume one through the Winner service. The Shown and VisibleChanged events both run RefreshView.
 * While the form is visible, RefreshView resets the message labels and the grid, reads the
 * sessions and fills one row per session, keeping the session name in the row Tag. Clicking a
 * Resume link parses that name into a design identifier, disables the grid and awaits recovery,
 * then closes the form on success. A close made by the user only hides the form, so the same
 * instance is shown again and refreshed each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elvafen.Integration.Winner.Models;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.App.Forms;

public partial class SessionRecoveryForm : Form
{
    /// <summary>
    /// Choices passed to Show. Each one shows or hides a single label, and WinnerInitialised is the
    /// only choice that hides one.
    /// </summary>
    private enum ResumableSessionMessage
    {
        DesignAlreadyOpen,
        ZeroSessionsAvailable,
        WinnerInitialised,
        WinnerNotInitialised,

        UnableToRetrieveSessions,
    }

    private readonly ILogger<SessionRecoveryForm> _logger;
    private readonly IDesignSessionService _designSessionService;
    private readonly IWinnerService2 _winnerService;

    public SessionRecoveryForm(ILogger<SessionRecoveryForm> logger,
        IDesignSessionService designSessionService, IWinnerService2 winnerService)
    {
        _logger = logger;
        _designSessionService = designSessionService;
        _winnerService = winnerService;
        InitializeComponent();
    }

    private bool IsWinnerInitialised => _winnerService.IsInitialized;
    private bool IsWinnerOpen => _winnerService.HasOpenDrawing;

    private void SessionRecoveryForm_Shown(object sender, EventArgs e)
    {
        RefreshView();
    }

    private void OnZeroResumableSessionsFound()
    {
        Show(ResumableSessionMessage.ZeroSessionsAvailable);
    }

    public void OnWinnerNotInitialised()
    {
        Show(ResumableSessionMessage.WinnerNotInitialised);
    }

    public void OnWinnerIsOpen()
    {
        Show(ResumableSessionMessage.DesignAlreadyOpen);
    }

    private void OnSessionResuming()
    {
        sessionsToResumeDataGrid.Enabled = false;
    }

    private void RefreshView()
    {
        // VisibleChanged also fires when the form is hidden, so this check skips a refresh while
        // the form is going away.
        if (!Visible)
        {
            return;
        }

        // Clears the rows and the labels of an earlier showing before the sessions are read again.
        ResetDataGrid();


        var orphanedSessions = GetOrphanedSessions();
        // A null result means the read failed. GetOrphanedSessions has already shown the error
        // label, so the grid stays empty.
        if (orphanedSessions == null)
        {
            return;
        }

        if (!orphanedSessions.Any())
        {
            OnZeroResumableSessionsFound();
        }
        else
        {
            // These warnings are shown alongside the rows, and the rows are still added.
            if (!IsWinnerInitialised)
            {
                OnWinnerNotInitialised();
            }

            if (IsWinnerOpen)
            {
                OnWinnerIsOpen();
            }

            // The grid stays disabled while rows are added and is enabled again after the loop.
            sessionsToResumeDataGrid.Enabled = false;

            foreach (var session in orphanedSessions)
            {
                // The parse result is ignored. The null-conditional accesses below keep a null
                // identifier from throwing and leave the lead and quote cells empty.
                DesignIdentifier.TryParse(session.SessionName, out var identifier);
                // Only resumable sessions get the Resume text that the click handler checks for;
                // the others get an empty link cell.
                var rowIndex = sessionsToResumeDataGrid.Rows.Add(session.SessionName, identifier?.LeadId, identifier?.QuoteId,
                    session.LastWriteTime, session.IsResumable ? "Resume" : "");
                // The click handler reads the session name from this Tag rather than from a cell.
                sessionsToResumeDataGrid.Rows[rowIndex].Tag = session.SessionName;
            }

            sessionsToResumeDataGrid.Enabled = true;
        }
    }

    private void ResetDataGrid()
    {
        // The not-initialised label follows the current service state on every refresh, while the
        // other labels are simply hidden.
        if (IsWinnerInitialised)
        {
            Show(ResumableSessionMessage.WinnerInitialised);
        }
        else
        {
            Show(ResumableSessionMessage.WinnerNotInitialised);
        }

        HideLabel(unableToRetrieveSessionsLabel);
        HideLabel(zeroSessionsAvailableLabel);
        HideLabel(designAlreadyOpenLabel);

        sessionsToResumeDataGrid.Rows.Clear();
    }

    private IEnumerable<SessionInfo> GetOrphanedSessions()
    {
        try
        {
            _logger.LogInformation("Get resumable sessions");
            // Any exception from the service is logged and turned into a null result, with the
            // error label shown.
            return _designSessionService.GetOrphanedSessions();
        }
        catch (Exception e)
        {
            _logger.LogError(e.ToString());
            Show(ResumableSessionMessage.UnableToRetrieveSessions);
            return null;
        }
    }

    private void Show(ResumableSessionMessage message)
    {
        switch (message)
        {
            case ResumableSessionMessage.DesignAlreadyOpen:
                ShowLabel(designAlreadyOpenLabel);
                break;

            case ResumableSessionMessage.ZeroSessionsAvailable:
                ShowLabel(zeroSessionsAvailableLabel);
                break;

            case ResumableSessionMessage.WinnerInitialised:
                HideLabel(notInitialisedLabel);
                break;

            case ResumableSessionMessage.WinnerNotInitialised:
                ShowLabel(notInitialisedLabel);
                break;

            case ResumableSessionMessage.UnableToRetrieveSessions:
                ShowLabel(unableToRetrieveSessionsLabel);
                break;
        }
    }

    private void HideLabel(Label label)
    {
        label.Visible = false;
    }

    private void ShowLabel(Label label)
    {
        label.Visible = true;
    }

    private void SessionRecoveryForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Only closes made by the user are cancelled and turned into Hide, which keeps the form
        // for its next showing. Other close reasons go through.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }
    }

    private async void sessionsToResumeDataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        var rows = sessionsToResumeDataGrid.Rows;
        var eventRowIndex = e.RowIndex;

        // Clicks on a column header arrive with a row index of -1 and are ignored here.
        if (eventRowIndex < 0 || eventRowIndex >= rows.Count || e.ColumnIndex < 0)
        {
            return;
        }

        var row = rows[eventRowIndex];
        var value = row.Cells[e.ColumnIndex].Value;
        // Do not act on link if not appropriate
        if (value as string != "Resume")
        {
            return;
        }

        var sessionName = row.Tag as string;
        // The handler is async void, so ResumeSessionAsync catches its own exceptions.
        await ResumeSessionAsync(sessionName);
    }

    private async System.Threading.Tasks.Task ResumeSessionAsync(string sessionName)
    {
        try
        {
            var success = DesignIdentifier.TryParse(sessionName, out var identifier);
            // A name that does not parse returns before the grid is disabled, so the click has no
            // visible effect.
            if (!success)
            {
                return;
            }

            // Disabling the grid stops a second click from starting another recovery while this
            // one is awaited.
            OnSessionResuming();

            await _winnerService.RecoverDrawingAsync(identifier, null);
            // The form closes only after recovery succeeds; a failure skips this line and goes to
            // the catch block.
            Close();
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Error resuming session");
            // The user is told, above any other label, and the grid is enabled again so that
            // another try can be made.
            Show(ResumableSessionMessage.UnableToRetrieveSessions);
            unableToRetrieveSessionsLabel.BringToFront();
            sessionsToResumeDataGrid.Enabled = true;
        }
    }
}
