using System.Windows.Forms;

namespace Elvafen.Integration.Winner.App.Forms;

public partial class AboutForm : Form
{
    public AboutForm()
    {
        InitializeComponent();
        productLabel.Text = Application.ProductName;
        versionLabel.Text = $"Version {Application.ProductVersion}";
    }

    private void AboutForm_FormClosing(object sender, FormClosingEventArgs e)
    {
        // A user close only hides the form, so the same instance is shown again.
        if (e.CloseReason == CloseReason.UserClosing)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
