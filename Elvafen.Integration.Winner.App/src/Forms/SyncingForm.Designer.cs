using System.Drawing;
using System.Windows.Forms;

namespace Elvafen.Integration.Winner.App.Forms;

partial class SyncingForm
{
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.DataGridView designFilesDataGrid;
    private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
    private System.Windows.Forms.DataGridViewTextBoxColumn LeadId;
    private System.Windows.Forms.DataGridViewTextBoxColumn QuoteId;
    private System.Windows.Forms.DataGridViewTextBoxColumn Status;
    private System.Windows.Forms.DataGridViewTextBoxColumn Synced;
    private System.Windows.Forms.Label unableToRetrieveRecordsLabel;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        label1 = new Label();
        designFilesDataGrid = new DataGridView();
        FileName = new DataGridViewTextBoxColumn();
        LeadId = new DataGridViewTextBoxColumn();
        QuoteId = new DataGridViewTextBoxColumn();
        Status = new DataGridViewTextBoxColumn();
        Synced = new DataGridViewTextBoxColumn();
        unableToRetrieveRecordsLabel = new Label();
        ((System.ComponentModel.ISupportInitialize)designFilesDataGrid).BeginInit();
        SuspendLayout();
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        label1.Location = new Point(7, 11);
        label1.Name = "label1";
        label1.Size = new Size(95, 20);
        label1.TabIndex = 0;
        label1.Text = "Design Files";
        // 
        // designFilesDataGrid
        // 
        designFilesDataGrid.AllowUserToAddRows = false;
        designFilesDataGrid.AllowUserToDeleteRows = false;
        designFilesDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        designFilesDataGrid.Columns.AddRange(new DataGridViewColumn[] { FileName, LeadId, QuoteId, Status, Synced });
        designFilesDataGrid.Location = new Point(12, 34);
        designFilesDataGrid.Name = "designFilesDataGrid";
        designFilesDataGrid.ReadOnly = true;
        designFilesDataGrid.RowTemplate.Height = 25;
        designFilesDataGrid.Size = new Size(760, 233);
        designFilesDataGrid.TabIndex = 1;
        // 
        // FileName
        // 
        FileName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        FileName.FillWeight = 150F;
        FileName.HeaderText = "File";
        FileName.Name = "FileName";
        // 
        // LeadId
        // 
        LeadId.HeaderText = "Lead Id";
        LeadId.Name = "LeadId";
        // 
        // QuoteId
        // 
        QuoteId.HeaderText = "Quote Id";
        QuoteId.Name = "QuoteId";
        // 
        // Status
        // 
        Status.HeaderText = "Status";
        Status.Name = "Status";
        // 
        // Synced
        // 
        Synced.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        Synced.HeaderText = "Synced";
        Synced.Name = "Synced";
        // 
        // unableToRetrieveRecordsLabel
        // 
        unableToRetrieveRecordsLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        unableToRetrieveRecordsLabel.ForeColor = Color.Red;
        unableToRetrieveRecordsLabel.Location = new Point(12, 270);
        unableToRetrieveRecordsLabel.Name = "unableToRetrieveRecordsLabel";
        unableToRetrieveRecordsLabel.Size = new Size(760, 20);
        unableToRetrieveRecordsLabel.TabIndex = 2;
        unableToRetrieveRecordsLabel.Text = "Unable to read the design files";
        unableToRetrieveRecordsLabel.TextAlign = ContentAlignment.MiddleCenter;
        unableToRetrieveRecordsLabel.Visible = false;
        // 
        // SyncingForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(784, 294);
        Controls.Add(unableToRetrieveRecordsLabel);
        Controls.Add(designFilesDataGrid);
        Controls.Add(label1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        Name = "SyncingForm";
        Text = "Status";
        FormClosing += SyncingForm_FormClosing;
        Shown += SyncingForm_Shown;
        VisibleChanged += SyncingForm_Shown;
        ((System.ComponentModel.ISupportInitialize)designFilesDataGrid).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
