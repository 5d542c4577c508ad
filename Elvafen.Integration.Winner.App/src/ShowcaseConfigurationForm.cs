/*
 * Collects a cloud account email and password, prefilled from the writable showcase options, and
 * passes them to the client when Connect is clicked. Validation happens only on that click. A
 * successful submission closes the form, which the closing handler turns into a hide.
 */
namespace Elvafen.Integration.Winner.App
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Elvafen.Integration.Winner.Configuration;
    using Microsoft.Extensions.Logging;

    public partial class ShowcaseConfigurationForm : Form
    {
        private readonly ILogger _logger;
        private readonly IElvafenClient _elvafenClient;

        public ShowcaseConfigurationForm(
            ILogger<ShowcaseConfigurationForm> logger,
            IElvafenClient elvafenClient,
            IWritableOptions<ShowcaseOptions> writableShowcaseOptions)
        {
            _logger = logger;
            _elvafenClient = elvafenClient;

            InitializeComponent();

            // The null-conditional chain leaves a box empty when the options or their value are
            // missing.
            cloudAccountEmailTextBox.Text = writableShowcaseOptions?.Value?.CloudAccountEmail;
            cloudAccountPasswordTextBox.Text = writableShowcaseOptions?.Value?.CloudAccountPassword;
        }

        private async void ConnectButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.cloudAccountEmailValLabel.Visible = false;
                this.cloudAccountPasswordValLabel.Visible = false;
                this.authValLabel.Visible = false;
                this.errorLabel.Visible = false;
                // The progress label is shown before validation and hidden again if a field fails.
                this.authenticatingLabel.Visible = true;

                string password = this.cloudAccountPasswordTextBox.Text;
                string email = this.cloudAccountEmailTextBox.Text;

                Regex emailRegex = new Regex("^[^@\\s]+@[^\\s]+\\.[^\\s]+$");
                bool emailIsValid = emailRegex.IsMatch(email);

                // Unlike the URL form, neither value is trimmed, so a password of a single space
                // counts as present.
                bool passwordIsValid = password.Length > 0;

                this.cloudAccountEmailValLabel.Visible = !emailIsValid;
                this.cloudAccountPasswordValLabel.Visible = !passwordIsValid;

                if (!emailIsValid || !passwordIsValid)
                {
                    this.authenticatingLabel.Visible = false;
                    return;
                }

                // The call is not awaited; any exception it throws here ends in the catch below,
                // which shows the error label.
                _elvafenClient.UpdateShowcaseConfiguration(email, password);

                Close();
            }
            catch (Exception exc)
            {
                _logger.LogError(exc.ToString());
                this.errorLabel.Visible = true;
                this.authenticatingLabel.Visible = false;
            }
        }

        private void ShowcaseConfigurationForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing only hides the form, so the tray menu can show the same instance again.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
