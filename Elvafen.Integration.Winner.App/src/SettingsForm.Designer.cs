namespace Elvafen.Integration.Winner.App
{
    using System.Windows.Forms;

    partial class SettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            UrlTextBox = new TextBox();
            UrlLabel = new Label();
            ConnectButton = new Button();
            TokenLabel = new Label();
            TokenTextBox = new TextBox();
            UrlWarningLabel = new Label();
            TokenWarningLabel = new Label();
            HeroLabel = new Label();
            ConnectingLabel = new Label();
            ConnectWarningLabel = new Label();
            ConnectSuccessLabel = new Label();
            SuspendLayout();
            // 
            // UrlTextBox
            // 
            resources.ApplyResources(UrlTextBox, "UrlTextBox");
            UrlTextBox.Name = "UrlTextBox";
            UrlTextBox.TextChanged += UrlTextBox_TextChanged;
            UrlTextBox.Leave += UrlTextBox_Leave;
            // 
            // UrlLabel
            // 
            resources.ApplyResources(UrlLabel, "UrlLabel");
            UrlLabel.Name = "UrlLabel";
            // 
            // ConnectButton
            // 
            resources.ApplyResources(ConnectButton, "ConnectButton");
            ConnectButton.Name = "ConnectButton";
            ConnectButton.UseVisualStyleBackColor = true;
            ConnectButton.Click += ConnectButton_Click;
            // 
            // TokenLabel
            // 
            resources.ApplyResources(TokenLabel, "TokenLabel");
            TokenLabel.Name = "TokenLabel";
            // 
            // TokenTextBox
            // 
            resources.ApplyResources(TokenTextBox, "TokenTextBox");
            TokenTextBox.Name = "TokenTextBox";
            TokenTextBox.TextChanged += TokenTextBox_TextChanged;
            TokenTextBox.Leave += TokenTextBox_Leave;
            // 
            // UrlWarningLabel
            // 
            UrlWarningLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(UrlWarningLabel, "UrlWarningLabel");
            UrlWarningLabel.Name = "UrlWarningLabel";
            // 
            // TokenWarningLabel
            // 
            TokenWarningLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(TokenWarningLabel, "TokenWarningLabel");
            TokenWarningLabel.Name = "TokenWarningLabel";
            // 
            // HeroLabel
            // 
            resources.ApplyResources(HeroLabel, "HeroLabel");
            HeroLabel.Name = "HeroLabel";
            // 
            // ConnectingLabel
            // 
            resources.ApplyResources(ConnectingLabel, "ConnectingLabel");
            ConnectingLabel.ForeColor = System.Drawing.Color.Black;
            ConnectingLabel.Name = "ConnectingLabel";
            // 
            // ConnectWarningLabel
            // 
            resources.ApplyResources(ConnectWarningLabel, "ConnectWarningLabel");
            ConnectWarningLabel.ForeColor = System.Drawing.Color.Red;
            ConnectWarningLabel.Name = "ConnectWarningLabel";
            // 
            // ConnectSuccessLabel
            // 
            resources.ApplyResources(ConnectSuccessLabel, "ConnectSuccessLabel");
            ConnectSuccessLabel.ForeColor = System.Drawing.Color.LimeGreen;
            ConnectSuccessLabel.Name = "ConnectSuccessLabel";
            // 
            // SettingsForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ConnectSuccessLabel);
            Controls.Add(ConnectWarningLabel);
            Controls.Add(ConnectingLabel);
            Controls.Add(TokenWarningLabel);
            Controls.Add(UrlWarningLabel);
            Controls.Add(HeroLabel);
            Controls.Add(TokenLabel);
            Controls.Add(TokenTextBox);
            Controls.Add(ConnectButton);
            Controls.Add(UrlLabel);
            Controls.Add(UrlTextBox);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SettingsForm";
            FormClosing += SettingsForm_FormClosing;
            Load += SettingsForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        private TextBox UrlTextBox;
        private Label UrlLabel;
        private Button ConnectButton;
        private Label TokenLabel;
        private TextBox TokenTextBox;
        private Label UrlWarningLabel;
        private Label TokenWarningLabel;
        private Label HeroLabel;
        private Label ConnectingLabel;
        private Label ConnectWarningLabel;
        private Label ConnectSuccessLabel;
    }
}
