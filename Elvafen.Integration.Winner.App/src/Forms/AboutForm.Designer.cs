using System.Drawing;
using System.Windows.Forms;

namespace Elvafen.Integration.Winner.App.Forms;

partial class AboutForm
{
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Label productLabel;
    private System.Windows.Forms.Label versionLabel;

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
        productLabel = new Label();
        versionLabel = new Label();
        SuspendLayout();
        // 
        // productLabel
        // 
        productLabel.Font = new Font("Segoe UI", 11.25F, FontStyle.Bold, GraphicsUnit.Point);
        productLabel.Location = new Point(12, 12);
        productLabel.Name = "productLabel";
        productLabel.Size = new Size(300, 24);
        productLabel.TabIndex = 0;
        // 
        // versionLabel
        // 
        versionLabel.Location = new Point(12, 44);
        versionLabel.Name = "versionLabel";
        versionLabel.Size = new Size(300, 20);
        versionLabel.TabIndex = 1;
        // 
        // AboutForm
        // 
        AutoScaleDimensions = new SizeF(7F, 15F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(324, 76);
        Controls.Add(versionLabel);
        Controls.Add(productLabel);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "AboutForm";
        Text = "About";
        FormClosing += AboutForm_FormClosing;
        ResumeLayout(false);
    }
}
