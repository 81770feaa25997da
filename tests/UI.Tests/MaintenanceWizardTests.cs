/*
 * Drives each maintenance wizard as a user would, then checks what its run left in SQL Server and
 * on disk. Show creates the form on the UI thread and queues a handler that waits for the server
 * list, fills the form, queues the follow-up answers and presses OK; Run and Refused are built on
 * Show for the success and refusal cases. Every test works on the Sales and Stock databases and
 * the backup folder of the shared BackupWizardSetup. Tables created by one test stay in place for
 * the tests after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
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
    /// The backup wizard's setup, made again after another class has dropped its repository: the connections
    /// pooled to the dropped one are let go first. The repository and the server are left as they are afterwards,
    /// as the classes after this one find them after the console's tests.
    /// </summary>
    public sealed class MaintenanceWizardSetup : IDisposable
    {
        public MaintenanceWizardSetup(UiFixture fixture)
        {
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            Setup = new BackupWizardSetup(fixture);
        }

        public BackupWizardSetup Setup { get; }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The maintenance wizards (Home › Tasks) as a user fills them in, run now through the task window and the
    /// agent, on the databases of the backup wizard's setup.
    /// </summary>
    [Collection("UI")]
    public class MaintenanceWizardTests : IClassFixture<MaintenanceWizardSetup>
    {
        readonly UiFixture m_fixture;
        /// <summary>
        /// The shared setup whose Explorer is given to every wizard and whose Folder holds the
        /// backup files.
        /// </summary>
        readonly BackupWizardSetup m_setup;

        public MaintenanceWizardTests(UiFixture fixture, MaintenanceWizardSetup setup)
        {
            m_fixture = fixture;
            m_setup = setup.Setup;
        }

        /// <summary>
        /// The name must match a control field of the form, for example "cmbSqlServer" or "btnOk".
        /// </summary>
        static T Field<T>(object owner, string name) => UiFixture.Field<T>(owner, name);

        object Scalar(string database, string query) => m_fixture.Scalar(database, query);

        /// <summary>
        /// Opens a new connection for each script and disposes it afterwards; it is also used to
        /// run BACKUP statements against master.
        /// </summary>
        void Execute(string database, string script)
        {
            using (var connection = new DatabaseConnection(m_fixture.Connection(database)))
            {
                connection.Connect();
                connection.ExecuteScript(script);
            }
        }

        /// <summary>
        /// Opens the wizard (made on the UI thread); once it shows its servers, the first is chosen, fill sets the
        /// options, then queues the answers to what follows and OK is pressed. Gives how the wizard closed.
        /// </summary>
        DialogResult Show(Func<JobWizardForm> create, Action<JobWizardForm> fill, Action<JobWizardForm> then)
        {
            // Ui takes asynchronous work, so the synchronous constructor is wrapped in
            // Task.FromResult.
            var wizard = m_fixture.Ui(() => Task.FromResult(create()));
            // The handler returns false while the form is some other one or the server list is
            // still empty, so it acts only once this wizard has loaded its servers.
            m_fixture.Answer(form =>
            {
                if (form != wizard || Field<ComboBoxEdit>(wizard, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                Field<ComboBoxEdit>(wizard, "cmbSqlServer").SelectedIndex = 0;
                fill(wizard);
                // then runs before OK is pressed, so the answers it queues are ready for whatever
                // OK opens: the task window or a message.
                then(wizard);
                var ok = Field<SimpleButton>(wizard, "btnOk");
                // The click is posted rather than made here, so this handler returns true before
                // OK's work begins.
                ok.BeginInvoke(new Action(ok.PerformClick));
                return true;
            });
            var explorer = m_setup.Explorer;
            return m_fixture.Ui(() =>
            {
                wizard.ServerExplorer = explorer;
                return Task.FromResult(wizard.ShowDialog());
            }, 180);
        }

        /// <summary>Runs the wizard's jobs through the task window, which is closed when it has run them; gives its tasks.</summary>
        List<BackupTask> Run(Func<JobWizardForm> create, Action<JobWizardForm> fill)
        {
            List<BackupTask> tasks = null;
            // The queued task-window callback assigns tasks before ShowDialog returns OK, so the
            // list is set by the time it is returned.
            Assert.Equal(DialogResult.OK, Show(create, fill, wizard => m_fixture.Answer(UiFixture.TaskWindowDone(done => tasks = done))));
            return tasks;
        }

        /// <summary>Gives the message that OK shows; the wizard stays open and is cancelled.</summary>
        string Refused(Func<JobWizardForm> create, Action<JobWizardForm> fill)
        {
            string text = null;
            Assert.Equal(DialogResult.Cancel, Show(create, fill, wizard =>
            {
                // The message handler is queued before OK; message() later gives the text it
                // captured.
                var message = m_fixture.AnswerMessage();
                m_fixture.Answer(next =>
                {
                    // This second handler matches only the wizard itself. It reads the captured
                    // text and presses Cancel, which is why Show must return Cancel here.
                    if (next != wizard)
                        return false;
                    text = message();
                    Field<SimpleButton>(wizard, "btnCancel").PerformClick();
                    return true;
                });
            }));
            return text;
        }

        [Fact]
        public void ExecuteTSql_AnInsertRunsNowAndIsFound_AnEmptyScriptIsRefused()
        {
            // An empty fill leaves the script blank, and OK is refused before any job runs.
            Execute("Sales", "CREATE TABLE Notes (Id int, Text nvarchar(50))");
            Assert.Equal("Select and enter a SQL query.", Refused(() => new ExecuteTSqlWizardForm(), w => { }));

            // USE [Sales] names the database inside the script itself.
            var tasks = Run(() => new ExecuteTSqlWizardForm(),
                w => Field<MemoEdit>(w, "txtScript").Text = "USE [Sales]\nINSERT INTO Notes (Id, Text) VALUES (1, N'from the wizard')");

            Assert.Equal(BackupTaskStatus.Success, Assert.Single(tasks).Status);
            Assert.Equal("from the wizard", Scalar("Sales", "SELECT Text FROM Notes WHERE Id = 1"));
        }
    
        /// <summary>
        /// sp_spaceused's first result set has one row; its "unallocated space" column is text such
        /// as "0.00 MB".
        /// </summary>
        string Unallocated(string database)
        {
            using (var connection = new DatabaseConnection(m_fixture.Connection(database)))
            {
                connection.Connect();
                return (string)connection.ExecuteQuery("EXEC sp_spaceused").Tables[0].Rows[0]["unallocated space"];
            }
        }

        /// <summary>
        /// The item must be present in the list, because IndexOf gives -1 for an item that is
        /// missing.
        /// </summary>
        static void Check(CheckedListBox list, string item) => list.SetItemChecked(list.Items.IndexOf(item), true);

        [Fact]
        public void ShrinkDatabase_TheFreeSpaceOfTheCheckedDatabaseIsReleased_NoDatabaseIsRefused()
        {
            Execute("Stock", "CREATE TABLE Bulk (Id int, Text nvarchar(max))");
            // 300 rows of 4000 nvarchar characters add about 2.4 MB (300 × 4000 × 2 bytes).
            // Deleting them leaves that space free for the shrink to release.
            for (int i = 0; i < 300; i++)
                Execute("Stock", $"INSERT INTO Bulk (Id, Text) VALUES ({i}, N'{new string('x', 4000)}')");
            Execute("Stock", "DELETE FROM Bulk");
            Assert.NotEqual("0.00 MB", Unallocated("Stock"));
            Assert.Equal("Database isn't provided.", Refused(() => new ShrinkDatabaseWizardForm(), w => { }));

            var tasks = Run(() => new ShrinkDatabaseWizardForm(), w => Check(Field<CheckedListBox>(w, "lstDatabases"), "Stock"));

            Assert.Equal(BackupTaskStatus.Success, Assert.Single(tasks).Status);
            Assert.Equal("0.00 MB", Unallocated("Stock"));
        }

        /// <summary>Chooses the database and checks the table in an index wizard (the tables load with the database).</summary>
        void ChooseTable(JobWizardForm wizard, string table)
        {
            // The database is always Sales; choosing it loads lstTables, which Check then needs.
            Field<ComboBoxEdit>(wizard, "cmbDatabase").SelectedItem = "Sales";
            if (table != null)
                Check(Field<CheckedListBox>(wizard, "lstTables"), table);
        }

        [Fact]
        public void ReorganizeAndRebuildIndex_RunOnTheIndexOfTheCheckedTable_NoTableIsRefused()
        {
            Execute("Sales", "CREATE TABLE Items (Id int, Name nvarchar(50)); CREATE INDEX IX_Items_Name ON Items (Name); INSERT INTO Items VALUES (1, N'one')");
            // The database is chosen but no table is, so OK is refused.
            Assert.Equal("Objects are not correctly set!", Refused(() => new ReorganizeIndexWizardForm(), w => ChooseTable(w, null)));

            var tasks = Run(() => new ReorganizeIndexWizardForm(), w =>
            {
                ChooseTable(w, "dbo.Items");
                Field<CheckEdit>(w, "chkUpdateStatistics").Checked = true;
            });
            Assert.Equal(BackupTaskStatus.Success, Assert.Single(tasks).Status);
            // The expected text is exact, including the double space before WITH and the trailing
            // newline.
            Assert.Equal("USE [Sales]\nALTER INDEX [IX_Items_Name] ON dbo.Items REORGANIZE  WITH (LOB_COMPACTION = OFF)\nUPDATE STATISTICS dbo.Items [IX_Items_Name]\n",
                ((ReorganizeIndexCommand)tasks[0].JobInfo.Command).GetScript(m_fixture.Connection("Sales")));

            tasks = Run(() => new RebuildIndexWizardForm(), w =>
            {
                ChooseTable(w, "dbo.Items");
                Field<CheckEdit>(w, "chkChangeFreeSpacePerPage").Checked = true;
                // 20 percent free space per page becomes FILLFACTOR = 100 - 20 = 80 in the rebuild
                // script.
                Field<SpinEdit>(w, "spnFreeSpacePerPage").Value = 20;
            });
            Assert.Equal(BackupTaskStatus.Success, Assert.Single(tasks).Status);
            Assert.Contains("ALTER INDEX [IX_Items_Name] ON dbo.Items REBUILD WITH (FILLFACTOR = 80, ",
                ((RebuildIndexCommand)tasks[0].JobInfo.Command).GetScript(m_fixture.Connection("Sales")));
            // The row is still readable after both index operations.
            Assert.Equal("one", Scalar("Sales", "SELECT Name FROM Items WHERE Id = 1"));
        }
    
        [Fact]
        public void Cleanup_BackupHistoryOlderThanTheAgeIsRemovedFromMsdbWithItsFile()
        {
            string old = Path.Combine(m_setup.Folder, "Cleanup_old.bak"), recent = Path.Combine(m_setup.Folder, "Cleanup_recent.bak");
            Execute("master", $"BACKUP DATABASE [Sales] TO DISK = N'{old}'");
            // Backdating the first backup by 40 days puts it past the 30-day age set below. The
            // second backup, made just after, stays younger.
            Execute("msdb", $"UPDATE backupset SET backup_finish_date = DATEADD(day, -40, GETDATE()) WHERE media_set_id IN (SELECT media_set_id FROM backupmediafamily WHERE physical_device_name = N'{old}')");
            Execute("master", $"BACKUP DATABASE [Sales] TO DISK = N'{recent}'");

            var tasks = Run(() => new CleanupWizardForm(), w =>
            {
                Field<SpinEdit>(w, "spnOlderThanDays").Value = 30;
                Field<CheckEdit>(w, "chkCleanupCorrespondingBackupFiles").Checked = true;
            });

            Assert.Equal(BackupTaskStatus.Success, Assert.Single(tasks).Status);
            // The old backup's media family is gone from msdb, while the recent backup's history
            // stays.
            Assert.Equal(0, Convert.ToInt32(Scalar("msdb", $"SELECT COUNT(*) FROM backupmediafamily WHERE physical_device_name = N'{old}'")));
            Assert.Equal(1, Convert.ToInt32(Scalar("msdb", $"SELECT COUNT(*) FROM backupset s JOIN backupmediafamily f ON f.media_set_id = s.media_set_id WHERE f.physical_device_name = N'{recent}'")));
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
        }
    
        [Fact]
        public void RestoreObject_ADroppedTableIsBroughtBackFromABackup_NoBackupFileIsRefused()
        {
            string backup = Path.Combine(m_setup.Folder, "RestoreObject.bak");
            Execute("Sales", "CREATE TABLE Parts (Id int, Name nvarchar(50)); INSERT INTO Parts VALUES (1, N'bolt'); INSERT INTO Parts VALUES (2, N'nut')");
            // The backup is taken before the drop, so it still holds both Parts rows.
            Execute("master", $"BACKUP DATABASE [Sales] TO DISK = N'{backup}'");
            Execute("Sales", "DROP TABLE Parts");
            Action<JobWizardForm> chooseDatabase = w => Field<ComboBoxEdit>(w, "cmbDatabase").SelectedItem = "Sales";
            // Only the database is chosen, so the missing backup file is what OK refuses.
            Assert.Equal("A backup file must be provided.", Refused(() => new RestoreObjectWizardForm(), chooseDatabase));

            var tasks = Run(() => new RestoreObjectWizardForm(), w =>
            {
                chooseDatabase(w);
                Field<TextEdit>(w, "txtBackupFile").Text = backup;
                Field<TextEdit>(w, "txtTable").Text = "dbo.Parts";
            });

            // This wizard's run yields two tasks, and each of them must succeed.
            Assert.Equal(2, tasks.Count);
            Assert.All(tasks, t => Assert.Equal(BackupTaskStatus.Success, t.Status));
            // Row 2 ('nut') shows that the table came back with its data, not just its definition.
            Assert.Equal("nut", Scalar("Sales", "SELECT Name FROM Parts WHERE Id = 2"));
        }
    
        [Fact]
        public void ExecuteTSql_OnAScheduleIsStoredAndTheAgentRunsIt()
        {
            Execute("Stock", "CREATE TABLE Log (Id int, Text nvarchar(50))");
            const string script = "USE [Stock]\nINSERT INTO Log (Id, Text) VALUES (7, N'on schedule')";
            var tasks = Run(() => new ExecuteTSqlWizardForm(), w =>
            {
                Field<MemoEdit>(w, "txtScript").Text = script;
                // A one-time schedule 15 seconds ahead makes the wizard store a job that the agent
                // runs later, as well as the run made through the task window.
                Field<Schedule>(w, "schedule").ScheduleInfo = new OneTimeSchedule(DateTime.Now.AddSeconds(15));
            });

            Assert.Equal(BackupTaskStatus.Success, Assert.Single(tasks).Status);
            // The job is found by its exact script text, so exactly one stored job may carry this
            // script.
            var job = Assert.Single(XController.Instance.GetJobs(), j => (j.Command as ExecuteTSQLCommand)?.TSQLScript == script);
            Assert.IsType<OneTimeSchedule>(job.Schedule);
            // Id 7 is used only by this test; the wait allows up to 90 for the agent's scheduled
            // run.
            UiFixture.WaitFor(() => Convert.ToInt32(Scalar("Stock", "SELECT COUNT(*) FROM Log WHERE Id = 7")) == 1, 90);
            // Removing the job keeps later lookups by script from finding it again.
            XController.Instance.RemoveJob(job);
        }
    }
}
