/*
 * Drives the backup wizard end to end against a real SQL Server instance and its agent, then
 * checks the results on disk, in the stored jobs and alerts, and in an S3 bucket.
 * BackupWizardSetup is a class fixture shared by the whole class. It builds the repository, the
 * server registration, two databases, the backup folder and one server explorer that every test
 * hands to its wizard, and Dispose undoes only what it added. The tests run in name order because
 * later steps read what earlier ones left behind, such as Step2's stored job. Handlers passed to
 * m_fixture.Answer return false for a form they leave alone and true once they have acted.
 * Handlers often register the next one from inside themselves, so each dialog step follows the one
 * before.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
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
    /// The console with a repository and this machine's instance registered (made here as Connect and Add server
    /// make them, and taken away again afterwards when they were not there before), two databases and a server
    /// explorer, for the backup wizard's jobs.
    /// </summary>
    public sealed class BackupWizardSetup : IDisposable
    {
        readonly UiFixture m_fixture;
        /// <summary>
        /// Recorded before anything is created, so Dispose removes the repository and the
        /// registration only when this setup made them.
        /// </summary>
        readonly bool m_hadRepository, m_hadServer;

        public BackupWizardSetup(UiFixture fixture)
        {
            m_fixture = fixture;
            // The repository counts as present when its connection file exists; in that case
            // creation, config saving and upgrading are all skipped.
            m_hadRepository = File.Exists(Utils.CrdConnectionFile);
            var crd = fixture.Connection("");
            if (!m_hadRepository)
            {
                using (var master = new DatabaseConnection(fixture.Connection("master")))
                {
                    master.Connect();
                    // An existing repository database is reused, but its configuration is still
                    // saved and upgraded below.
                    if (!master.DatabaseExists(Utils.CRD_NAME))
                        Assert.True(CrdInstaller.CreateDatabase(crd));
                }
                Assert.True(CrdInstaller.SaveConfig(crd));
                XController.Instance.UpdateCrdConnection();
                // As the console's start brings it to its version (MainForm.Start).
                if (!XController.CheckCRDVersion())
                    XController.AddCRDColumn("UpgradeCRD_1");
                // The upgrade type is reached by reflection. NeedUpgrade is invoked as a static
                // method. Upgrade runs on an instance made through a non-public constructor, which
                // is why Activator.CreateInstance gets true.
                var upgradable = typeof(XController).Assembly.GetType("SelsaRen.Backup.UI.Upgrade.UpgradableCentralRepository");
                if ((bool)upgradable.GetMethod("NeedUpgrade").Invoke(null, null))
                    upgradable.GetMethod("Upgrade").Invoke(Activator.CreateInstance(upgradable, true), null);
            }
            // Any registered agent counts as a server, and then this instance is not registered
            // here, so Dispose does not unregister it either.
            m_hadServer = XController.Instance.GetAllRegisteredAgents().Count > 0;
            if (!m_hadServer)
                XController.Instance.RegisterOrUpdateInstance(fixture.Connection(""));
            fixture.Ui(() => UIServiceHandler.Instance.Start());
            XController.Instance.SaveConsoleAddress();
            using (var master = new DatabaseConnection(fixture.Connection("master")))
            {
                master.Connect();
                // Only databases that do not exist yet are created, and each one gets FULL
                // recovery so the transaction log backup in Step1 can run. Existing databases keep
                // whatever recovery model they have.
                foreach (string name in Databases.Where(d => !master.DatabaseExists(d)))
                {
                    master.ExecuteNonQuery($"CREATE DATABASE [{name}]");
                    master.ExecuteNonQuery($"ALTER DATABASE [{name}] SET RECOVERY FULL");
                }
            }
            // The Options' default backup path points at this folder, so wizard destinations and
            // the file-pattern checks in the tests both refer to it.
            Folder = Path.Combine(fixture.Folder, "Backup");
            Directory.CreateDirectory(Folder);
            SelsaRen.Backup.UI.Settings.Default.BackupPath = Folder;
            // The explorer is built on the UI thread, and RefreshServers is awaited, so its
            // servers are already loaded when the first wizard asks for them.
            Explorer = fixture.Ui(async () =>
            {
                var explorer = new ServerExplorer();
                await explorer.RefreshServers();
                return explorer;
            });
        }

        /// <summary>
        /// Step1 backs up both of these databases; the other tests each use one of them.
        /// </summary>
        public static readonly string[] Databases = { "Sales", "Stock" };

        /// <summary>The default backup folder of the Options (the wizard's first destination is made in it).</summary>
        public string Folder { get; }

        public ServerExplorer Explorer { get; }

        public void Dispose()
        {
            // The agent is unregistered before the repository is dropped, while the repository it
            // is recorded in still exists.
            if (!m_hadServer)
                XController.Instance.UnregisterAgent(new SqlInstanceAddress(m_fixture.Server));
            if (!m_hadRepository)
            {
                File.Delete(Utils.CrdConnectionFile);
                using (var master = new DatabaseConnection(m_fixture.Connection("master")))
                {
                    master.Connect();
                    // SINGLE_USER WITH ROLLBACK IMMEDIATE ends the other sessions on the database,
                    // such as the console's, so the DROP that follows is not refused.
                    master.ExecuteNonQuery($"ALTER DATABASE [{Utils.CRD_NAME}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                    master.ExecuteNonQuery($"DROP DATABASE [{Utils.CRD_NAME}]");
                }
                // (pooled connections to the dropped repository would fail the next class's first calls)
                System.Data.SqlClient.SqlConnection.ClearAllPools();
            }
        }
    }

    /// <summary>
    /// The backup wizard (Home › Tasks › Backup) as a user fills it in, with the task window that runs its jobs
    /// through the agent.
    /// </summary>
    [Collection("UI")]
    [TestCaseOrderer("UI.Tests.ByNameOrderer", "UI.Tests")]
    public class BackupWizardTests : IClassFixture<BackupWizardSetup>
    {
        readonly UiFixture m_fixture;
        readonly BackupWizardSetup m_setup;

        public BackupWizardTests(UiFixture fixture, BackupWizardSetup setup)
        {
            m_fixture = fixture;
            m_setup = setup;
        }

        /// <summary>
        /// Shorthand for UiFixture.Field, used throughout to reach the wizard's and dialogs'
        /// controls by their field names.
        /// </summary>
        static T Field<T>(object owner, string name) => UiFixture.Field<T>(owner, name);

        /// <summary>Chooses the server and the databases (through the database selector) in the open wizard.</summary>
        void ChooseServerAndDatabases(BackupWizardForm wizard, params string[] databases)
        {
            // Index 0 is the first listed server; Step1 asserts the explorer holds exactly one,
            // this instance.
            Field<ComboBoxEdit>(wizard, "cmbSqlServer").SelectedIndex = 0;
            // Registered before the click so that it is already waiting when the selector dialog
            // opens.
            m_fixture.Answer(form =>
            {
                if (!(form is DatabaseSelectorForm selector))
                    return false;
                var list = Field<CheckedListBox>(selector, "lstDatabases");
                foreach (string name in databases)
                    list.SetItemChecked(list.Items.IndexOf(name), true);
                Field<SimpleButton>(selector, "btnOk").PerformClick();
                return true;
            });
            var tbDatabases = Field<ButtonEdit>(wizard, "tbDatabases");
            // The click is queued with BeginInvoke, so the current answer returns before the modal
            // selector opens and blocks the UI thread.
            tbDatabases.BeginInvoke(new Action(() => tbDatabases.PerformClick(tbDatabases.Properties.Buttons[0])));
        }

        /// <summary>
        /// Opens the wizard; once it shows its servers, fill answers its dialogs and presses OK; then the task
        /// window's tasks are taken when it has run them, and Finish is pressed. Gives those tasks.
        /// </summary>
        List<BackupTask> Run(Action<BackupWizardForm> fill, BackupWizardForm wizard = null)
        {
            List<BackupTask> tasks = null;
            m_fixture.Answer(form =>
            {
                // Waits until the wizard lists its servers, because fill picks the first one.
                if (!(form is BackupWizardForm open) || Field<ComboBoxEdit>(open, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                fill(open);
                // Registered only after fill has queued its steps, so it catches the task window
                // that OK opens and hands back the tasks it ran.
                m_fixture.Answer(UiFixture.TaskWindowDone(done => tasks = done));
                return true;
            });
            var explorer = m_setup.Explorer;
            var result = m_fixture.Ui(() =>
            {
                // Step7 passes in a wizard already built in edit mode; the other tests get a new
                // one.
                var shown = wizard ?? new BackupWizardForm();
                shown.ServerExplorer = explorer;
                return Task.FromResult(shown.ShowDialog());
            }, 180);
            // Any result other than OK, such as a closed wizard, fails the test here, before the
            // tasks are used.
            Assert.Equal(DialogResult.OK, result);
            // OK refreshes the explorer's servers; the next wizard lists them once they are back.
            UiFixture.WaitFor(() => m_fixture.Ui(() => Task.FromResult(explorer.LoadedServers.Any(s => s.ConnectionState == AgentConnectionState.Active))), 60);
            return tasks;
        }

        void PressOk(BackupWizardForm wizard)
        {
            // Queued like the selector click, so the calling answer returns first; OK opens the
            // task window that Run waits for.
            var ok = Field<SimpleButton>(wizard, "btnOk");
            ok.BeginInvoke(new Action(ok.PerformClick));
        }

        /// <summary>Opens the wizard, chooses the databases, then set fills in the options and OK is pressed.</summary>
        List<BackupTask> RunWith(Action<BackupWizardForm> set, params string[] databases) => Run(wizard =>
        {
            ChooseServerAndDatabases(wizard, databases);
            m_fixture.Answer(form =>
            {
                // The text in tbDatabases appears only after the selector's OK, so set works on a
                // wizard whose databases are already chosen.
                if (form != wizard || Field<ButtonEdit>(wizard, "tbDatabases").Text.Length == 0)
                    return false;
                set(wizard);
                PressOk(wizard);
                return true;
            });
        });

        [Fact]
        public void Step1_FullBackupOfTwoDatabasesToDiskRunsNowThroughTheAgent()
        {
            // Exactly one loaded server means index 0 in the server combo is this machine's
            // instance.
            Assert.Single(m_fixture.Ui(() => Task.FromResult(m_setup.Explorer.LoadedServers)));
            var tasks = RunWith(wizard =>
            {
                Field<CheckEdit>(wizard, "rbUseCompression").Checked = true;
                Field<CheckEdit>(wizard, "chkVerifyBackupWhenFinished").Checked = true;
            }, BackupWizardSetup.Databases);

            // The wizard makes one task per chosen database, so two databases give two tasks.
            Assert.Equal(2, tasks.Count);
            Assert.All(tasks, t => Assert.Equal(BackupTaskStatus.Success, t.Status));
            foreach (string database in BackupWizardSetup.Databases)
                Assert.Single(Directory.GetFiles(m_setup.Folder, database + "_*.bak"));
            // A differential and a log backup of a database in full recovery run the same way.
            foreach (var type in new[] { "Diff", "TLog" })
            {
                // Index 1 is the differential type and index 2 the log type. For example, "Diff"
                // selects 1, and the next line then expects exactly one Stock_Diff_*.bak.
                Assert.Equal(BackupTaskStatus.Success, RunWith(wizard => Field<ComboBoxEdit>(wizard, "cmbBackupType").SelectedIndex = type == "Diff" ? 1 : 2, "Stock").Single().Status);
                Assert.Single(Directory.GetFiles(m_setup.Folder, "Stock_" + type + "_*.bak"));
            }
        }

        /// <summary>The stored backup job of the database (the schedule job's).</summary>
        static JobInfo StoredJob(string database) =>
            XController.Instance.GetJobs().Single(j => (j.Command as BackupCommand)?.DatabaseName == database && j.Schedule != null);

        [Fact]
        public void Step2_ScheduledBackupIsStoredAndTheAgentRunsItAtItsTime()
        {
            var tasks = RunWith(wizard =>
            {
                Field<ComboBoxEdit>(wizard, "cmbBackupType").SelectedIndex = 1;
                // A one-time schedule twenty seconds ahead, so the agent's run falls inside the
                // wait below.
                Field<Schedule>(wizard, "schedule").ScheduleInfo = new OneTimeSchedule(DateTime.Now.AddSeconds(20));
            }, "Sales");

            // The task window's one task must succeed, and a stored job with a schedule must then
            // exist for Sales.
            Assert.Equal(BackupTaskStatus.Success, tasks.Single().Status);
            var job = StoredJob("Sales");
            Assert.Equal(BackupType.Differential, ((BackupCommand)job.Command).BackupType);
            // Polls the repository's alerts for a successful run of this job; Step1 made only a
            // full backup of Sales, so the one matching Diff file is the scheduled run's.
            UiFixture.WaitFor(() => XController.Instance.GetAlerts(new AlertFilter { JobInfoId = job.Id }).Any(a => a.Result == JobResult.Success), 90);
            Assert.Single(Directory.GetFiles(m_setup.Folder, "Sales_*Diff*.bak"));
        }

        /// <summary>Clicks a ribbon button of the open wizard (after the current answer has returned).</summary>
        static void Click(BackupWizardForm wizard, string button) =>
            wizard.BeginInvoke(new Action(() => Field<DevExpress.XtraBars.BarButtonItem>(wizard, button).PerformClick()));

        [Fact]
        public void Step3_ScriptShowsTheTSqlAndTheBatchLineRunsTheSameBackupThroughTheCommandLineProgram()
        {
            string script = null, batchFile = null, scheduled = null;
            // The wizard is built first, on the UI thread, so every answer can recognise it by
            // reference.
            var wizardForm = m_fixture.Ui(() => Task.FromResult(new BackupWizardForm { ServerExplorer = m_setup.Explorer }));
            m_fixture.Answer(form =>
            {
                if (form != wizardForm || Field<ComboBoxEdit>(wizardForm, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                ChooseServerAndDatabases(wizardForm, "Stock");
                m_fixture.Answer(next =>
                {
                    if (next != wizardForm || Field<ButtonEdit>(wizardForm, "tbDatabases").Text.Length == 0)
                        return false;
                    Field<CheckEdit>(wizardForm, "chkCopyOnly").Checked = true;
                    Click(wizardForm, "btnScript");
                    return true;
                });
                m_fixture.Answer(next =>
                {
                    if (!(next is ScriptShower shower))
                        return false;
                    script = shower.Script;
                    shower.Close();
                    Click(wizardForm, "btnBatch");
                    return true;
                });
                // The first batch dialog saves a file using the wizard's current options, with no
                // schedule set yet.
                m_fixture.Answer(next =>
                {
                    if (!(next is SaveAsBatchForm batch))
                        return false;
                    // The batch file goes into the fixture folder, and Filename is read after Save
                    // to find it.
                    Field<TextEdit>(batch, "tbFolder").Text = m_fixture.Folder;
                    Field<SimpleButton>(batch, "btnSave").PerformClick();
                    batchFile = batch.Filename;
                    // A monthly schedule on the first Monday is written with its segment and weekday.
                    Field<Schedule>(wizardForm, "schedule").ScheduleInfo = new MonthlySchedule(MonthlySegment.First, WeekDay.Monday, 1, new DailyOccurance(new Time(22, 0, 0)), new Duration());
                    Click(wizardForm, "btnBatch");
                    return true;
                });
                // The second batch dialog is opened after the monthly schedule is set; only its
                // command text is read, and nothing is saved.
                m_fixture.Answer(next =>
                {
                    if (!(next is SaveAsBatchForm batch))
                        return false;
                    scheduled = batch.Command;
                    batch.Close();
                    // Closing is queued so this answer returns first; the close ends the
                    // ShowDialog call below.
                    wizardForm.BeginInvoke(new Action(wizardForm.Close));
                    return true;
                });
                return true;
            });
            m_fixture.Ui(() => Task.FromResult(wizardForm.ShowDialog()), 120);
            // For example, MonthlySegment.First, WeekDay.Monday, an interval of 1 and a daily time
            // of 22:00:00 become "monthly every:1 on:First,Monday once hh:22".
            Assert.Contains("/scheduler:monthly every:1 on:First,Monday once hh:22", scheduled);

            // The script's disk destination lies in the default backup folder set by the setup.
            Assert.Contains("BACKUP DATABASE [Stock] TO DISK = N'" + m_setup.Folder, script);
            Assert.Contains("COPY_ONLY", script);
            // The batch line: the command-line program in quotes, then its switches; 007 runs them.
            string line = File.ReadAllLines(batchFile).Single(l => l.Length > 0);
            // Takes everything after the first quote followed by a space, the end of the quoted
            // program path. For example, "C:\p\cli.exe" /a /b gives "/a /b". Without such a pair,
            // IndexOf gives -1 and the substring starts at index 1.
            string arguments = line.Substring(line.IndexOf("\" ", StringComparison.Ordinal) + 2);
            // Captures the run of non-space characters after /destinations:, which is the backup
            // file path the line would write.
            string backup = System.Text.RegularExpressions.Regex.Match(arguments, "/destinations:(\\S+)").Groups[1].Value;
            Assert.StartsWith(Path.Combine(m_setup.Folder, "Stock_Full_"), backup);
            // File.Delete does nothing for a file that is not there, so after this, the existence
            // check below can only pass if the command-line run wrote the file.
            File.Delete(backup);
            // The command-line assembly runs under mono with the batch line's switches;
            // UseShellExecute false starts mono directly.
            var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + typeof(SelsaRen.Backup.CLI.ManageConsole).Assembly.Location + "\" " + arguments) { UseShellExecute = false };
            using (var process = System.Diagnostics.Process.Start(start))
            {
                // The process gets 120000 ms, two minutes, to finish, and must then exit with code
                // 0.
                Assert.True(process.WaitForExit(120000));
                Assert.Equal(0, process.ExitCode);
            }
            Assert.True(File.Exists(backup));
        }

        [Fact]
        public void Step4_MirrorAndAmazonS3DestinationsGetTheirCopies()
        {
            // The mirror: added under the tab Mirrors through the file name dialog; a mirrored set needs FORMAT.
            string mirror = Path.Combine(m_fixture.Folder, "Mirror", "%Database%_mirror.bak");
            Assert.Equal(BackupTaskStatus.Success, Run(wizard =>
            {
                ChooseServerAndDatabases(wizard, "Sales");
                m_fixture.Answer(form =>
                {
                    if (form != wizard || Field<ButtonEdit>(wizard, "tbDatabases").Text.Length == 0)
                        return false;
                    Field<CheckEdit>(wizard, "chkFormatMedia").Checked = true;
                    Field<DevExpress.XtraBars.Navigation.TabPane>(wizard, "tabDestinations").SelectedPage = Field<DevExpress.XtraBars.Navigation.TabNavigationPage>(wizard, "pageMirror");
                    // The Add button of the mirror grid is found by its text and clicked through a
                    // queued call, because it opens the modal file name dialog.
                    wizard.BeginInvoke(new Action(FindButton(Field<DestinationGrid>(wizard, "mirrorDestinationGrid"), "Add").PerformClick));
                    return true;
                });
                m_fixture.Answer(dialog =>
                {
                    if (!(dialog is BackupFilenameGenerator generator))
                        return false;
                    Field<TextEdit>(generator, "tbText").Text = mirror;
                    Field<SimpleButton>(generator, "btnOk").PerformClick();
                    return true;
                });
                m_fixture.Answer(form =>
                {
                    // Waits until the generator's name has been added to the wizard's mirror list
                    // before OK is pressed.
                    if (form != wizard || Field<System.Collections.IList>(wizard, "m_mirrors").Count == 0)
                        return false;
                    PressOk(wizard);
                    return true;
                });
            }).Single().Status);
            Assert.True(File.Exists(mirror.Replace("%Database%", "Sales")));

            // Amazon S3: the credential kept as the credential wizard keeps it (credentials.dat), s3rver's bucket.
            // (the only credential kept: this machine's credentials.dat may hold others from earlier runs)
            EncryptedCredentials.AwsCredentials = new List<AwsCredential> { new AwsCredential { Name = "s3rver", AccessKey = "S3RVER", SecretKey = "S3RVER" } };
            EncryptedCredentials.SaveEncryptedCredentials();
            // Both this setting and the credential are undone in finally, so later tests and runs
            // see neither, even when the backup fails.
            SelsaRen.Backup.UI.Settings.Default.Path = m_fixture.Folder;
            string bucket = null;
            try
            {
                Assert.Equal(BackupTaskStatus.Success, RunWith(wizard =>
                {
                    // Index 2 of cbBackupTo is the destination checked against the S3 endpoint
                    // below.
                    Field<ComboBoxEdit>(wizard, "cbBackupTo").SelectedIndex = 2;
                    var credentials = Field<ComboBoxEdit>(wizard, "cmbUrlCredentials");
                    credentials.SelectedIndex = credentials.Properties.Items.IndexOf("s3rver");
                    // The bucket is read after the credential is chosen; the test expects the
                    // wizard to offer "backups".
                    bucket = Field<ComboBoxEdit>(wizard, "cbBucket").Text;
                }, "Stock").Single().Status);
            }
            finally
            {
                SelsaRen.Backup.UI.Settings.Default.Path = "";
                AWSHelper.RemoveCredential("s3rver");
            }
            Assert.Equal("backups", bucket);
            // A client built with the same keys lists the bucket and looks for a key containing
            // Stock_Full_ from this run.
            using (var s3 = new Amazon.S3.AmazonS3Client(new Amazon.Runtime.BasicAWSCredentials("S3RVER", "S3RVER"), Amazon.RegionEndpoint.USEast1))
                Assert.Contains(s3.ListObjects("backups").S3Objects, o => o.Key.Contains("Stock_Full_"));
        }

        [Fact]
        public void Step6_WithoutDatabaseOrDestinationTheWizardSaysSoAndStaysOpen()
        {
            string noDatabase = null, noDestination = null;
            var wizardForm = m_fixture.Ui(() => Task.FromResult(new BackupWizardForm { ServerExplorer = m_setup.Explorer }));
            m_fixture.Answer(form =>
            {
                if (form != wizardForm || Field<ComboBoxEdit>(wizardForm, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                Field<ComboBoxEdit>(wizardForm, "cmbSqlServer").SelectedIndex = 0;
                // Registered before OK is pressed, so the message box is answered; calling the
                // returned function later gives its text.
                var message = m_fixture.AnswerMessage();
                // Only the server is chosen, so OK meets a wizard that has no databases.
                PressOk(wizardForm);
                m_fixture.Answer(next =>
                {
                    // The wizard being shown again after the message means it stayed open instead
                    // of closing with OK.
                    if (next != wizardForm)
                        return false;
                    noDatabase = message();
                    ChooseServerAndDatabases(wizardForm, "Sales");
                    m_fixture.Answer(again =>
                    {
                        if (again != wizardForm || Field<ButtonEdit>(wizardForm, "tbDatabases").Text.Length == 0)
                            return false;
                        var grid = Field<DestinationGrid>(wizardForm, "backupDestinationGrid");
                        // Selecting every row and deleting them leaves the wizard with no backup
                        // destination at all.
                        grid.GridViewHelper.GridView.SelectAll();
                        FindButton(grid, "Delete").PerformClick();
                        var second = m_fixture.AnswerMessage();
                        PressOk(wizardForm);
                        m_fixture.Answer(last =>
                        {
                            if (last != wizardForm)
                                return false;
                            noDestination = second();
                            // Closed directly, because this answer runs where the wizard lives;
                            // this ends the ShowDialog call below.
                            wizardForm.Close();
                            return true;
                        });
                        return true;
                    });
                    return true;
                });
                return true;
            });
            m_fixture.Ui(() => Task.FromResult(wizardForm.ShowDialog()), 180);

            // The expected texts come from the UI assembly's Strings resources for the current UI
            // culture, so both messages are compared exactly.
            Assert.Equal(Text("DatabaseIsNotProvided"), noDatabase);
            Assert.Equal(Text("DestinationFilenameIsNotProvided"), noDestination);
        }

        /// <summary>
        /// Depth-first search over the child controls that returns the first WinForms Button with
        /// this text. It returns null when there is none, and the callers' PerformClick then throws
        /// NullReferenceException.
        /// </summary>
        static Button FindButton(Control parent, string text)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is Button button && button.Text == text)
                    return button;
                var found = FindButton(control, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Looks the key up in the Strings resources embedded in the assembly that holds
        /// BackupWizardForm.
        /// </summary>
        static string Text(string key) => new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(BackupWizardForm).Assembly).GetString(key);

        [Fact]
        public void Step7_EditingTheStoredJobShowsItsOptionsAndStoresTheChanges()
        {
            // Needs the scheduled Sales job stored by Step2, which runs first under the name
            // ordering.
            var stored = StoredJob("Sales");
            bool? differentialShown = null;
            string databasesShown = null;
            Run(wizard =>
            {
                // The shown values are read before anything is changed, so they reflect what the
                // edit-mode wizard loaded from the stored job.
                differentialShown = Field<ComboBoxEdit>(wizard, "cmbBackupType").SelectedIndex == 1;
                databasesShown = Field<ButtonEdit>(wizard, "tbDatabases").Text;
                Field<CheckEdit>(wizard, "chkCopyOnly").Checked = true;
                Field<ComboBoxEdit>(wizard, "cmbBackupType").SelectedIndex = 0;
                // No databases are chosen here, because the edit-mode wizard already shows the
                // job's own database.
                PressOk(wizard);
            }, m_fixture.Ui(() => Task.FromResult(new BackupWizardForm(stored) { EditMode = true })));

            Assert.True(differentialShown);
            Assert.Equal("Sales", databasesShown);
            var changed = StoredJob("Sales");
            // The same Id, together with StoredJob's Single, shows the job was changed in place
            // and no second scheduled Sales job was added.
            Assert.Equal(stored.Id, changed.Id);
            Assert.Equal(BackupType.Full, ((BackupCommand)changed.Command).BackupType);
            Assert.True(((BackupCommand)changed.Command).CopyOnly);
        }
    }
}
