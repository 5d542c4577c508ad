/*
 * Lets the user enter a service URL and token, checks each field when focus leaves it and again on
 * Connect, then has the configuration service test and save the pair. On load the boxes are filled
 * from any stored configuration. Any edit hides the last connection result, so an outcome for
 * older values is never left on screen. A close started by the user is cancelled and the form is
 * only hidden.
 */
namespace Elvafen.Integration.Winner.App
{
    using System;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Microsoft.Extensions.Logging;

    public partial class SettingsForm : Form
    {
        private readonly ILogger<SettingsForm> _logger;
        private readonly IConfigurationService _configService;

        public SettingsForm(ILogger<SettingsForm> logger, IConfigurationService configService)
        {
            _logger = logger;
            _configService = configService;

            InitializeComponent();
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            // Before the first configuration there is nothing to read, and reading would throw.
            if (!_configService.HasConfiguration())
                return;

            (string url, string token) = _configService.ReadConfiguration();
            UrlTextBox.Text = url;
            TokenTextBox.Text = token;
        }

        private void UrlTextBox_TextChanged(object sender, EventArgs e) => HandleTextBoxChanged();

        private void TokenTextBox_TextChanged(object sender, EventArgs e) => HandleTextBoxChanged();

        private void UrlTextBox_Leave(object sender, EventArgs e) => ValidateUrlPart();

        private void TokenTextBox_Leave(object sender, EventArgs e) => ValidateTokenPart();

        private bool ValidateUrlPart()
        {
            // Trimming first means stray spaces around a pasted URL do not fail the match.
            var url = UrlTextBox.Text.Trim();
            var urlRegex = new Regex("^https:\\/\\/.*\\.crmhost\\.example$");
            bool isValid = urlRegex.IsMatch(url);
            UrlWarningLabel.Visible = !isValid;

            return isValid;
        }

        private bool ValidateTokenPart()
        {
            // A token made only of spaces trims to length 0 and is rejected.
            bool isValid = TokenTextBox.Text.Trim().Length > 0;
            TokenWarningLabel.Visible = !isValid;

            return isValid;
        }

        private void HandleTextBoxChanged()
        {
            ConnectWarningLabel.Visible = false;
            ConnectingLabel.Visible = false;
            ConnectSuccessLabel.Visible = false;
        }

        private async void ConnectButton_Click(object sender, EventArgs e)
        {
            // Both checks run before the test so that each field's warning label is updated, not
            // just the first failing one.
            bool isUrlValid = ValidateUrlPart();
            bool isTokenValid = ValidateTokenPart();

            if (!isUrlValid | !isTokenValid)
                return;

            try
            {
                ConnectWarningLabel.Visible = false;
                ConnectingLabel.Visible = true;
                // The trimmed values are what get tested and stored, matching what the validators
                // checked.
                await _configService.TestAndWriteConfigurationAsync(UrlTextBox.Text.Trim(), TokenTextBox.Text.Trim());
                ConnectingLabel.Visible = false;
                ConnectSuccessLabel.Visible = true;
            }
            catch (Exception exc)
            {
                _logger.LogError(exc, exc.ToString());
                ConnectWarningLabel.Visible = true;
                ConnectingLabel.Visible = false;
                ConnectSuccessLabel.Visible = false;
            }
        }

        private void SettingsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Other close reasons, such as application shutdown, are left to proceed.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
