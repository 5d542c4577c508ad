/*
 * Checks start-up and window behaviour on hosts built over fresh agent folders. It covers folder
 * preparation, cleanup of old files, the settings and cloud account windows, the recovery, syncing
 * and about windows, and closing versus exiting the main window. Forms are shown on the test
 * thread and their controls are found by name through Wait.Control. Private handlers and fields
 * are reached by reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elvafen.Integration.Winner;
using Elvafen.Integration.Winner.App;
using Elvafen.Integration.Winner.App.Forms;
using Elvafen.Integration.Winner.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Elvafen.Winner.Tests
{
    /// <summary>
    /// The program's start-up workers and windows, taken from the host that Startup builds.
    /// </summary>
    [Collection("Agent")]
    public sealed class ProgramTests
    {
        private readonly CrmServer _crm;

        public ProgramTests(CrmServer crm)
        {
            _crm = crm;
        }

        [Fact]
        public void First_start_prepares_the_per_user_folder_and_keeps_existing_settings()
        {
            // The folder is left unprepared so that SetupWorker has to create everything itself.
            var folder = new AgentFolder(prepared: false);
            using var host = AgentFolder.BuildHost();
            var setup = host.Services.GetRequiredService<SetupWorker>();

            Assert.True(setup.TryPrepareFileSystem());
            var folders = folder.Folders;
            Assert.All(new[] { folders.SessionsPath, folders.BackupsPath, folders.PickupPath, folders.ErrorPath }, path => Assert.True(Directory.Exists(path)));
            // On first start the shipped settings file is copied unchanged, and the database file
            // is created.
            Assert.Equal(File.ReadAllText(AgentFolder.Shipped("appsettings.json")), File.ReadAllText(folder.AppSettingsPath));
            Assert.True(File.Exists(Path.Combine(folders.RootPath, "Database.db")));

            // A second preparation must keep a settings file that already exists, even an empty
            // one.
            File.WriteAllText(folder.AppSettingsPath, "{}");
            Assert.True(setup.TryPrepareFileSystem());
            Assert.Equal("{}", File.ReadAllText(folder.AppSettingsPath));
        }

        [Fact]
        public void Cleanup_deletes_backups_and_logs_from_fifteen_days_back()
        {
            var folder = new AgentFolder();
            // Sets both the creation time and the last write time, so either date marks the file
            // as old.
            string Dated(string directory, string name, int daysBack)
            {
                var path = Path.Combine(directory, name);
                File.WriteAllText(path, name);
                File.SetCreationTime(path, DateTime.Now.AddDays(-daysBack));
                File.SetLastWriteTime(path, DateTime.Now.AddDays(-daysBack));
                return path;
            }
            // Files 15 days old are deleted and files from today are kept, for both backups and
            // logs.
            var oldBackup = Dated(folder.Folders.BackupsPath, "T1L1.bck", 15);
            var newBackup = Dated(folder.Folders.BackupsPath, "T1L2.bck", 0);
            var oldLog = Dated(folder.Folders.LogsPath, "agent-old.log", 15);
            var newLog = Dated(folder.Folders.LogsPath, "agent-new.log", 0);
            using var host = AgentFolder.BuildHost();

            // Only the cleanup worker is started, so no other worker touches the folders.
            host.Services.GetServices<IHostedService>().OfType<CleanupWorker>().Single().StartAsync(CancellationToken.None).GetAwaiter().GetResult();

            Assert.Equal(new[] { false, true, false, true }, new[] { oldBackup, newBackup, oldLog, newLog }.Select(File.Exists));
        }

        [Fact]
        public void Settings_refuses_a_URL_outside_the_CRM_hosts_and_a_blank_token()
        {
            new AgentFolder();
            using var host = AgentFolder.BuildHost();
            var changed = false;
            host.Services.GetRequiredService<IConfigurationService>().ConfigurationChanged += (s, e) => changed = true;
            var form = host.Services.GetRequiredService<SettingsForm>();
            form.Show();

            // Both inputs are refused before any connection. Both warnings show, the connecting
            // label stays hidden, and no change is raised.
            Wait.Control<TextBox>(form, "UrlTextBox").Text = "http://x.crmhost.example";
            Wait.Control<TextBox>(form, "TokenTextBox").Text = "  ";
            Wait.Control<Button>(form, "ConnectButton").PerformClick();

            Assert.True(Wait.Control<Label>(form, "UrlWarningLabel").Visible);
            Assert.True(Wait.Control<Label>(form, "TokenWarningLabel").Visible);
            Assert.False(Wait.Control<Label>(form, "ConnectingLabel").Visible);
            Assert.False(changed);
        }

        [Fact]
        public void Showcase_window_checks_the_account_then_saves_it()
        {
            var folder = new AgentFolder(_crm.Url, CrmServer.Token);
            using var host = AgentFolder.BuildHost();
            var form = host.Services.GetRequiredService<ShowcaseConfigurationForm>();
            form.Show();
            var email = Wait.Control<TextBox>(form, "cloudAccountEmailTextBox");
            var connect = Wait.Control<Button>(form, "connectButton");

            email.Text = "not an e-mail";
            Wait.Control<TextBox>(form, "cloudAccountPasswordTextBox").Text = "cloud-secret";
            // An email that is not valid shows its warning, and nothing is sent.
            connect.PerformClick();
            Assert.True(Wait.Control<Label>(form, "cloudAccountEmailValLabel").Visible);

            email.Text = "designer@example.com";
            connect.PerformClick();
            // Once the CRM accepts the account, the window hides and the email is in the settings
            // file.
            Wait.Until(() => !form.Visible);
            Assert.Contains("designer@example.com", File.ReadAllText(folder.AppSettingsPath));
        }

        [Fact]
        public void Recovery_status_and_about_windows_list_what_is_on_disk()
        {
            var folder = new AgentFolder();
            File.WriteAllText(Path.Combine(folder.Folders.BackupsPath, "Smith_T1L5Q9.bck"), "backup");
            using var host = AgentFolder.BuildHost();
            // Adds one record that has not been synced, for the syncing window to list.
            host.Services.GetRequiredService<IDesignFileRecordService>().TryGetOrCreateDesignFileRecord("T1L5Q9-1.zip", 1, 5, 9).Wait();
            var sessionsForm = host.Services.GetRequiredService<SessionRecoveryForm>();
            // Looked up before the first Show, and checked again after the session folders are
            // created.
            var noSessionsLabel = Wait.Control<Label>(sessionsForm, "zeroSessionsAvailableLabel");
            sessionsForm.Show();
            Assert.True(noSessionsLabel.Visible);
            sessionsForm.Hide();
            // A session folder left with no Working folder is listed, but not as resumable.
            Directory.CreateDirectory(Path.Combine(folder.Folders.SessionsPath, "T1L7"));
            var working = Path.Combine(folder.Folders.SessionsPath, "T1L5Q9", "Working");
            Directory.CreateDirectory(working);
            File.WriteAllText(Path.Combine(working, "L5.bck"), "left over");

            DataGridView ShownGrid(Form form, string grid)
            {
                form.Show();
                var view = Wait.Control<DataGridView>(form, grid);
                Wait.Until(() => view.Rows.Count > 0);
                return view;
            }

            var sessions = ShownGrid(sessionsForm, "sessionsToResumeDataGrid");
            Assert.False(noSessionsLabel.Visible);
            // Rows are found by their Tag, which holds the session name.
            DataGridViewRow Row(string name) => sessions.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Tag == name);
            Assert.Equal(new object[] { "T1L5Q9", 5, 9 }, Row("T1L5Q9").Cells.Cast<DataGridViewCell>().Take(3).Select(c => c.Value));
            // Column 4 reads Resume only for a session whose Working folder holds a backup.
            Assert.Equal(("Resume", ""), (Row("T1L5Q9").Cells[4].Value, Row("T1L7").Cells[4].Value));
            // Resume before Winner is initialised fails: the user is told and may try again.
            typeof(SessionRecoveryForm).GetMethod("sessionsToResumeDataGrid_CellContentClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(sessionsForm, new object[] { sessions, new DataGridViewCellEventArgs(4, Row("T1L5Q9").Index) });
            Wait.Until(() => Wait.Control<Label>(sessionsForm, "unableToRetrieveSessionsLabel").Visible && sessions.Enabled, "the resume failure to show");
            var backups = ShownGrid(host.Services.GetRequiredService<BackupRecoveryForm>(), "backupsDataGrid");
            // The backup is listed by file name with a Recover action.
            Assert.Equal(("Smith_T1L5Q9.bck", "Recover"), (backups.Rows[0].Cells[0].Value, backups.Rows[0].Cells[2].Value));
            var records = ShownGrid(host.Services.GetRequiredService<SyncingForm>(), "designFilesDataGrid");
            // The record's file name and its NotSynced status show in the syncing grid.
            Assert.Equal(("T1L5Q9-1.zip", "NotSynced"), (records.Rows[0].Cells[0].Value, records.Rows[0].Cells[3].Value));
            var about = host.Services.GetRequiredService<AboutForm>();
            Assert.Equal("Elvafen Winner Agent", Wait.Control<Label>(about, "productLabel").Text);
        }

        [Fact]
        public void Closing_the_main_window_hides_it_and_Exit_closes_it()
        {
            new AgentFolder();
            using var host = AgentFolder.BuildHost();
            // With no configuration the main window stops at Configuration required rather than
            // Ready.
            var mainForm = host.Services.GetRequiredService<IFormProvider>().Get<MainForm>(prepared: true);
            mainForm.Show();
            Wait.Until(() => Wait.Control<Label>(mainForm, "MessageHeadingLabel").Text == "Configuration required");
            var closing = default((CloseReason, bool)?);
            mainForm.FormClosing += (s, e) => closing = (e.CloseReason, e.Cancel);

            mainForm.Close();

            // A user close is cancelled and only hides the window, so it is not disposed.
            Assert.Equal((CloseReason.UserClosing, true), closing);
            Assert.False(mainForm.IsDisposed);

            Wait.Control<Button>(mainForm, "SettingsButton").PerformClick();
            Assert.True(host.Services.GetRequiredService<SettingsForm>().Visible);

            // The exit menu item is private and is read by reflection. Clicking it closes the
            // window for good, and the window is disposed.
            var exit = (ToolStripMenuItem)typeof(MainForm).GetField("ExitContextMenuItem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(mainForm);
            exit.PerformClick();
            Assert.True(mainForm.IsDisposed);
        }
    }
}
