/*
 * Drives the console's schedule wizard and restore wizard through their own dialogs, then checks
 * what they return and what the restores leave in the databases. WizardRepository, the class
 * fixture, puts a repository database and a registered agent in place before each test. When the
 * class is done it removes the jobs, and only the repository and registration it made itself. Each
 * test queues answers with the UI fixture before opening the modal wizard on the UI thread,
 * because ShowDialog blocks until an answer clicks a closing button. Each answer is a predicate
 * over a shown form that fills controls and posts a click. The restore tests open the wizard from
 * one cached server explorer and read results from the task window and the restored databases.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Forms;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The repository and the registered server that the wizards work with, made as the console makes them where
    /// they are not there yet, and taken away again afterwards (other classes of the collection start without them).
    /// </summary>
    public sealed class WizardRepository : IDisposable
    {
        /// <summary>
        /// Each flag is set only when Ensure itself created the repository database or registered
        /// the server, so Dispose undoes just those.
        /// </summary>
        bool m_installed, m_registered;
        /// <summary>
        /// Kept from Ensure so Dispose can build the address of the server to unregister.
        /// </summary>
        UiFixture m_fixture;

        public void Ensure(UiFixture fixture)
        {
            m_fixture = fixture;
            var crd = fixture.Connection("master");
            // The repository is set up again when the connection file is missing or the current
            // repository does not report its server as available.
            if (!File.Exists(Utils.CrdConnectionFile) || XController.Repository?.IsServerAvailable != true)
            {
                using (var master = new DatabaseConnection(fixture.Connection("master")))
                    m_installed = master.Connect() && !master.DatabaseExists(Utils.CRD_NAME) && CrdInstaller.CreateDatabase(crd);
                // The configuration is saved and the controller reloaded even when creation was
                // skipped, so the console points at the repository before the agents are queried
                // below.
                CrdInstaller.SaveConfig(crd);
                XController.Instance.UpdateCrdConnection();
            }
            // Registration happens only when no agent is registered at all; an agent already
            // registered is reused and is not unregistered in Dispose.
            if (!XController.Instance.GetAllRegisteredAgents().Any())
            {
                m_registered = XController.Instance.RegisterOrUpdateInstance(fixture.Connection("master"));
                // The console listens for the agent's reports on the jobs it runs now.
                fixture.Ui(() => UIServiceHandler.Instance.Start());
                XController.Instance.SaveConsoleAddress();
            }
        }

        public void Dispose()
        {
            // Every job the controller lists is removed, not only those the tests scheduled, so
            // the next class starts with no jobs.
            foreach (var job in XController.Instance.GetJobs())
                XController.Instance.RemoveJob(job);
            if (m_registered)
                XController.Instance.UnregisterAgent(new SqlInstanceAddress(m_fixture.Server));
            if (m_installed)
            {
                // Dropping the database is asserted, so a failed cleanup fails the class instead
                // of passing unnoticed.
                Assert.True(CrdInstaller.DeleteDatabase());
                File.Delete(Utils.CrdConnectionFile);
                // The SqlClient pools are cleared so that no pooled connection to the dropped
                // database is handed out later.
                System.Data.SqlClient.SqlConnection.ClearAllPools();
            }
        }
    }

    /// <summary>The schedule wizard and the restore wizard, run as a user runs them.</summary>
    [Collection("UI")]
    [TestCaseOrderer("UI.Tests.ByNameOrderer", "UI.Tests")]
    public class ScheduleRestoreWizardTests : IClassFixture<WizardRepository>
    {
        readonly UiFixture m_fixture;

        /// <summary>
        /// xUnit builds this class once per test but the class fixture once per class, so Ensure
        /// runs before every test and checks the repository and registration each time.
        /// </summary>
        public ScheduleRestoreWizardTests(UiFixture fixture, WizardRepository repository)
        {
            m_fixture = fixture;
            repository.Ensure(fixture);
        }

        static T Field<T>(object owner, string name) => UiFixture.Field<T>(owner, name);

        /// <summary>Fills the dialog of the type (once it is shown) and clicks the button named.</summary>
        void AnswerDialog<TForm>(Action<TForm> fill, string button = "btnOk") where TForm : Form
        {
            // Remembers the form a previous call declined, so the fill runs on a later offer of
            // the same form, once its Shown handler has filled the controls.
            Form seen = null;
            m_fixture.Answer(form =>
            {
                // Forms of another type, and restore wizards whose server list is still empty, are
                // declined without being remembered.
                if (!(form is TForm dialog) || NotFilled(form))
                    return false;
                // Its Shown handler fills the controls first.
                if (seen != form)
                {
                    seen = form;
                    return false;
                }
                fill(dialog);
                // The click is posted with BeginInvoke, so it runs after this predicate has
                // returned true and not inside the call that offered the form.
                dialog.BeginInvoke(new Action(() => Field<Button>(dialog, button).PerformClick()));
                return true;
            });
        }

        /// <summary>
        /// The answer is queued first because ShowDialog in OpenScheduleWizard blocks until that
        /// answer clicks OK.
        /// </summary>
        ScheduleInfo ChooseSchedule(Action<ScheduleWizardForm> fill)
        {
            AnswerDialog(fill);
            return OpenScheduleWizard();
        }

        ScheduleInfo OpenScheduleWizard()
        {
            return m_fixture.Ui(() =>
            {
                // As the log shipping wizard opens it for its source server.
                var form = new ScheduleWizardForm(null) { InstanceName = new SqlInstanceAddress(m_fixture.Server).FullAddress };
                // Gives null for any result but OK, and otherwise the Schedule the form holds
                // after it has closed.
                return Task.FromResult(form.ShowDialog() == DialogResult.OK ? form.Schedule : null);
            });
        }

        /// <summary>
        /// Used both for check boxes and for radio choices; checking a radio edit is how these
        /// tests pick one choice of its group.
        /// </summary>
        static void Check(Control owner, string name) => Field<CheckEdit>(owner, name).Checked = true;

        static void Set(Form form, string name, decimal value) => Field<SpinEdit>(form, name).Value = value;

        static void Set(Form form, string name, DateTime value) => Field<DateEdit>(form, name).DateTime = value;

        [Fact]
        public void Step5_ScheduleWizardReturnsTheScheduleChosenAndCountsOtherJobsAtTheSameTimes()
        {
            // Every other day, once at 22:30: AddHours(22.5) on today gives 22:30, and only the
            // time part is expected back as OnceAt.
            var daily = (DailySchedule)ChooseSchedule(form =>
            {
                Check(form, "rbFrequencyDaily");
                Set(form, "everyCountDaysIntegerUpDown", 2);
                Check(form, "rbDailyOnceAt");
                Set(form, "dailyOnceAtCalendarCombo", DateTime.Today.AddHours(22.5));
            });
            Assert.Equal(2, daily.EveryCountDays);
            Assert.Equal(DailyOccuranceType.OnceAt, daily.DailyOccurance.Type);
            Assert.Equal(new TimeSpan(22, 30, 0), daily.DailyOccurance.OnceAt.ToTimeSpan());
            // No end date is set here, so the duration stays open.
            Assert.Null(daily.Duration.EndDate);

            // Mondays and Fridays, every 2 hours 30 minutes between 08:00 and 18:00, ending 60
            // days from today; the two day boxes come back as one combined flag value.
            var weekly = (WeeklySchedule)ChooseSchedule(form =>
            {
                Check(form, "rbFrequencyWeekly");
                Check(form, "chkMonday");
                Check(form, "chkFriday");
                Check(form, "rbDailyEveryTime");
                Set(form, "intDailyEveryHours", 2);
                Set(form, "intDailyEveryMinutes", 30);
                Set(form, "dailyStartingAtTimeCalendarCombo", DateTime.Today.AddHours(8));
                Set(form, "dailyEndingAtTimeCalendarCombo", DateTime.Today.AddHours(18));
                Check(form, "chkUseEndDate");
                Set(form, "durationEndDateCalendarCombo", DateTime.Today.AddDays(60));
            });
            Assert.Equal(WeekDay.Monday | WeekDay.Friday, weekly.EveryWeekOnDays);
            Assert.Equal(new TimeSpan(2, 30, 0), weekly.DailyOccurance.EveryCountTime.ToTimeSpan());
            Assert.Equal(new TimeSpan(8, 0, 0), weekly.DailyOccurance.StartAtTime.ToTimeSpan());
            Assert.Equal(new TimeSpan(18, 0, 0), weekly.DailyOccurance.EndAtTime.ToTimeSpan());
            Assert.Equal(DateTime.Today.AddDays(60), weekly.Duration.EndDate);

            // The 15th day of every second month, picked with the first monthly choice.
            var onDay = (MonthlySchedule)ChooseSchedule(form =>
            {
                Check(form, "rbFrequencyMonthly");
                Set(form, "onMonthDayIntegerUpDown", 15);
                Set(form, "everyCountMonthsIntegerUpDown", 2);
            });
            Assert.Equal(MonthlySheduleType.Day, onDay.Type);
            Assert.Equal(15, onDay.OnMonthDay);
            Assert.Equal(2, onDay.EveryCountMonths);

            // In both the segment list and the weekday list, index 4 is expected back as
            // MonthlySegment.Last and WeekDay.Friday.
            var onSegment = (MonthlySchedule)ChooseSchedule(form =>
            {
                Check(form, "rbFrequencyMonthly");
                Check(form, "rbOnMonthSegmentWeekDay");
                Field<ComboBoxEdit>(form, "onMonthSegmentComboBox").SelectedIndex = 4;
                Field<ComboBoxEdit>(form, "onMonthWeekDayComboBox").SelectedIndex = 4;
            });
            Assert.Equal(MonthlySegment.Last, onSegment.OnMonthSegment);
            Assert.Equal(WeekDay.Friday, onSegment.OnMonthWeekDay);

            // Another job of the same server runs at the time chosen: the wizard counts it and asks.
            var tomorrow = DateTime.Today.AddDays(1).AddHours(3);
            var address = new SqlInstanceAddress(m_fixture.Server);
            // A one-time job of the same server at that time, which the wizard finds when it
            // checks for overlaps.
            XController.Instance.ScheduleJob(new JobInfo { InstanceAddress = address, Schedule = new OneTimeSchedule(tomorrow), Command = new ExecuteTSQLCommand { InstanceAddress = address, TSQLScript = "SELECT 1" } });
            AnswerDialog<ScheduleWizardForm>(form => Set(form, "occursOnCalendarCombo", tomorrow));
            // The overlap question is answered Yes so the wizard still returns the schedule;
            // question gives the message text afterwards.
            var question = m_fixture.AnswerMessage(DialogResult.Yes);
            var once = (OneTimeSchedule)OpenScheduleWizard();
            Assert.Equal(tomorrow, once.OccursOn);
            // A count of 1 holds only while no other job of this server runs at that time.
            Assert.StartsWith("Scheduled job is in range with another scheduled job.\nFound - 1 matching time(s)", question());
        }
    
        /// <summary>
        /// Static because xUnit builds a new instance for each test; this keeps one loaded explorer
        /// for every restore test in the class.
        /// </summary>
        static ServerExplorer s_explorer;

        /// <summary>The server explorer the wizards are opened from, with the registered server loaded.</summary>
        ServerExplorer Explorer => s_explorer ?? (s_explorer = m_fixture.Ui(async () =>
        {
            var explorer = new ServerExplorer();
            // Loaded again, as its Refresh does, until the agent has answered for the server.
            for (int i = 0; i < 30 && explorer.LoadedServers.Count == 0; i++)
            {
                if (i > 0)
                    await Task.Delay(2000);
                await explorer.RefreshServers();
            }
            return explorer;
        }));

        /// <summary>A database with rows, backed up full twice (2 rows, then 3) into a folder of its own.</summary>
        string BackupFolderWithTwoFullBackups()
        {
            string folder = Path.Combine(m_fixture.Folder, "RestoreBackups");
            Directory.CreateDirectory(folder);
            using (var master = new DatabaseConnection(m_fixture.Connection("master")))
            {
                Assert.True(master.Connect());
                master.ExecuteNonQuery("CREATE DATABASE [RestoreSource]");
            }
            using (var source = new DatabaseConnection(m_fixture.Connection("RestoreSource")))
            {
                Assert.True(source.Connect());
                source.ExecuteNonQuery("CREATE TABLE Orders (Id int); INSERT INTO Orders VALUES (1); INSERT INTO Orders VALUES (2)");
                // The first backup holds rows 1 and 2, and the second, taken after row 3 is
                // inserted, holds three rows, so the restored row count tells which file was used.
                source.ExecuteNonQuery($"BACKUP DATABASE [RestoreSource] TO DISK = '{folder}/RestoreSource_1.bak'");
                source.ExecuteNonQuery("INSERT INTO Orders VALUES (3)");
                source.ExecuteNonQuery($"BACKUP DATABASE [RestoreSource] TO DISK = '{folder}/RestoreSource_2.bak'");
            }
            return folder;
        }

        /// <summary>
        /// Counts the Orders rows of a database: 3 after restoring the later backup, 2 after
        /// restoring the first.
        /// </summary>
        int Rows(string database) => Convert.ToInt32(m_fixture.Scalar(database, "SELECT COUNT(*) FROM Orders"));

        /// <summary>Opens the restore wizard as Home › Restore does and gives its result.</summary>
        DialogResult OpenRestoreWizard()
        {
            var explorer = Explorer;
            // The explorer is read before the UI call, since a first read runs its own UI call to
            // load the servers.
            return m_fixture.Ui(() => Task.FromResult(new RestoreWizardForm { ServerExplorer = explorer }.ShowDialog()), 240);
        }

        /// <summary>A restore wizard whose Shown handler has not listed the servers yet (it lets the answers run before).</summary>
        static bool NotFilled(Form form) => form is RestoreWizardForm restore && Field<ComboBoxEdit>(restore, "cmbSqlServer").Properties.Items.Count == 0;

        /// <summary>The server, the new database name, overwrite and kill connections, as the user sets them.</summary>
        static void ChooseServerAndNewDatabase(RestoreWizardForm form, string database)
        {
            // Index 0 picks the first server the wizard lists.
            Field<ComboBoxEdit>(form, "cmbSqlServer").SelectedIndex = 0;
            // The name is typed into the box's text, as for a database that is not in the list.
            Field<ComboBoxEdit>(form, "cmbDatabase").Text = database;
            Check(form, "chkOverwriteExistinDatabase");
            Check(form, "chkKillConnections");
        }

        /// <summary>Calls the handler a click on the grid's Add button raises (after the answer returns).</summary>
        static void ClickAdd(RestoreWizardForm form, string handler, Action then)
        {
            form.BeginInvoke(new Action(() =>
            {
                // The handler is nonpublic, so it is found by reflection and called with the form
                // as sender and empty event data.
                typeof(RestoreWizardForm).GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
                // Runs only after the handler returns, so when the handler shows a dialog, it runs
                // after that dialog has been answered.
                then();
            }));
        }

        [Fact]
        public void Step1_RestoreWizardRestoresTheLatestFullBackupOfAFolderScanAndAGivenFileWithDbccCheck()
        {
            string folder = BackupFolderWithTwoFullBackups();
            // Saved so the finally block puts back the user's default backup folder, whatever the
            // outcome.
            string savedBackupPath = Settings.Default.BackupPath;
            // Options › default backup folder: the folder scan starts with it.
            Settings.Default.BackupPath = folder;
            try
            {
                // Filled by the task window answer with the tasks it shows as done.
                List<BackupTask> tasks = null;
                AnswerDialog<RestoreWizardForm>(form =>
                {
                    ChooseServerAndNewDatabase(form, "RestoredFromScan");
                    Check(form, "rbFolderScan");
                    // A folder scan for the latest full backup is expected to pick
                    // RestoreSource_2.bak, the backup with three rows.
                    Check(form, "rbLatestFull");
                });
                m_fixture.Answer(UiFixture.TaskWindowDone(done => tasks = done));
                Assert.Equal(DialogResult.OK, OpenRestoreWizard());
                Assert.Equal(BackupTaskStatus.Success, tasks.Single().Status);
                // Three rows show that the later backup was restored.
                Assert.Equal(3, Rows("RestoredFromScan"));
                // OK refreshes the explorer's servers; the next wizard lists them once they are back.
                UiFixture.WaitFor(() => m_fixture.Ui(() => Task.FromResult(Explorer.LoadedServers.Any(s => s.ConnectionState == AgentConnectionState.Active))), 60);

                // Holds the wizard once it has been answered, so later offers of the same form are
                // declined and the setup runs only once.
                Form wizard = null;
                m_fixture.Answer(form =>
                {
                    if (!(form is RestoreWizardForm restore) || wizard == form || NotFilled(form))
                        return false;
                    wizard = form;
                    ChooseServerAndNewDatabase(restore, "RestoredFromFile");
                    Check(Field<DbccCheck>(restore, "dbccCheck"), "chkRunDBCC");
                    // Add opens AddBackupFile, which the next answer handles; OK is clicked only
                    // after that dialog returns.
                    ClickAdd(restore, "BackupFilesDestinationGrid_AddClicked", () => Field<SimpleButton>(restore, "btnOk").PerformClick());
                    return true;
                });
                m_fixture.Answer(form =>
                {
                    if (!(form is AddBackupFile dialog))
                        return false;
                    // The first backup, the one with two rows, is given as the only file.
                    dialog.SelectedLocation = Path.Combine(folder, "RestoreSource_1.bak");
                    dialog.BeginInvoke(new Action(() => Field<SimpleButton>(dialog, "btnOk").PerformClick()));
                    return true;
                });
                m_fixture.Answer(UiFixture.TaskWindowDone(done => tasks = done));
                Assert.Equal(DialogResult.OK, OpenRestoreWizard());
                var command = (RestoreCommand)tasks.Single().JobInfo.Command;
                // The command holds exactly the one file that was chosen.
                Assert.Equal(new[] { Path.Combine(folder, "RestoreSource_1.bak") }, command.BackupFiles);
                Assert.True(command.OverwriteExistingDatabase && command.KillExistingConnections);
                // Set because chkRunDBCC was checked on the DbccCheck control.
                Assert.NotNull(command.DBCCInfo);
                // The check runs after the restore; its result is the job's.
                Assert.Equal(BackupTaskStatus.Success, tasks.Single().Status);
                // Two rows show that the given first backup was restored, not the latest one.
                Assert.Equal(2, Rows("RestoredFromFile"));
            }
            finally
            {
                Settings.Default.BackupPath = savedBackupPath;
            }
        }
    
        /// <summary>A text of the console's Strings.resx.</summary>
        static string Text(string key) => new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(RestoreWizardForm).Assembly).GetString(key);

        [Fact]
        public void Step6_RestoreWizardShowsItsMessageAndStaysOpenOnMistakes()
        {
            RestoreWizardForm wizard = null;
            // No backup file given.
            m_fixture.Answer(form =>
            {
                // Declines other forms, the wizard this answer has already taken, and wizards not
                // filled yet.
                if (!(form is RestoreWizardForm restore) || wizard == form || NotFilled(form))
                    return false;
                wizard = restore;
                ChooseServerAndNewDatabase(restore, "NotRestored");
                restore.BeginInvoke(new Action(() => Field<SimpleButton>(restore, "btnOk").PerformClick()));
                return true;
            });
            // Gives the text of the next message shown, which is expected to be the one about the
            // missing file.
            var noFile = m_fixture.AnswerMessage();
            // A file, but custom data and log folders checked and left empty.
            m_fixture.Answer(form =>
            {
                // Only the same wizard is taken again; it is offered again because it stayed open
                // after the first message.
                if (form != wizard)
                    return false;
                Check(wizard, "chkCustomLocationForDataAndLogFiles");
                ClickAdd(wizard, "BackupFilesDestinationGrid_AddClicked", () => Field<SimpleButton>(wizard, "btnOk").PerformClick());
                return true;
            });
            m_fixture.Answer(form =>
            {
                if (!(form is AddBackupFile dialog))
                    return false;
                // The expected message concerns the empty data and log folders, not this file.
                dialog.SelectedLocation = Path.Combine(m_fixture.Folder, "RestoreSource_1.bak");
                dialog.BeginInvoke(new Action(() => Field<SimpleButton>(dialog, "btnOk").PerformClick()));
                return true;
            });
            var noFolders = m_fixture.AnswerMessage();
            // Still open: the user cancels it.
            m_fixture.Answer(form =>
            {
                if (form != wizard)
                    return false;
                // Cancel on the still open wizard gives the Cancel result asserted below.
                wizard.BeginInvoke(new Action(() => Field<SimpleButton>(wizard, "btnCancel").PerformClick()));
                return true;
            });

            Assert.Equal(DialogResult.Cancel, OpenRestoreWizard());
            // The message texts are read after the wizard closes, one for each of the two rounds.
            Assert.Equal(Text("AtLeastOneBackupFileMustBeProvided"), noFile());
            Assert.Equal(Text("NotAllDataFoldersAreProvided"), noFolders());
        }
    }
}
