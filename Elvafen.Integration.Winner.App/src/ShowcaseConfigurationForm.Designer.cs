namespace Elvafen.Integration.Winner.App
{
    partial class ShowcaseConfigurationForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowcaseConfigurationForm));
            this.cloudAccountEmailTextBox = new System.Windows.Forms.TextBox();
            this.CloudAccountEmailLabel = new System.Windows.Forms.Label();
            this.connectButton = new System.Windows.Forms.Button();
            this.cloudAccountPasswordLabel = new System.Windows.Forms.Label();
            this.cloudAccountPasswordTextBox = new System.Windows.Forms.TextBox();
            this.cloudAccountEmailValLabel = new System.Windows.Forms.Label();
            this.cloudAccountPasswordValLabel = new System.Windows.Forms.Label();
            this.authValLabel = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.authenticatingLabel = new System.Windows.Forms.Label();
            this.errorLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cloudAccountEmailTextBox
            // 
            resources.ApplyResources(this.cloudAccountEmailTextBox, "cloudAccountEmailTextBox");
            this.cloudAccountEmailTextBox.Name = "cloudAccountEmailTextBox";
            // 
            // CloudAccountEmailLabel
            // 
            resources.ApplyResources(this.CloudAccountEmailLabel, "CloudAccountEmailLabel");
            this.CloudAccountEmailLabel.Name = "CloudAccountEmailLabel";
            // 
            // connectButton
            // 
            resources.ApplyResources(this.connectButton, "connectButton");
            this.connectButton.Name = "connectButton";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.ConnectButton_Click);
            // 
            // cloudAccountPasswordLabel
            // 
            resources.ApplyResources(this.cloudAccountPasswordLabel, "cloudAccountPasswordLabel");
            this.cloudAccountPasswordLabel.Name = "cloudAccountPasswordLabel";
            // 
            // cloudAccountPasswordTextBox
            // 
            resources.ApplyResources(this.cloudAccountPasswordTextBox, "cloudAccountPasswordTextBox");
            this.cloudAccountPasswordTextBox.Name = "cloudAccountPasswordTextBox";
            // 
            // cloudAccountEmailValLabel
            // 
            resources.ApplyResources(this.cloudAccountEmailValLabel, "cloudAccountEmailValLabel");
            this.cloudAccountEmailValLabel.ForeColor = System.Drawing.Color.Red;
            this.cloudAccountEmailValLabel.Name = "cloudAccountEmailValLabel";
            // 
            // cloudAccountPasswordValLabel
            // 
            resources.ApplyResources(this.cloudAccountPasswordValLabel, "cloudAccountPasswordValLabel");
            this.cloudAccountPasswordValLabel.ForeColor = System.Drawing.Color.Red;
            this.cloudAccountPasswordValLabel.Name = "cloudAccountPasswordValLabel";
            // 
            // authValLabel
            // 
            resources.ApplyResources(this.authValLabel, "authValLabel");
            this.authValLabel.ForeColor = System.Drawing.Color.Red;
            this.authValLabel.Name = "authValLabel";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // authenticatingLabel
            // 
            resources.ApplyResources(this.authenticatingLabel, "authenticatingLabel");
            this.authenticatingLabel.ForeColor = System.Drawing.Color.Black;
            this.authenticatingLabel.Name = "authenticatingLabel";
            // 
            // errorLabel
            // 
            resources.ApplyResources(this.errorLabel, "errorLabel");
            this.errorLabel.ForeColor = System.Drawing.Color.Red;
            this.errorLabel.Name = "errorLabel";
            // 
            // ShowcaseConfigurationForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.authenticatingLabel);
            this.Controls.Add(this.authValLabel);
            this.Controls.Add(this.cloudAccountPasswordValLabel);
            this.Controls.Add(this.cloudAccountEmailValLabel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cloudAccountPasswordLabel);
            this.Controls.Add(this.cloudAccountPasswordTextBox);
            this.Controls.Add(this.connectButton);
            this.Controls.Add(this.CloudAccountEmailLabel);
            this.Controls.Add(this.cloudAccountEmailTextBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowcaseConfigurationForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ShowcaseConfigurationForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox cloudAccountEmailTextBox;
        private System.Windows.Forms.Label CloudAccountEmailLabel;
        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.Label cloudAccountPasswordLabel;
        private System.Windows.Forms.TextBox cloudAccountPasswordTextBox;
        private System.Windows.Forms.Label cloudAccountEmailValLabel;
        private System.Windows.Forms.Label cloudAccountPasswordValLabel;
        private System.Windows.Forms.Label authValLabel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label authenticatingLabel;
        private System.Windows.Forms.Label errorLabel;
    }
}
