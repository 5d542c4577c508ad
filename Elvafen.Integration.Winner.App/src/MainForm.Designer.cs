namespace Elvafen.Integration.Winner.App
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.NotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SyncStatusContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.AdvancedContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.FileRecoveryContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SettingsContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SessionRecoveryContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ShowcaseContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.AboutContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExitContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MessageHeadingLabel = new System.Windows.Forms.Label();
            this.MessageBodyLabel = new System.Windows.Forms.Label();
            this.MessagePanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.SettingsButton = new System.Windows.Forms.Button();
            this.ExitButton = new System.Windows.Forms.Button();
            this.ResumeSession = new System.Windows.Forms.Button();
            this.ReplaceSession = new System.Windows.Forms.Button();
            this.CancelSession = new System.Windows.Forms.Button();
            this.InitializationTimer = new System.Windows.Forms.Timer(this.components);
            this.ContextMenu.SuspendLayout();
            this.MessagePanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // NotifyIcon
            // 
            this.NotifyIcon.ContextMenuStrip = this.ContextMenu;
            this.NotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("NotifyIcon.Icon")));
            this.NotifyIcon.Text = "Elvafen WinnerAgent";
            this.NotifyIcon.Visible = true;
            this.NotifyIcon.BalloonTipClicked += new System.EventHandler(this.NotifyIcon_BalloonTipClicked);
            this.NotifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon_MouseDoubleClick);
            // 
            // ContextMenu
            // 
            this.ContextMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SyncStatusContextMenuItem,
            this.toolStripSeparator1,
            this.AdvancedContextMenuItem,
            this.toolStripSeparator2,
            this.AboutContextMenuItem,
            this.ExitContextMenuItem});
            this.ContextMenu.Name = "contextMenuStrip1";
            this.ContextMenu.Size = new System.Drawing.Size(128, 104);
            // 
            // SyncStatusContextMenuItem
            // 
            this.SyncStatusContextMenuItem.Name = "SyncStatusContextMenuItem";
            this.SyncStatusContextMenuItem.Size = new System.Drawing.Size(127, 22);
            this.SyncStatusContextMenuItem.Text = "Status";
            this.SyncStatusContextMenuItem.Click += new System.EventHandler(this.SyncStatusContextMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(124, 6);
            // 
            // AdvancedContextMenuItem
            // 
            this.AdvancedContextMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileRecoveryContextMenuItem,
            this.SessionRecoveryContextMenuItem,
            this.ShowcaseContextMenuItem,
            this.SettingsContextMenuItem});
            this.AdvancedContextMenuItem.Name = "AdvancedContextMenuItem";
            this.AdvancedContextMenuItem.Size = new System.Drawing.Size(127, 22);
            this.AdvancedContextMenuItem.Text = "Advanced";
            // 
            // FileRecoveryContextMenuItem
            // 
            this.FileRecoveryContextMenuItem.Name = "FileRecoveryContextMenuItem";
            this.FileRecoveryContextMenuItem.Size = new System.Drawing.Size(164, 22);
            this.FileRecoveryContextMenuItem.Text = "Backup Recovery";
            this.FileRecoveryContextMenuItem.Click += new System.EventHandler(this.FileRecoveryContextMenuItem_Click);
            // 
            // SessionRecoveryContextMenuItem
            // 
            this.SessionRecoveryContextMenuItem.Name = "SessionRecoveryContextMenuItem";
            this.SessionRecoveryContextMenuItem.Size = new System.Drawing.Size(164, 22);
            this.SessionRecoveryContextMenuItem.Text = "Session Recovery";
            this.SessionRecoveryContextMenuItem.Click += new System.EventHandler(this.sessionRecoveryToolStripMenuItem_Click);
            // 
            // ShowcaseContextMenuItem
            // 
            this.ShowcaseContextMenuItem.Name = "ShowcaseContextMenuItem";
            this.ShowcaseContextMenuItem.Size = new System.Drawing.Size(164, 22);
            this.ShowcaseContextMenuItem.Text = "Showcase";
            this.ShowcaseContextMenuItem.Click += new System.EventHandler(this.ShowcaseContextMenuItem_Click);
            // 
            // SettingsContextMenuItem
            // 
            this.SettingsContextMenuItem.Name = "SettingsContextMenuItem";
            this.SettingsContextMenuItem.Size = new System.Drawing.Size(164, 22);
            this.SettingsContextMenuItem.Text = "Settings";
            this.SettingsContextMenuItem.Click += new System.EventHandler(this.SettingsContextMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(124, 6);
            // 
            // AboutContextMenuItem
            // 
            this.AboutContextMenuItem.Name = "AboutContextMenuItem";
            this.AboutContextMenuItem.Size = new System.Drawing.Size(127, 22);
            this.AboutContextMenuItem.Text = "About";
            this.AboutContextMenuItem.Click += new System.EventHandler(this.AboutContextMenuItem_Click);
            // 
            // ExitContextMenuItem
            // 
            this.ExitContextMenuItem.Name = "ExitContextMenuItem";
            this.ExitContextMenuItem.Size = new System.Drawing.Size(127, 22);
            this.ExitContextMenuItem.Text = "Exit";
            this.ExitContextMenuItem.Click += new System.EventHandler(this.ExitContextMenuItem_Click);
            // 
            // MessageHeadingLabel
            // 
            this.MessageHeadingLabel.AutoSize = true;
            this.MessageHeadingLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.MessageHeadingLabel.Location = new System.Drawing.Point(6, 4);
            this.MessageHeadingLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.MessageHeadingLabel.Name = "MessageHeadingLabel";
            this.MessageHeadingLabel.Size = new System.Drawing.Size(142, 19);
            this.MessageHeadingLabel.TabIndex = 0;
            this.MessageHeadingLabel.Text = "Elvafen Winner Agent";
            // 
            // MessageBodyLabel
            // 
            this.MessageBodyLabel.AutoSize = true;
            this.MessageBodyLabel.Location = new System.Drawing.Point(6, 26);
            this.MessageBodyLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.MessageBodyLabel.MaximumSize = new System.Drawing.Size(400, 200);
            this.MessageBodyLabel.Name = "MessageBodyLabel";
            this.MessageBodyLabel.Size = new System.Drawing.Size(16, 15);
            this.MessageBodyLabel.TabIndex = 1;
            this.MessageBodyLabel.Text = "...";
            // 
            // MessagePanel
            // 
            this.MessagePanel.AutoSize = true;
            this.MessagePanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.MessagePanel.Controls.Add(this.MessageBodyLabel);
            this.MessagePanel.Controls.Add(this.MessageHeadingLabel);
            this.MessagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MessagePanel.Location = new System.Drawing.Point(2, 2);
            this.MessagePanel.Margin = new System.Windows.Forms.Padding(2);
            this.MessagePanel.Name = "MessagePanel";
            this.MessagePanel.Size = new System.Drawing.Size(440, 41);
            this.MessagePanel.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.MessagePanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.MinimumSize = new System.Drawing.Size(0, 80);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(444, 116);
            this.tableLayoutPanel1.TabIndex = 1;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.SettingsButton);
            this.flowLayoutPanel1.Controls.Add(this.ExitButton);
            this.flowLayoutPanel1.Controls.Add(this.ResumeSession);
            this.flowLayoutPanel1.Controls.Add(this.ReplaceSession);
            this.flowLayoutPanel1.Controls.Add(this.CancelSession);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 48);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(438, 65);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // SettingsButton
            // 
            this.SettingsButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.SettingsButton.Location = new System.Drawing.Point(350, 3);
            this.SettingsButton.Margin = new System.Windows.Forms.Padding(2, 2, 10, 2);
            this.SettingsButton.Name = "SettingsButton";
            this.SettingsButton.Size = new System.Drawing.Size(78, 25);
            this.SettingsButton.TabIndex = 3;
            this.SettingsButton.Text = "Settings";
            this.SettingsButton.UseVisualStyleBackColor = true;
            this.SettingsButton.Click += new System.EventHandler(this.SettingsButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.Location = new System.Drawing.Point(270, 3);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(75, 25);
            this.ExitButton.TabIndex = 4;
            this.ExitButton.Text = "Exit";
            this.ExitButton.UseVisualStyleBackColor = true;
            this.ExitButton.Visible = false;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // ResumeSession
            // 
            this.ResumeSession.AutoSize = true;
            this.ResumeSession.Location = new System.Drawing.Point(163, 3);
            this.ResumeSession.Name = "ResumeSession";
            this.ResumeSession.Size = new System.Drawing.Size(101, 25);
            this.ResumeSession.TabIndex = 5;
            this.ResumeSession.Text = "Recover";
            this.ResumeSession.UseVisualStyleBackColor = true;
            this.ResumeSession.Visible = false;
            this.ResumeSession.Click += new System.EventHandler(this.ResumeSession_Click);
            // 
            // ReplaceSession
            // 
            this.ReplaceSession.AutoSize = true;
            this.ReplaceSession.Location = new System.Drawing.Point(57, 3);
            this.ReplaceSession.Name = "ReplaceSession";
            this.ReplaceSession.Size = new System.Drawing.Size(100, 25);
            this.ReplaceSession.TabIndex = 6;
            this.ReplaceSession.Text = "Overwrite";
            this.ReplaceSession.UseVisualStyleBackColor = true;
            this.ReplaceSession.Visible = false;
            this.ReplaceSession.Click += new System.EventHandler(this.ReplaceSession_Click);
            // 
            // CancelSession
            // 
            this.CancelSession.AutoSize = true;
            this.CancelSession.Location = new System.Drawing.Point(360, 34);
            this.CancelSession.Name = "CancelSession";
            this.CancelSession.Size = new System.Drawing.Size(75, 25);
            this.CancelSession.TabIndex = 7;
            this.CancelSession.Text = "Cancel";
            this.CancelSession.UseVisualStyleBackColor = true;
            this.CancelSession.Visible = false;
            this.CancelSession.Click += new System.EventHandler(this.CancelSession_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(444, 116);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(460, 460);
            this.MinimumSize = new System.Drawing.Size(460, 136);
            this.Name = "MainForm";
            this.Text = "Elvafen Winner Agent";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.ContextMenu.ResumeLayout(false);
            this.MessagePanel.ResumeLayout(false);
            this.MessagePanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.NotifyIcon NotifyIcon;
        private System.Windows.Forms.ContextMenuStrip ContextMenu;
        private System.Windows.Forms.ToolStripMenuItem SyncStatusContextMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem AboutContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExitContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem AdvancedContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem FileRecoveryContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SettingsContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem SessionRecoveryContextMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ShowcaseContextMenuItem;
        private System.Windows.Forms.Label MessageHeadingLabel;
        private System.Windows.Forms.Label MessageBodyLabel;
        private System.Windows.Forms.Panel MessagePanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Timer InitializationTimer;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button SettingsButton;
        private System.Windows.Forms.Button ExitButton;
        private System.Windows.Forms.Button ResumeSession;
        private System.Windows.Forms.Button ReplaceSession;
        private System.Windows.Forms.Button CancelSession;
    }
}
