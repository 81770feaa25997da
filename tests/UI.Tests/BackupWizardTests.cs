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
        readonly bool m_hadRepository, m_hadServer;

        public BackupWizardSetup(UiFixture fixture)
        {
            m_fixture = fixture;
            m_hadRepository = File.Exists(Utils.CrdConnectionFile);
            var crd = fixture.Connection("");
            if (!m_hadRepository)
            {
                using (var master = new DatabaseConnection(fixture.Connection("master")))
                {
                    master.Connect();
                    if (!master.DatabaseExists(Utils.CRD_NAME))
                        Assert.True(CrdInstaller.CreateDatabase(crd));
                }
                Assert.True(CrdInstaller.SaveConfig(crd));
                XController.Instance.UpdateCrdConnection();
                // As the console's start brings it to its version (MainForm.Start).
                if (!XController.CheckCRDVersion())
                    XController.AddCRDColumn("UpgradeCRD_1");
                var upgradable = typeof(XController).Assembly.GetType("SelsaRen.Backup.UI.Upgrade.UpgradableCentralRepository");
                if ((bool)upgradable.GetMethod("NeedUpgrade").Invoke(null, null))
                    upgradable.GetMethod("Upgrade").Invoke(Activator.CreateInstance(upgradable, true), null);
            }
            m_hadServer = XController.Instance.GetAllRegisteredAgents().Count > 0;
            if (!m_hadServer)
                XController.Instance.RegisterOrUpdateInstance(fixture.Connection(""));
            UIServiceHandler.Instance.Start();
            XController.Instance.SaveConsoleAddress();
            using (var master = new DatabaseConnection(fixture.Connection("master")))
            {
                master.Connect();
                foreach (string name in Databases.Where(d => !master.DatabaseExists(d)))
                {
                    master.ExecuteNonQuery($"CREATE DATABASE [{name}]");
                    master.ExecuteNonQuery($"ALTER DATABASE [{name}] SET RECOVERY FULL");
                }
            }
            Folder = Path.Combine(fixture.Folder, "Backup");
            Directory.CreateDirectory(Folder);
            SelsaRen.Backup.UI.Settings.Default.BackupPath = Folder;
            Explorer = fixture.Ui(async () =>
            {
                var explorer = new ServerExplorer();
                await explorer.RefreshServers();
                return explorer;
            });
        }

        public static readonly string[] Databases = { "Sales", "Stock" };

        /// <summary>The default backup folder of the Options (the wizard's first destination is made in it).</summary>
        public string Folder { get; }

        public ServerExplorer Explorer { get; }

        public void Dispose()
        {
            if (!m_hadServer)
                XController.Instance.UnregisterAgent(new SqlInstanceAddress(m_fixture.Server));
            if (!m_hadRepository)
            {
                File.Delete(Utils.CrdConnectionFile);
                using (var master = new DatabaseConnection(m_fixture.Connection("master")))
                {
                    master.Connect();
                    master.ExecuteNonQuery($"ALTER DATABASE [{Utils.CRD_NAME}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE");
                    master.ExecuteNonQuery($"DROP DATABASE [{Utils.CRD_NAME}]");
                }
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

        static T Field<T>(object owner, string name) => UiFixture.Field<T>(owner, name);

        /// <summary>Chooses the server and the databases (through the database selector) in the open wizard.</summary>
        void ChooseServerAndDatabases(BackupWizardForm wizard, params string[] databases)
        {
            Field<ComboBoxEdit>(wizard, "cmbSqlServer").SelectedIndex = 0;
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
                if (!(form is BackupWizardForm open) || Field<ComboBoxEdit>(open, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                fill(open);
                m_fixture.Answer(next =>
                {
                    if (!(next is TaskExcutionForm taskForm) || !Field<SimpleButton>(taskForm, "btnClose").Enabled)
                        return false;
                    tasks = Field<List<BackupTask>>(taskForm, "m_tasks");
                    Field<SimpleButton>(taskForm, "btnClose").PerformClick();
                    return true;
                });
                return true;
            });
            var explorer = m_setup.Explorer;
            var result = m_fixture.Ui(() =>
            {
                var shown = wizard ?? new BackupWizardForm();
                shown.ServerExplorer = explorer;
                return Task.FromResult(shown.ShowDialog());
            }, 180);
            Assert.Equal(DialogResult.OK, result);
            // OK refreshes the explorer's servers; the next wizard lists them once they are back.
            UiFixture.WaitFor(() => m_fixture.Ui(() => Task.FromResult(explorer.LoadedServers.Any(s => s.ConnectionState == AgentConnectionState.Active))), 60);
            return tasks;
        }

        void PressOk(BackupWizardForm wizard)
        {
            var ok = Field<SimpleButton>(wizard, "btnOk");
            foreach (var m in new[] { "ValidateData", "UpdateData" })
            ok.BeginInvoke(new Action(ok.PerformClick));
        }

        [Fact]
        public void Job1_FullBackupOfTwoDatabasesToDiskRunsNowThroughTheAgent()
        {
            Assert.Single(m_fixture.Ui(() => Task.FromResult(m_setup.Explorer.LoadedServers)));
            var tasks = Run(wizard =>
            {
                ChooseServerAndDatabases(wizard, BackupWizardSetup.Databases);
                m_fixture.Answer(form =>
                {
                    if (form != wizard || Field<ButtonEdit>(wizard, "tbDatabases").Text.Length == 0)
                        return false;
                    Field<CheckEdit>(wizard, "rbUseCompression").Checked = true;
                    Field<CheckEdit>(wizard, "chkVerifyBackupWhenFinished").Checked = true;
                    PressOk(wizard);
                    return true;
                });
            });

            Assert.Equal(2, tasks.Count);
            Assert.All(tasks, t => Assert.Equal(BackupTaskStatus.Success, t.Status));
            foreach (string database in BackupWizardSetup.Databases)
                Assert.Single(Directory.GetFiles(m_setup.Folder, database + "_*.bak"));
        }

        /// <summary>The stored backup job of the database (the schedule job's).</summary>
        static JobInfo StoredJob(string database) =>
            XController.Instance.GetJobs().Single(j => (j.Command as BackupCommand)?.DatabaseName == database && j.Schedule != null);

        [Fact]
        public void Job2_ScheduledBackupIsStoredAndTheAgentRunsItAtItsTime()
        {
            var tasks = Run(wizard =>
            {
                ChooseServerAndDatabases(wizard, "Sales");
                m_fixture.Answer(form =>
                {
                    if (form != wizard || Field<ButtonEdit>(wizard, "tbDatabases").Text.Length == 0)
                        return false;
                    Field<ComboBoxEdit>(wizard, "cmbBackupType").SelectedIndex = 1;
                    Field<Schedule>(wizard, "schedule").ScheduleInfo = new OneTimeSchedule(DateTime.Now.AddSeconds(20));
                    PressOk(wizard);
                    return true;
                });
            });

            Assert.Equal(BackupTaskStatus.Success, tasks.Single().Status);
            var job = StoredJob("Sales");
            Assert.Equal(BackupType.Differential, ((BackupCommand)job.Command).BackupType);
            UiFixture.WaitFor(() => XController.Instance.GetAlerts(new AlertFilter { JobInfoId = job.Id }).Any(a => a.Result == JobResult.Success), 90);
            Assert.Single(Directory.GetFiles(m_setup.Folder, "Sales_*Diff*.bak"));
        }

        [Fact]
        public void Job6_WithoutDatabaseOrDestinationTheWizardSaysSoAndStaysOpen()
        {
            string noDatabase = null, noDestination = null;
            var wizardForm = m_fixture.Ui(() => Task.FromResult(new BackupWizardForm { ServerExplorer = m_setup.Explorer }));
            m_fixture.Answer(form =>
            {
                if (form != wizardForm || Field<ComboBoxEdit>(wizardForm, "cmbSqlServer").Properties.Items.Count == 0)
                    return false;
                Field<ComboBoxEdit>(wizardForm, "cmbSqlServer").SelectedIndex = 0;
                var message = m_fixture.AnswerMessage();
                PressOk(wizardForm);
                m_fixture.Answer(next =>
                {
                    if (next != wizardForm)
                        return false;
                    noDatabase = message();
                    ChooseServerAndDatabases(wizardForm, "Sales");
                    m_fixture.Answer(again =>
                    {
                        if (again != wizardForm || Field<ButtonEdit>(wizardForm, "tbDatabases").Text.Length == 0)
                            return false;
                        var grid = Field<DestinationGrid>(wizardForm, "backupDestinationGrid");
                        grid.GridViewHelper.GridView.SelectAll();
                        FindButton(grid, "Delete").PerformClick();
                        var second = m_fixture.AnswerMessage();
                        PressOk(wizardForm);
                        m_fixture.Answer(last =>
                        {
                            if (last != wizardForm)
                                return false;
                            noDestination = second();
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

            Assert.Equal(Text("DatabaseIsNotProvided"), noDatabase);
            Assert.Equal(Text("DestinationFilenameIsNotProvided"), noDestination);
        }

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

        static string Text(string key) => new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(BackupWizardForm).Assembly).GetString(key);

        [Fact]
        public void Job7_EditingTheStoredJobShowsItsOptionsAndStoresTheChanges()
        {
            var stored = StoredJob("Sales");
            bool? differentialShown = null;
            string databasesShown = null;
            Run(wizard =>
            {
                differentialShown = Field<ComboBoxEdit>(wizard, "cmbBackupType").SelectedIndex == 1;
                databasesShown = Field<ButtonEdit>(wizard, "tbDatabases").Text;
                Field<CheckEdit>(wizard, "chkCopyOnly").Checked = true;
                Field<ComboBoxEdit>(wizard, "cmbBackupType").SelectedIndex = 0;
                PressOk(wizard);
            }, m_fixture.Ui(() => Task.FromResult(new BackupWizardForm(stored) { EditMode = true })));

            Assert.True(differentialShown);
            Assert.Equal("Sales", databasesShown);
            var changed = StoredJob("Sales");
            Assert.Equal(stored.Id, changed.Id);
            Assert.Equal(BackupType.Full, ((BackupCommand)changed.Command).BackupType);
            Assert.True(((BackupCommand)changed.Command).CopyOnly);
        }
    }
}
