using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace Elvafen.Integration.Winner.App.Forms;

/// <summary>
/// The status window: lists the design files with their sync state, and sends the designs that
/// are not synced yet to Elvafen.
/// </summary>
public partial class SyncingForm : Form
{
    private readonly ILogger<SyncingForm> _logger;
    private readonly ISyncService _syncService;
    private readonly IDesignFileRecordService _designFileRecordService;

    public event EventHandler SendSuccessful;
    public event EventHandler SendFailed;

    public SyncingForm(ILogger<SyncingForm> logger, ISyncService syncService, IDesignFileRecordService designFileRecordService)
    {
        _logger = logger;
        _syncService = syncService;
        _designFileRecordService = designFileRecordService;
        InitializeComponent();

        _syncService.FilesSynced += (sender, e) => SendSuccessful?.Invoke(this, EventArgs.Empty);
        _syncService.Error += (sender, e) => SendFailed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Sends the designs that are not synced, then refreshes the list.
    /// </summary>
    public async Task SyncWithElvafenAsync()
    {
        await _syncService.TrySyncingDesignsWithElvafenAsync();
        await RefreshViewAsync();
    }

    private async void SyncingForm_Shown(object sender, EventArgs e)
    {
        await RefreshViewAsync();
    }

    private async Task RefreshViewAsync()
    {
        // Skipped while hidden; the list is read again when the form is shown.
        if (!Visible)
        {
            return;
        }

        try
        {
            var records = (await _designFileRecordService.GetDesignFileRecordsFromLocalDb())
                .OrderByDescending(r => r.LastModifiedDateTime).ToList();
            Invoke(new MethodInvoker(() =>
            {
                designFilesDataGrid.Rows.Clear();
                foreach (var record in records)
                {
                    designFilesDataGrid.Rows.Add(record.FriendlyFilename, record.LeadId, record.QuoteId,
                        record.Status.ToString(), record.SyncedDateTime);
                }
                unableToRetrieveRecordsLabel.Visible = false;
            }));
        }
        catch (Exception e)
        {
            _logger.LogError(e.ToString());
            Invoke(new MethodInvoker(() => unableToRetrieveRecordsLabel.Visible = true));
        }
    }

    private void SyncingForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // A user close only hides the form, so the same instance is shown again.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
