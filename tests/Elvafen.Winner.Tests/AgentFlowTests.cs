/*
 * Drives whole flows through the started program. Each test starts a host over a fresh agent
 * folder that points at the test CRM server. It records the drawing service's events as short
 * strings and sends commands through the program's command writer. Assertions wait on those
 * strings, on the main window's heading and buttons, and on the session, backup and pickup
 * folders.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elvafen.Integration.Winner;
using Elvafen.Integration.Winner.App;
using Elvafen.Integration.Winner.App.Forms;
using Elvafen.Integration.Winner.DataAccess;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Xunit;

namespace Elvafen.Winner.Tests
{
    /// <summary>
    /// The started program (host, workers and main window) with the Winner and CRM stand-ins:
    /// commands go in through the program's command writer, as the command line and pipe do.
    /// </summary>
    [Collection("Agent")]
    public sealed class AgentFlowTests : IDisposable
    {
        private readonly AgentFolder _folder;
        private readonly IHost _host;
        private MainForm _mainForm;
        private readonly IWinnerService2 _winner;
        private readonly ConcurrentQueue<string> _events = new();

        public AgentFlowTests(CrmServer crm)
        {
            // Both switches are set before the host is built. The crash switch is cleared so that
            // no earlier crash test changes this one.
            Environment.SetEnvironmentVariable("WINNER_STUB_DELAY_MS", "1500");
            Environment.SetEnvironmentVariable("WINNER_STUB_CRASH", null);
            _folder = new AgentFolder(crm.Url, CrmServer.Token);
            _host = AgentFolder.BuildHost();
            Wait.For(_host.StartAsync());
            _winner = _host.Services.GetRequiredService<IWinnerService2>();
            // Handlers are attached before any command is sent, so no event can be missed. The
            // queue is concurrent because events can be raised on other threads while the test
            // thread reads it.
            _winner.DrawingOpened += (s, e) => _events.Enqueue(e.AlreadyOpen ? "AlreadyOpen" : "Opened");
            _winner.DrawingClosed += (s, e) => _events.Enqueue("Closed");
            _winner.SessionCheckpointCreated += (s, e) => _events.Enqueue("Checkpoint");
            // Builds the error names the tests wait for. A DRAWING_OPEN_FAILED caused by the CRM
            // becomes "DRAWING_OPEN_FAILED from the CRM", and a resumable SessionConflictException
            // gives "SESSION_CONFLICT Resumable".
            _winner.Error += (s, e) => _events.Enqueue(e.Message + (e.Exception is SessionConflictException { Resumable: true } ? " Resumable" : "")
                + (e.Exception is ElvafenWinnerAgentException ? " from the CRM" : ""));

        }

        /// <summary>
        /// As FormWorker does: the prepared main window, shown, initialises Winner. Made on the
        /// test's own thread, which then handles its messages.
        /// </summary>
        private void ShowMainWindow()
        {
            // Preparing the window creates its handle before Show, so events from worker threads
            // can Invoke onto it at once.
            _mainForm = _host.Services.GetRequiredService<IFormProvider>().Get<MainForm>(prepared: true);
            _mainForm.Show();
            Wait.Until(() => Heading == "Ready");
        }

        private string Heading => Wait.Control<Label>(_mainForm, "MessageHeadingLabel").Text;

        private string SessionFolder(string name) => Path.Combine(_folder.Folders.SessionsPath, name);

        private void Command(params string[] args)
        {
            // Waits only until the command is written, not until it has been handled. Callers then
            // wait on events or folders.
            Wait.For(_host.Services.GetRequiredService<ICommandWriter>().WriteCommandAsync(args, CancellationToken.None).AsTask());
        }

        /// <summary>
        /// Contains also matches events raised earlier in the test. A timeout message lists every
        /// event seen so far.
        /// </summary>
        private void WaitForEvent(string name) => Wait.Until(() => _events.Contains(name), $"{name} after {string.Join(", ", _events)}");

        [Fact]
        public void Commands_open_a_quote_view_it_read_only_and_skip_malformed_ones()
        {
            ShowMainWindow();
            Command("open", "not-a-design");
            // Gives the malformed command time to be read, so it is skipped before the real
            // commands follow.
            Thread.Sleep(300);
            // A lead the CRM does not know: the failures carry their cause.
            Command("create", "T1L77");
            WaitForEvent("DRAWING_CREATE_FAILED from the CRM");
            Command("open", "T1L77Q9");
            WaitForEvent("DRAWING_OPEN_FAILED from the CRM");
            // A read-only view opens the quote's drawing without a Checkpoint folder. After it
            // closes, no backup and no pickup file is left.
            Command("view", "T1L5Q9", "SIG");

            WaitForEvent("Opened");
            var drawing = Path.Combine(SessionFolder("T1L5Q9"), "Working", "L5.drw");
            Assert.StartsWith("Winner drawing of the Smith kitchen", File.ReadAllText(drawing));
            Assert.False(Directory.Exists(Path.Combine(SessionFolder("T1L5Q9"), "Checkpoint")));

            WaitForEvent("Closed");
            Wait.Until(() => !Directory.Exists(SessionFolder("T1L5Q9")));
            Assert.Empty(Directory.GetFiles(_folder.Folders.BackupsPath));
            Assert.Empty(Directory.GetFiles(_folder.Folders.PickupPath));
        }

        [Fact]
        public void A_closed_drawing_is_backed_up_and_uploaded_and_an_open_one_is_activated()
        {
            ShowMainWindow();
            var sent = 0;
            _host.Services.GetRequiredService<SyncingForm>().SendSuccessful += (s, e) => sent++;

            Command("create", "T1L6");
            WaitForEvent("Opened");
            Assert.True(File.Exists(Path.Combine(SessionFolder("T1L6"), "Working", "L6.drw")));
            Command("open", "T1L6");
            // A second command for a drawing that is already open raises AlreadyOpen, not a second
            // open.
            WaitForEvent("AlreadyOpen");

            WaitForEvent("Checkpoint");
            WaitForEvent("Closed");
            // Exactly one upload must have succeeded before the backup, the session folder and the
            // record are checked.
            Wait.Until(() => sent == 1);
            Assert.True(File.Exists(Path.Combine(_folder.Folders.BackupsPath, "T1L6.bck")));
            Assert.False(Directory.Exists(SessionFolder("T1L6")));
            Assert.Empty(Directory.GetFiles(_folder.Folders.PickupPath));
            var record = Assert.Single(_host.Services.GetRequiredService<IDesignFileRecordService>().GetDesignFileRecordsFromLocalDb().Result);
            Assert.Equal((DesignFileRecordStatus.Synced, 6), (record.Status, record.LeadId));
            Assert.NotNull(record.QuoteId);
        }

        [Fact]
        public void A_customer_reference_with_a_slash_still_names_a_backup_in_the_backups_folder()
        {
            ShowMainWindow();

            // The %2F decodes to a slash. The slash becomes a hyphen in the backup name,
            // Smith-Jones_T1L6.bck, so the file stays directly in the backups folder.
            Command("create", "T1L6RSmith%2FJones");
            WaitForEvent("Closed");

            Assert.True(File.Exists(Path.Combine(_folder.Folders.BackupsPath, "Smith-Jones_T1L6.bck")));
            Wait.Until(() => !Directory.Exists(SessionFolder("T1L6")), "the session to end");
        }

        [Fact]
        public void A_left_over_session_conflicts_and_is_recovered_from_its_newest_backup()
        {
            ShowMainWindow();
            var working = Path.Combine(SessionFolder("T1L5Q9"), "Working");
            Directory.CreateDirectory(working);
            // Leaves a working folder with a backup file before the open, so the session for
            // T1L5Q9 already exists and conflicts.
            File.WriteAllText(Path.Combine(working, "L5.bck"), "work left over");

            Command("open", "T1L5Q9");
            WaitForEvent("SESSION_CONFLICT Resumable");
            var recover = Wait.Control<Button>(_mainForm, "ResumeSession");
            Wait.Until(() => recover.Visible && recover.Enabled);

            Assert.True(Wait.Control<Button>(_mainForm, "ReplaceSession").Visible);

            recover.PerformClick();
            WaitForEvent("Opened");
            // Resuming restores the left-over backup content as the working drawing.
            Assert.StartsWith("work left over", File.ReadAllText(Path.Combine(working, "L5.drw")));
            Wait.Until(() => Heading == "Ready" && !recover.Visible, "the conflict choices to clear");
        }

        [Fact]
        public void Winner_stopping_shows_the_crashed_status()
        {
            ShowMainWindow();
            // Set after the window is ready, so only the following create sees the crash switch.
            Environment.SetEnvironmentVariable("WINNER_STUB_CRASH", "1");

            Command("create", "T1L6");
            WaitForEvent("WINNER_PROCESS_STOPPED");

            Wait.Until(() => Heading == "Winner crashed");
            Assert.True(Wait.Control<Button>(_mainForm, "ExitButton").Visible);
            // A crash leaves the session folder in place for recovery.
            Assert.True(Directory.Exists(SessionFolder("T1L6")));
        }

        public void Dispose()
        {
            // Cleared before the host stops, so the next test starts without the crash switch.
            Environment.SetEnvironmentVariable("WINNER_STUB_CRASH", null);
            Wait.For(_host.StopAsync());
            _host.Dispose();
        }
    }
}
