using System.Drawing;
using System.Windows.Forms;

namespace Elvafen.Integration.Winner.App.Forms;

partial class SessionRecoveryForm
{
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.DataGridView sessionsToResumeDataGrid;
    private System.Windows.Forms.Label unableToRetrieveSessionsLabel;
    private System.Windows.Forms.DataGridViewTextBoxColumn SessionName;
    private System.Windows.Forms.DataGridViewTextBoxColumn LeadId;
    private System.Windows.Forms.DataGridViewTextBoxColumn ParentQuote;
    private System.Windows.Forms.DataGridViewTextBoxColumn DateModified;
    private System.Windows.Forms.DataGridViewLinkColumn Action;
    private System.Windows.Forms.Label notInitialisedLabel;
    private System.Windows.Forms.Label designAlreadyOpenLabel;
    private System.Windows.Forms.Label zeroSessionsAvailableLabel;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SessionRecoveryForm));
            label1 = new Label();
            sessionsToResumeDataGrid = new DataGridView();
            SessionName = new DataGridViewTextBoxColumn();
            LeadId = new DataGridViewTextBoxColumn();
            ParentQuote = new DataGridViewTextBoxColumn();
            DateModified = new DataGridViewTextBoxColumn();
            Action = new DataGridViewLinkColumn();
            unableToRetrieveSessionsLabel = new Label();
            notInitialisedLabel = new Label();
            designAlreadyOpenLabel = new Label();
            zeroSessionsAvailableLabel = new Label();
            ((System.ComponentModel.ISupportInitialize)sessionsToResumeDataGrid).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
            label1.Location = new Point(7, 11);
            label1.Name = "label1";
            label1.Size = new Size(119, 20);
            label1.TabIndex = 0;
            label1.Text = "Inactive Sessions";
            // 
            // sessionsToResumeDataGrid
            // 
            sessionsToResumeDataGrid.AllowUserToAddRows = false;
            sessionsToResumeDataGrid.AllowUserToDeleteRows = false;
            sessionsToResumeDataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            sessionsToResumeDataGrid.Columns.AddRange(new DataGridViewColumn[] { SessionName, LeadId, ParentQuote, DateModified, Action });
            sessionsToResumeDataGrid.Location = new Point(12, 34);
            sessionsToResumeDataGrid.Name = "sessionsToResumeDataGrid";
            sessionsToResumeDataGrid.RowTemplate.Height = 25;
            sessionsToResumeDataGrid.Size = new Size(932, 233);
            sessionsToResumeDataGrid.TabIndex = 1;
            sessionsToResumeDataGrid.CellContentClick += sessionsToResumeDataGrid_CellContentClick;
            // 
            // SessionName
            // 
            SessionName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            SessionName.FillWeight = 75F;
            SessionName.HeaderText = "Session Name";
            SessionName.Name = "SessionName";
            SessionName.ReadOnly = true;
            // 
            // LeadId
            // 
            LeadId.HeaderText = "Lead Id";
            LeadId.Name = "LeadId";
            LeadId.ReadOnly = true;
            // 
            // ParentQuote
            // 
            ParentQuote.HeaderText = "Parent Quote";
            ParentQuote.Name = "ParentQuote";
            ParentQuote.ReadOnly = true;
            // 
            // DateModified
            // 
            DateModified.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DateModified.FillWeight = 75F;
            DateModified.HeaderText = "Date Modified";
            DateModified.Name = "DateModified";
            // 
            // Action
            // 
            Action.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            Action.FillWeight = 150F;
            Action.HeaderText = "Action";
            Action.Name = "Action";
            Action.Resizable = DataGridViewTriState.True;
            Action.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // unableToRetrieveSessionsLabel
            // 
            unableToRetrieveSessionsLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
            unableToRetrieveSessionsLabel.ForeColor = Color.Red;
            unableToRetrieveSessionsLabel.Location = new Point(12, 270);
            unableToRetrieveSessionsLabel.Name = "unableToRetrieveSessionsLabel";
            unableToRetrieveSessionsLabel.Size = new Size(932, 20);
            unableToRetrieveSessionsLabel.TabIndex = 11;
            unableToRetrieveSessionsLabel.Text = "Unable to recover the selected session";
            unableToRetrieveSessionsLabel.TextAlign = ContentAlignment.MiddleCenter;
            unableToRetrieveSessionsLabel.Visible = false;
            // 
            // notInitialisedLabel
            // 
            notInitialisedLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
            notInitialisedLabel.ForeColor = Color.Red;
            notInitialisedLabel.Location = new Point(12, 270);
            notInitialisedLabel.Name = "notInitialisedLabel";
            notInitialisedLabel.Size = new Size(932, 20);
            notInitialisedLabel.TabIndex = 10;
            notInitialisedLabel.Text = "Winner is not initialised";
            notInitialisedLabel.TextAlign = ContentAlignment.MiddleCenter;
            notInitialisedLabel.Visible = false;
            // 
            // designAlreadyOpenLabel
            // 
            designAlreadyOpenLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
            designAlreadyOpenLabel.ForeColor = Color.Red;
            designAlreadyOpenLabel.Location = new Point(12, 270);
            designAlreadyOpenLabel.Name = "designAlreadyOpenLabel";
            designAlreadyOpenLabel.Size = new Size(932, 20);
            designAlreadyOpenLabel.TabIndex = 12;
            designAlreadyOpenLabel.Text = "A Winner Design is already open. You will need to close the open design and then close and reopen this window in order to open a session.";
            designAlreadyOpenLabel.TextAlign = ContentAlignment.MiddleCenter;
            designAlreadyOpenLabel.Visible = false;
            // 
            // zeroSessionsAvailableLabel
            // 
            zeroSessionsAvailableLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point);
            zeroSessionsAvailableLabel.ForeColor = SystemColors.ControlText;
            zeroSessionsAvailableLabel.Location = new Point(12, 270);
            zeroSessionsAvailableLabel.Name = "zeroSessionsAvailableLabel";
            zeroSessionsAvailableLabel.Size = new Size(932, 20);
            zeroSessionsAvailableLabel.TabIndex = 13;
            zeroSessionsAvailableLabel.Text = "There are no inactive sessions.";
            zeroSessionsAvailableLabel.TextAlign = ContentAlignment.MiddleCenter;
            zeroSessionsAvailableLabel.Visible = false;
            // 
            // SessionRecoveryForm
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(956, 294);
            Controls.Add(zeroSessionsAvailableLabel);
            Controls.Add(designAlreadyOpenLabel);
            Controls.Add(notInitialisedLabel);
            Controls.Add(unableToRetrieveSessionsLabel);
            Controls.Add(sessionsToResumeDataGrid);
            Controls.Add(label1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            Name = "SessionRecoveryForm";
            Text = "Elvafen Winner Agent";
            FormClosing += SessionRecoveryForm_FormClosing;
            Shown += SessionRecoveryForm_Shown;
            VisibleChanged += SessionRecoveryForm_Shown;
            ((System.ComponentModel.ISupportInitialize)sessionsToResumeDataGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

    #endregion
    }
