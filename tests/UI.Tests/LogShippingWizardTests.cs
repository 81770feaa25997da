/*
 * Runs the log shipping wizard against the test server. The main test creates a source database,
 * fills the wizard and its destination and schedule dialogs through a chain of answers, and checks
 * the jobs stored. It then runs those jobs through the agent and runs the saved batch line with
 * the command-line program, comparing the jobs that line stores. Steps queues each answer only
 * after the previous one has acted, so the answers meet the windows in the order the windows
 * appear. A second test checks two validation messages and that the wizard stays open after each.
 * The main test removes all jobs at its start and its end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// The log shipping wizard (Home › Tasks › Log shipping) as a user fills it in: a source database of the
    /// stand-in shipped to a second database on it, kept in standby, through a shared folder; its jobs are stored
    /// with the schedules chosen in the schedule wizard and run by the agent; Save as batch gives the line 007 runs.
    /// </summary>
    [Collection("UI")]
    public class LogShippingWizardTests : IClassFixture<MaintenanceWizardSetup>
    {
        /// <summary>
        /// Shared by the database setup, the wizard's answers and the checks on the commands the
        /// wizard and the batch line store.
        /// </summary>
        const string Source = "Shipped", Standby = "Shipped_standby";
        readonly UiFixture m_fixture;
        readonly BackupWizardSetup m_setup;

        public LogShippingWizardTests(UiFixture fixture, MaintenanceWizardSetup setup)
        {
            m_fixture = fixture;
            m_setup = setup.Setup;
        }

        static T Field<T>(object owner, string name) => UiFixture.Field<T>(owner, name);

        object Scalar(string database, string query) => m_fixture.Scalar(database, query);

        /// <summary>Presses a button of the schedule box and answers the schedule wizard: daily, once at the time.</summary>
        void ChooseDailySchedule(ButtonEdit box, TimeSpan at)
        {
            // Remembers which schedule wizard was already offered, so the first offer is declined
            // and the controls are set on a later one.
            Form seen = null;
            m_fixture.Answer(form =>
            {
                if (!(form is ScheduleWizardForm wizard))
                    return false;
                // Its Shown handler fills the controls first.
                if (seen != form)
                {
                    seen = form;
                    return false;
                }
                Field<CheckEdit>(wizard, "rbFrequencyDaily").Checked = true;
                Field<CheckEdit>(wizard, "rbDailyOnceAt").Checked = true;
                // Only the time of day is used; today's date just makes a full DateTime for the
                // editor.
                Field<DateEdit>(wizard, "dailyOnceAtCalendarCombo").DateTime = DateTime.Today.Add(at);
                wizard.BeginInvoke(new Action(() => Field<Button>(wizard, "btnOk").PerformClick()));
                return true;
            });
            // The answer is queued first, then the click on the box's first button is posted; that
            // click opens the schedule wizard.
            box.BeginInvoke(new Action(() => box.PerformClick(box.Properties.Buttons[0])));
        }

        /// <summary>
        /// Searches the children of the grid's children for the button with that text; Single
        /// throws if none or several match.
        /// </summary>
        static Button GridButton(DestinationGrid grid, string text) =>
            grid.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == text);

        /// <summary>Answers the windows with the steps, each one's answer taken after the one before it.</summary>
        void Steps(params Func<Form, bool>[] steps)
        {
            // Only the first step is queued; once it accepts a form, it queues the rest. With
            // three steps, the third is queued only after the second returns true.
            if (steps.Length > 0)
                m_fixture.Answer(form =>
                {
                    if (!steps[0](form))
                        return false;
                    Steps(steps.Skip(1).ToArray());
                    return true;
                });
        }

        /// <summary>Waits for the stored job's alert of a run that ended (the agent writes it after the run).</summary>
        void RunNow(JobInfo job)
        {
            // Counting the job's alerts first lets the wait pick only an alert written after this
            // run: with 2 earlier alerts, it waits for a third.
            int before = XController.Instance.GetAlerts(new AlertFilter { JobInfoId = job.Id }).Count;
            XController.Instance.RunJobNow(job);
            Alert alert = null;
            UiFixture.WaitFor(() => (alert = XController.Instance.GetAlerts(new AlertFilter { JobInfoId = job.Id }).Skip(before).FirstOrDefault()) != null, 90);
            // The alert's message is shown if the run failed.
            Assert.True(alert.Result == JobResult.Success, alert.Message);
        }

        [Fact]
        public void Step4_LogShippingStoresItsJobsTheAgentShipsARowAndTheBatchLineRunsIn007()
        {
            // Starts with no jobs, so the jobs found later are only the ones the wizard stores.
            foreach (var job in XController.Instance.GetJobs())
                XController.Instance.RemoveJob(job);
            using (var master = new DatabaseConnection(m_fixture.Connection("master")))
            {
                Assert.True(master.Connect());
                master.ExecuteNonQuery($"CREATE DATABASE [{Source}]");
                // Full recovery is needed before SQL Server allows transaction log backups of the
                // database.
                master.ExecuteNonQuery($"ALTER DATABASE [{Source}] SET RECOVERY FULL");
            }
            using (var source = new DatabaseConnection(m_fixture.Connection(Source)))
            {
                Assert.True(source.Connect());
                // One row, so the count after the first restore is 1.
                source.ExecuteNonQuery("CREATE TABLE Orders (Id int); INSERT INTO Orders VALUES (1)");
            }
            string folder = Path.Combine(m_fixture.Folder, "LogShipping");
            string backupFolder = Path.Combine(folder, "Backup"), shared = Path.Combine(folder, "Shared"), local = Path.Combine(folder, "Local");
            foreach (string path in new[] { backupFolder, shared, local })
                Directory.CreateDirectory(path);
            var explorer = m_setup.Explorer;
            // The explorer lists the new database once it has loaded the server again.
            UiFixture.WaitFor(() => m_fixture.Ui(async () =>
            {
                await explorer.RefreshServers();
                return explorer.LoadedServers.Any(s => s.Databases.Any(d => d.Name == Source));
            }), 60);

            string batch = null;
            List<BackupTask> tasks = null;
            // Created on the UI thread and shown only after all answers are queued.
            LogShippingWizardForm wizard = m_fixture.Ui(() => Task.FromResult(new LogShippingWizardForm { ServerExplorer = explorer }));
            Steps(form =>
            {
                if (form != wizard || Field<ComboBoxEdit>(wizard, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                Field<ComboBoxEdit>(wizard, "cmbSqlServer").SelectedIndex = 0;
                var databases = Field<ComboBoxEdit>(wizard, "cmbDatabase");
                // The source database is picked by name from the items the combo holds.
                databases.SelectedItem = databases.Properties.Items.Cast<DatabaseInfo>().Single(d => d.Name == Source);
                Field<ButtonEdit>(wizard, "tbBackupFolder").Text = backupFolder;
                Field<ButtonEdit>(wizard, "tbSharedFolder").Text = shared;
                // The destination grid's Add asks for the destination.
                var add = GridButton(Field<DestinationGrid>(wizard, "destinationGrid"), "Add");
                add.BeginInvoke(new Action(add.PerformClick));
                return true;
            }, form =>
            {
                // Waits for the destination dialog's server list before choosing.
                if (!(form is LogShippingDestinationWizardForm destination) || Field<ComboBoxEdit>(destination, "cmbServer").Properties.Items.Count == 0)
                    return false;
                Field<ComboBoxEdit>(destination, "cmbServer").SelectedIndex = 0;
                // The name is typed in, because the standby database does not exist yet.
                Field<ComboBoxEdit>(destination, "cmbDatabase").Text = Standby;
                Field<ButtonEdit>(destination, "tbLocalFolder").Text = local;
                destination.BeginInvoke(new Action(Field<SimpleButton>(destination, "btnOk").PerformClick));
                return true;
            }, form =>
            {
                var grid = Field<DestinationGrid>(wizard, "destinationGrid");
                // Waits until the added destination shows in the grid.
                if (form != wizard || grid.GridViewHelper.GridView.RowCount == 0)
                    return false;
                // Edited (the row checked): no recovery (the default) becomes standby.
                grid.GridViewHelper.GridView.SelectAll();
                var edit = GridButton(grid, "Edit");
                edit.BeginInvoke(new Action(edit.PerformClick));
                return true;
            }, form =>
            {
                // Accepts the dialog only once the edited destination's database name is filled
                // in.
                if (!(form is LogShippingDestinationWizardForm destination) || Field<ComboBoxEdit>(destination, "cmbDatabase").Text != Standby)
                    return false;
                // Standby recovery lets the second database be read between restores, as the row
                // counts below do.
                Field<ComboBoxEdit>(destination, "cmbRecoveryMode").SelectedItem = RecoveryOptions.StandBy;
                // The standby database is read between the restores (here by the test's pooled connection).
                Field<CheckEdit>(destination, "chkDisconnectUsers").Checked = true;
                destination.BeginInvoke(new Action(Field<SimpleButton>(destination, "btnOk").PerformClick));
                return true;
            }, form =>
            {
                // Each schedule is chosen in its own step, so the restore schedule waits for the
                // backup schedule to be set.
                if (form != wizard)
                    return false;
                ChooseDailySchedule(Field<ButtonEdit>(wizard, "tbBackupSchedule"), new TimeSpan(22, 30, 0));
                return true;
            }, form =>
            {
                // A non-null Tag on the backup schedule box is taken as the sign that its schedule
                // was set.
                if (form != wizard || Field<ButtonEdit>(wizard, "tbBackupSchedule").Tag == null)
                    return false;
                ChooseDailySchedule(Field<ButtonEdit>(wizard, "tbRestoreSchedule"), new TimeSpan(23, 0, 0));
                return true;
            }, form =>
            {
                if (form != wizard || Field<ButtonEdit>(wizard, "tbRestoreSchedule").Tag == null)
                    return false;
                wizard.BeginInvoke(new Action(Field<DevExpress.XtraBars.BarButtonItem>(wizard, "btnBatch").PerformClick));
                return true;
            }, form =>
            {
                if (!(form is SaveAsBatchForm save))
                    return false;
                // The batch line is taken from the form before it is closed.
                batch = save.Command;
                save.Close();
                // Then OK runs the jobs through the task window.
                wizard.BeginInvoke(new Action(Field<SimpleButton>(wizard, "btnOk").PerformClick));
                return true;
            }, UiFixture.TaskWindowDone(done => tasks = done));
            // OK from the task window step ends the wizard; 240 is the limit passed to Ui.
            Assert.Equal(DialogResult.OK, m_fixture.Ui(() => Task.FromResult(wizard.ShowDialog()), 240));

            // The destination is initialized with a full backup, restored in standby (readable); the log jobs are stored.
            Assert.Equal(4, tasks.Count);
            Assert.All(tasks, t => Assert.Equal(BackupTaskStatus.Success, t.Status));
            // The full backup restored on the destination brings the first row.
            Assert.Equal(1, Convert.ToInt32(Scalar(Standby, "SELECT COUNT(*) FROM Orders")));
            var jobs = XController.Instance.GetJobs();
            var backupJob = jobs.Single(j => j.Command is LogShippingBackupCommand);
            var restoreJob = jobs.Single(j => j.Command is LogShippingRestoreCommand);
            var backup = (LogShippingBackupCommand)backupJob.Command;
            var restore = (LogShippingRestoreCommand)restoreJob.Command;
            // Separate backup and shared folders were given, so the flag is false.
            Assert.Equal((Source, backupFolder, shared, false), (backup.Database, backup.BackupFolder, backup.SharedFolder, backup.BackupFolderIsSharedFolder));
            Assert.Equal((Standby, Source, shared, local, RecoveryOptions.StandBy), (restore.Database, restore.SourceDatabase, restore.SharedFolder, restore.LocalFolder, restore.RecoveryMode));
            // The times chosen in the schedule wizard are stored in each job's daily schedule.
            Assert.Equal(new TimeSpan(22, 30, 0), ((DailySchedule)backupJob.Schedule).DailyOccurance.OnceAt.ToTimeSpan());
            Assert.Equal(new TimeSpan(23, 0, 0), ((DailySchedule)restoreJob.Schedule).DailyOccurance.OnceAt.ToTimeSpan());

            // A row inserted at the source reaches the standby database with the next runs of the two jobs.
            using (var source = new DatabaseConnection(m_fixture.Connection(Source)))
            {
                Assert.True(source.Connect());
                source.ExecuteNonQuery("INSERT INTO Orders VALUES (2)");
            }
            RunNow(backupJob);
            // The backup run leaves exactly one log backup file in the shared folder.
            Assert.Single(Directory.GetFiles(shared, Source + "_TLog_*.bak"));
            RunNow(restoreJob);
            // Its users were disconnected: the pooled connections are let go.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            // The restored log brings the row inserted after the full backup.
            Assert.Equal(2, Convert.ToInt32(Scalar(Standby, "SELECT COUNT(*) FROM Orders")));

            // The batch line, run by the command-line program, stores the same two jobs (after making the full
            // backup and restoring it on the destination again).
            Assert.StartsWith("/cmd:tlog /tlogsource:", batch);
            Assert.Contains($"compression:{backup.Compression} /tlogdests:", batch);
            // The program is run with mono, and output is redirected so it can be shown if the run
            // fails. MONO_IOMAP=all makes Mono accept Windows-style paths.
            var run = new ProcessStartInfo("mono", $"\"{CommandLineProgram}\" {batch}") { UseShellExecute = false, RedirectStandardOutput = true };
            run.EnvironmentVariables["MONO_IOMAP"] = "all";
            string output;
            using (var process = Process.Start(run))
            {
                // Output is read to its end before WaitForExit, so a full output pipe cannot keep
                // the process from exiting.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, output);
            }
            // Jobs stored by the batch line are the ones whose ids were not among the wizard's
            // jobs.
            var stored = XController.Instance.GetJobs().Where(j => !jobs.Any(w => w.Id == j.Id)).ToList();
            var batchBackup = (LogShippingBackupCommand)stored.Single(j => j.Command is LogShippingBackupCommand).Command;
            var batchRestore = stored.Single(j => j.Command is LogShippingRestoreCommand);
            Assert.Equal((Source, backupFolder, backup.BackupFilename), (batchBackup.Database, batchBackup.BackupFolder, batchBackup.BackupFilename));
            Assert.Equal((Standby, Source, local, RecoveryOptions.StandBy), (((LogShippingRestoreCommand)batchRestore.Command).Database,
                ((LogShippingRestoreCommand)batchRestore.Command).SourceDatabase, ((LogShippingRestoreCommand)batchRestore.Command).LocalFolder, ((LogShippingRestoreCommand)batchRestore.Command).RecoveryMode));
            // The schedules are compared through their descriptions.
            Assert.Equal(restoreJob.Schedule.Description, batchRestore.Schedule.Description);

            // Removes every job, so later tests do not see these ones.
            foreach (var job in XController.Instance.GetJobs())
                XController.Instance.RemoveJob(job);
        }

        [Fact]
        public void Step6_LogShippingWizardShowsItsMessageAndStaysOpenOnMistakes()
        {
            var explorer = m_setup.Explorer;
            var wizard = m_fixture.Ui(() => Task.FromResult(new LogShippingWizardForm { ServerExplorer = explorer }));
            // Each message is captured by the answer that presses OK.
            Func<string> noSharedFolder = null, noDestination = null;
            Action pressOk = () => wizard.BeginInvoke(new Action(Field<SimpleButton>(wizard, "btnOk").PerformClick));
            Steps(form =>
            {
                if (form != wizard || Field<ComboBoxEdit>(wizard, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                Field<ComboBoxEdit>(wizard, "cmbSqlServer").SelectedIndex = 0;
                Field<ComboBoxEdit>(wizard, "cmbDatabase").SelectedIndex = 0;
                Field<ButtonEdit>(wizard, "tbBackupFolder").Text = m_fixture.Folder;
                // The message answer is queued before OK is pressed. With no shared folder given,
                // the first check fails.
                noSharedFolder = m_fixture.AnswerMessage();
                pressOk();
                return true;
            }, form =>
            {
                if (form != wizard)
                    return false;
                // Marking the backup folder as the shared one satisfies that check, so the next OK
                // fails on the missing destination.
                Field<CheckEdit>(wizard, "chkBackupFolderIsSharedFolder").Checked = true;
                noDestination = m_fixture.AnswerMessage();
                pressOk();
                return true;
            }, form =>
            {
                if (form != wizard)
                    return false;
                // The wizard stayed open after both messages, so it is cancelled here.
                wizard.BeginInvoke(new Action(Field<SimpleButton>(wizard, "btnCancel").PerformClick));
                return true;
            });

            // Cancel is the dialog result, which shows neither OK stored anything.
            Assert.Equal(DialogResult.Cancel, m_fixture.Ui(() => Task.FromResult(wizard.ShowDialog()), 180));
            Assert.Equal(Text("NetworkLocationIsNotProvided"), noSharedFolder());
            Assert.Equal(Text("AtLeastOneDestinationMustBeProvided"), noDestination());
        }

        static string Text(string key) => new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(LogShippingWizardForm).Assembly).GetString(key);

        /// <summary>The command-line program 007, built beside the tests.</summary>
        static string CommandLineProgram => Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(LogShippingWizardTests).Assembly.Location),
            "../../../../../SelsaRen.Backup/bin/Debug/net48/SelsaRen.Backup.exe"));
    }
}
