using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.App.Forms;

/// <summary>
/// Lists the backups, newest first; recovering one opens it as a new session of its design.
/// </summary>
public partial class BackupRecoveryForm : Form
{
    private readonly ILogger<BackupRecoveryForm> _logger;
    private readonly IBackupService _backupService;
    private readonly IWinnerService2 _winnerService;

    public BackupRecoveryForm(ILogger<BackupRecoveryForm> logger, IBackupService backupService, IWinnerService2 winnerService)
    {
        _logger = logger;
        _backupService = backupService;
        _winnerService = winnerService;
        InitializeComponent();
    }

    private void BackupRecoveryForm_Shown(object sender, EventArgs e)
    {
        RefreshView();
    }

    private void RefreshView()
    {
        // Also runs on VisibleChanged; the list is only read while the form is shown.
        if (!Visible)
        {
            return;
        }

        backupsDataGrid.Rows.Clear();
        zeroBackupsAvailableLabel.Visible = false;
        notInitialisedLabel.Visible = false;
        unableToRetrieveBackupsLabel.Visible = false;

        var backups = GetBackupFiles();
        if (backups == null)
        {
            unableToRetrieveBackupsLabel.Visible = true;
            return;
        }

        if (!backups.Any())
        {
            zeroBackupsAvailableLabel.Visible = true;
            return;
        }

        notInitialisedLabel.Visible = !_winnerService.IsInitialized;
        foreach (var backup in backups.OrderByDescending(f => f.LastWriteTime))
        {
            // Only backups named after a design can be recovered.
            var recoverable = _backupService.TryGetIdentifier(backup.FullName) != null;
            var rowIndex = backupsDataGrid.Rows.Add(backup.Name, backup.LastWriteTime, recoverable ? "Recover" : "");
            backupsDataGrid.Rows[rowIndex].Tag = backup.FullName;
        }
    }

    private IEnumerable<FileInfo> GetBackupFiles()
    {
        try
        {
            return _backupService.GetBackupFiles().ToList();
        }
        catch (Exception e)
        {
            _logger.LogError(e.ToString());
            return null;
        }
    }

    private void BackupRecoveryForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // A user close only hides the form, so the same instance is reused and refreshed when it
        // is shown again.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }
    }

    private async void backupsDataGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
    {
        if (e.RowIndex < 0 || e.RowIndex >= backupsDataGrid.Rows.Count || e.ColumnIndex < 0)
        {
            return;
        }

        var row = backupsDataGrid.Rows[e.RowIndex];
        if (row.Cells[e.ColumnIndex].Value as string != "Recover")
        {
            return;
        }

        // Exceptions are caught here because this click handler is async void.
        try
        {
            var path = row.Tag as string;
            backupsDataGrid.Enabled = false;
            await _winnerService.RecoverDrawingAsync(_backupService.TryGetIdentifier(path), path);
            Close();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Error recovering backup");
            unableToRetrieveBackupsLabel.Visible = true;
        }
        finally
        {
            backupsDataGrid.Enabled = true;
        }
    }
}
