using System.Reflection;
using System.Windows.Forms;

namespace Elvafen.Integration.Winner.App.Forms;

public partial class AboutForm : Form
{
    public AboutForm()
    {
        InitializeComponent();
        // Read from this assembly, which is the program's whatever process hosts it.
        var assembly = typeof(AboutForm).Assembly;
        productLabel.Text = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;
        versionLabel.Text = $"Version {assembly.GetName().Version}";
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
