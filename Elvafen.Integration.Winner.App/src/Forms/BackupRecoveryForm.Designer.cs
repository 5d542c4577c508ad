using System.Drawing;
using System.Windows.Forms;

namespace Elvafen.Integration.Winner.App.Forms;

partial class BackupRecoveryForm
{
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.DataGridView backupsDataGrid;
    private System.Windows.Forms.DataGridViewTextBoxColumn FileName;
    private System.Windows.Forms.DataGridViewTextBoxColumn DateModified;
    private System.Windows.Forms.DataGridViewLinkColumn Action;
    private System.Windows.Forms.Label unableToRetrieveBackupsLabel;
    private System.Windows.Forms.Label notInitialisedLabel;
    private System.Windows.Forms.Label zeroBackupsAvailableLabel;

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
        backupsDataGrid = new DataGridView();
        FileName = new DataGridViewTextBoxColumn();
        DateModified = new DataGridViewTextBoxColumn();
        Action = new DataGridViewLinkColumn();
        unableToRetrieveBackupsLabel = new Label();
        notInitialisedLabel = new Label();
        zeroBackupsAvailableLabel = new Label();
        ((System.ComponentModel.ISupportInitialize)backupsDataGrid).BeginInit();
        SuspendLayout();
        // 
        // label1
        // 
        label1.AutoSize = true;
        label1.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        label1.Location = new Point(7, 11);
        label1.Name = "label1";
        label1.Size = new Size(67, 20);
        label1.TabIndex = 0;
        label1.Text = "Backups";
        // 
        // backupsDataGrid
        // 
        backupsDataGrid.AllowUserToAddRows = false;
        backupsDataGrid.AllowUserToDeleteRows = false;
        backupsDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        backupsDataGrid.Columns.AddRange(new DataGridViewColumn[] { FileName, DateModified, Action });
        backupsDataGrid.Location = new Point(12, 34);
        backupsDataGrid.Name = "backupsDataGrid";
        backupsDataGrid.RowTemplate.Height = 25;
        backupsDataGrid.Size = new Size(760, 233);
        backupsDataGrid.TabIndex = 1;
        backupsDataGrid.CellContentClick += backupsDataGrid_CellContentClick;
        // 
        // FileName
        // 
        FileName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        FileName.FillWeight = 150F;
        FileName.HeaderText = "Backup";
        FileName.Name = "FileName";
        FileName.ReadOnly = true;
        // 
        // DateModified
        // 
        DateModified.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        DateModified.HeaderText = "Date Modified";
        DateModified.Name = "DateModified";
        DateModified.ReadOnly = true;
        // 
        // Action
        // 
        Action.HeaderText = "Action";
        Action.Name = "Action";
        // 
        // unableToRetrieveBackupsLabel
        // 
        unableToRetrieveBackupsLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        unableToRetrieveBackupsLabel.ForeColor = Color.Red;
        unableToRetrieveBackupsLabel.Location = new Point(12, 270);
        unableToRetrieveBackupsLabel.Name = "unableToRetrieveBackupsLabel";
        unableToRetrieveBackupsLabel.Size = new Size(760, 20);
        unableToRetrieveBackupsLabel.TabIndex = 2;
        unableToRetrieveBackupsLabel.Text = "Unable to recover the selected backup";
        unableToRetrieveBackupsLabel.TextAlign = ContentAlignment.MiddleCenter;
        unableToRetrieveBackupsLabel.Visible = false;
        // 
        // notInitialisedLabel
        // 
        notInitialisedLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        notInitialisedLabel.ForeColor = Color.Red;
        notInitialisedLabel.Location = new Point(12, 270);
        notInitialisedLabel.Name = "notInitialisedLabel";
        notInitialisedLabel.Size = new Size(760, 20);
        notInitialisedLabel.TabIndex = 3;
        notInitialisedLabel.Text = "Winner is not initialised";
        notInitialisedLabel.TextAlign = ContentAlignment.MiddleCenter;
        notInitialisedLabel.Visible = false;
        // 
        // zeroBackupsAvailableLabel
        // 
        zeroBackupsAvailableLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
        zeroBackupsAvailableLabel.Location = new Point(12, 270);
        zeroBackupsAvailableLabel.Name = "zeroBackupsAvailableLabel";
        zeroBackupsAvailableLabel.Size = new Size(760, 20);
        zeroBackupsAvailableLabel.TabIndex = 4;
        zeroBackupsAvailableLabel.Text = "There are no backups.";
        zeroBackupsAvailableLabel.TextAlign = ContentAlignment.MiddleCenter;
        zeroBackupsAvailableLabel.Visible = false;
        // 
        // BackupRecoveryForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(784, 294);
        Controls.Add(zeroBackupsAvailableLabel);
        Controls.Add(notInitialisedLabel);
        Controls.Add(unableToRetrieveBackupsLabel);
        Controls.Add(backupsDataGrid);
        Controls.Add(label1);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        Name = "BackupRecoveryForm";
        Text = "Backup Recovery";
        FormClosing += BackupRecoveryForm_FormClosing;
        Shown += BackupRecoveryForm_Shown;
        VisibleChanged += BackupRecoveryForm_Shown;
        ((System.ComponentModel.ISupportInitialize)backupsDataGrid).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
