/*
 * UI tests that run the console against SQL Server repositories they create and drop. Each test
 * builds a repository from the console's own embedded script and writes its connection to the
 * console's encrypted connection file before opening any window. The test then drives the upgrade
 * window, the agent install form or the Resources tab on the fixture's UI thread, and reads the
 * results from grids, message boxes and zip files. Dispose undoes this shared state: it closes the
 * main window, restores or deletes the connection file, then drops the test's database.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Win32;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Common.UI;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The repository upgrade at connect, the upgrade window with the agent updater, the agent's install form and the
    /// Resources tab. Each test works on a repository of its own (named in crdconnection.dat as the console names
    /// it) and puts the console's connection back afterwards, so the other UI tests find what they left.
    /// </summary>
    [Collection("UI")]
    public class UpgradeAndResourcesTests : IDisposable
    {
        const string UpdaterService = "SelsaRenBackupAgentUpdater";
        readonly UiFixture m_fixture;
        /// <summary>
        /// The connection file's bytes from before the test, or null when there was no file;
        /// Dispose writes them back or deletes the file.
        /// </summary>
        readonly byte[] m_savedConnectionFile;
        /// <summary>
        /// Set only by UseRepository; while it is null, Dispose makes no connection change and
        /// drops nothing.
        /// </summary>
        string m_database;
        /// <summary>
        /// Set by OpenMainForm so Dispose can close the window even when an assertion failed.
        /// </summary>
        MainForm m_main;

        public UpgradeAndResourcesTests(UiFixture fixture)
        {
            m_fixture = fixture;
            if (File.Exists(Utils.CrdConnectionFile))
                m_savedConnectionFile = File.ReadAllBytes(Utils.CrdConnectionFile);
        }

        /// <summary>
        /// Makes a repository with the console's script (at version 1: without crd_version, its version row 1) and
        /// points the console at it.
        /// </summary>
        SqlConnectionInfo UseRepository(string database, bool version1)
        {
            m_database = database;
            // Every bracketed occurrence of the console's repository name is replaced, so the
            // script creates and fills the test's database instead of the real one.
            string script = new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Resources", typeof(MainForm).Assembly)
                .GetString("SelsaRenBackupCentralRepository").Replace("[" + Utils.CRD_NAME + "]", "[" + database + "]");
            if (version1)
                script = script.Replace(",\r\n    [crd_version] INT NULL", "") + "\r\nGO\r\nINSERT INTO [dbo].[version] ([app_version]) VALUES (1)";
            using (var master = new DatabaseConnection(m_fixture.Connection("master")))
            {
                master.Connect();
                master.ExecuteScript(script);
            }
            var connection = m_fixture.Connection(database);
            // The console reads its repository only from this encrypted file; UpdateCrdConnection
            // makes the running controller pick up the new target.
            GenericDataContractSerializer.SerializeEncryptedSingle(connection, Utils.CrdConnectionFile);
            XController.Instance.UpdateCrdConnection();
            return connection;
        }

        /// <summary>Opens the main window as the program does (its start connects to the repository).</summary>
        MainForm OpenMainForm()
        {
            return m_main = m_fixture.Ui(() =>
            {
                var form = new MainForm();
                form.Show();
                return Task.FromResult(form);
            });
        }

        /// <summary>
        /// Gives null on an empty grid instead of reading row 0, so polling comparisons stay false
        /// while the grid is still loading.
        /// </summary>
        static object Cell(GridView view, string column) => view.RowCount > 0 ? view.GetRowCellValue(0, column) : null;

        [Fact]
        public void Step1_RepositoryAtVersion1IsUpgradedWhenTheConsoleConnects()
        {
            var connection = UseRepository("SelsaRenBackupCRD_v1", version1: true);
            var repository = new CentralRepository(connection);
            var logBackup = new BackupCommand { BackupComponent = BackupComponent.TlogBackup, BackupType = BackupType.FullDatabase };
            // Both the job and the policy carry a transaction-log backup with BackupType
            // FullDatabase; the upgrade is expected to change both to Copy.
            int jobId = repository.AddOrUpdateJobInfo(new JobInfo { InstanceAddress = new SqlInstanceAddress(m_fixture.Server), Command = logBackup }).Id;
            int policyId = repository.AddOrUpdatePolicy(new BackupPolicy { Name = "Logs", Command = logBackup }).Id;

            OpenMainForm();

            // Polls for up to 120 seconds because the upgrade runs from the window's start and not
            // from OpenMainForm's return; the schema reaches version 7 with crd_version 2.
            UiFixture.WaitFor(() => repository.GetVersion() == 7, 120);
            using (var database = new DatabaseConnection(connection))
            {
                database.Connect();
                Assert.Equal(2, Convert.ToInt32(database.ExecuteScalar("SELECT crd_version FROM dbo.version")));
            }
            Assert.Equal(BackupType.Copy, ((BackupCommand)repository.GetJob(jobId).Command).BackupType);
            Assert.Equal(BackupType.Copy, repository.GetPolicy(policyId).Command.BackupType);
        }

        [Fact]
        public void Step2_UpgradeWindowStartsAndStopsTheAgentThroughTheUpdater()
        {
            // Registers the master database's connection as an agent, so the upgrade window's grid
            // has one row for this server.
            new CentralRepository(UseRepository("SelsaRenBackupCRD_agents", version1: false)).AddOrUpdateAgent(m_fixture.Connection("master"));
            string updater = typeof(SelsaRen.Backup.AgentUpdater.ServiceUtils).Assembly.Location;
            // Writes the updater's service entry into the registry, where the upgrade window looks
            // up the updater.
            using (var service = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Services\" + UpdaterService))
            {
                service.SetValue("ServiceName", UpdaterService);
                service.SetValue("ImagePath", updater);
            }
            string updaterLock = Path.Combine(Path.GetTempPath(), UpdaterService + ".lock");
            // mono-service writes the daemon's process id to the lock file (-l), which the finally
            // block reads to kill it.
            Process.Start("mono-service", $"-l:{updaterLock} -d:{Path.GetDirectoryName(updater)} {Path.GetFileName(updater)}").WaitForExit();
            try
            {
                // PingUpdater can throw while the daemon is still starting; the exception counts
                // as not yet up.
                UiFixture.WaitFor(() => { try { return SelsaRen.Backup.UI.Upgrade.AgentUpdaterController.PingUpdater(m_fixture.Server); } catch { return false; } }, 60);
                var form = m_fixture.Ui(() =>
                {
                    var upgrade = new AutomaticUpgradeForm();
                    upgrade.Show();
                    return Task.FromResult(upgrade);
                });
                var view = UiFixture.Field<GridView>(form, "gridViewAgents");
                // Both helpers marshal onto the UI thread, because grid cells and button clicks
                // must not be touched from the test thread.
                Func<string> agentState = () => m_fixture.Ui(() => Task.FromResult(Cell(view, "AgentRunningString") as string));
                Action<string> click = button => m_fixture.Ui(() => UiFixture.Field<Button>(form, button).PerformClick());

                UiFixture.WaitFor(() => agentState() == "Running", 60);
                Assert.Equal(m_fixture.Server, m_fixture.Ui(() => Task.FromResult(Cell(view, "Machine"))));
                Assert.Equal("Running", m_fixture.Ui(() => Task.FromResult(Cell(view, "UpdaterRunningString"))));

                click("btnStopAgent");
                UiFixture.WaitFor(() => agentState() == "Not running", 60);
                // Stopping the agent must also remove its lock file in the temp directory.
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "SelsaRenBackupAgent.lock")));
                // The agent answers a few seconds after its service runs: its state shows on Refresh.
                click("btnStartAgent");
                UiFixture.WaitFor(() => XController.Instance.Ping(m_fixture.Server), 90);
                click("btnRefresh");
                UiFixture.WaitFor(() => agentState() == "Running", 60);

                click("btnStopAgent");
                UiFixture.WaitFor(() => agentState() == "Not running", 60);
                // With the agent stopped, the auto-fix button has to bring it back, as Start did
                // above.
                click("btnAutoFix");
                UiFixture.WaitFor(() => XController.Instance.Ping(m_fixture.Server), 90);
                click("btnRefresh");
                UiFixture.WaitFor(() => agentState() == "Running", 60);
                m_fixture.Ui(() => form.Close());
            }
            finally
            {
                // Kills the updater whether or not the test passed; the agent is restarted because
                // the following tests need it to answer.
                if (File.Exists(updaterLock))
                    Process.Start("kill", File.ReadAllText(updaterLock).Trim()).WaitForExit();
                if (!XController.Instance.Ping(m_fixture.Server))
                    m_fixture.StartAgent();
            }
        }

        [Fact]
        public void Step3_InstallFormReportsTheInstallersFailure()
        {
            // Handlers are registered before ShowDialog, because the dialog blocks the UI call
            // until one of them closes it.
            m_fixture.Answer(form =>
            {
                if (!(form is InstallBackupAgentForm))
                    return false;
                UiFixture.Field<Control>(form, "txtUsername").Text = "backup";
                UiFixture.Field<Control>(form, "txtPassword").Text = "secret";
                // BeginInvoke queues the click to run after the handler returns, so the install
                // starts inside the dialog's own message loop.
                form.BeginInvoke(new Action(() => UiFixture.Field<Button>(form, "btnInstall").PerformClick()));
                return true;
            });
            // Captures the installer's error message box; calling failure() gives its text.
            var failure = m_fixture.AnswerMessage();
            m_fixture.Answer(form =>
            {
                if (!(form is InstallBackupAgentForm))
                    return false;
                // The second handler meets the form again after the failure and cancels it, which
                // makes ShowDialog return Cancel.
                UiFixture.Field<Button>(form, "btnCancel").PerformClick();
                return true;
            });

            var result = m_fixture.Ui(() => Task.FromResult(new InstallBackupAgentForm(m_fixture.Server).ShowDialog()));

            // The agent's setup program (a Windows installer) is not part of this repository.
            Assert.Contains("SelsaRenBackupAgent.exe", failure());
            Assert.Equal(DialogResult.Cancel, result);
        }

        [Fact]
        public void Step4_AboutActivateAndSendLogs()
        {
            new CentralRepository(UseRepository("SelsaRenBackupCRD_resources", version1: false)).AddOrUpdateAgent(m_fixture.Connection("master"));
            // Calls the program's private static InitializeLogging, which MainForm alone does not
            // run, so that log files exist for Send logs to collect.
            typeof(MainForm).Assembly.GetType("SelsaRen.Backup.UI.Program").GetMethod("InitializeLogging", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            var main = OpenMainForm();
            var page = m_fixture.Ui(() => Task.FromResult(UiFixture.Field<ResourcesTab>(main, "m_resourcesTab").ResourcePage));
            // Searches every group's item links by caption; First throws if no link has that
            // caption.
            Action<string> click = caption => m_fixture.Ui(() => page.Groups.SelectMany(g => g.ItemLinks).First(l => l.Caption == caption).Item.PerformClick());

            var about = m_fixture.AnswerMessage();
            click("About");
            Assert.Contains("Not activated", about());
            // The count of 1 comes from the single agent added above.
            Assert.Contains("Registered agents: 1", about());
            var activation = m_fixture.AnswerMessage();
            click("Activate");
            Assert.Equal("Not activated", activation());

            // An address that does not answer: no network.
            Settings.Default.InternetCheckAddress = "192.0.2.1";
            var noNetwork = m_fixture.AnswerMessage();
            click("Send logs");
            // The expected text is read from the console's string resources, so the check holds in
            // whatever language they are written.
            Assert.Equal(new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(MainForm).Assembly).GetString("NoInternetConnection"), noNetwork());

            // Uses the test server as the check address so the internet check passes and the send
            // form opens.
            Settings.Default.InternetCheckAddress = m_fixture.Server;
            string zip = null;
            m_fixture.Answer(form =>
            {
                if (!(form is SelsaRen.Common.UI.Forms.SendLogsForm send))
                    return false;
                form.BeginInvoke(new Action(() =>
                {
                    form.Controls.OfType<Button>().First(b => b.Text == "Send").PerformClick();
                    // Reads the zip path after Send is clicked, because the form fills it only
                    // when the logs are packed.
                    zip = send.ZipFile;
                }));
                return true;
            });
            // No mail program here: the console names the zip to send.
            var sendMessage = m_fixture.AnswerMessage();
            click("Send logs");

            Assert.Contains(zip, sendMessage());
            // The agent's logs are a zip nested inside the sent zip; the log file is named with
            // this machine's name.
            using (var archive = ZipFile.OpenRead(zip))
            using (var agentLogs = new ZipArchive(archive.GetEntry("SelsaRenBackupAgentLogs.zip").Open()))
            {
                Assert.Contains(agentLogs.Entries, e => e.Name == $"SelsaRenBackupAgent_{Environment.MachineName}.log");
            }
        }

        public void Dispose()
        {
            // Closes the window first so it stops loading from the database about to be dropped.
            if (m_main != null)
                m_fixture.Ui(() => m_main.Close());
            if (m_database == null)
                return;
            // Without a connection before, the console keeps this one, which is dropped: it finds no repository.
            if (m_savedConnectionFile != null)
            {
                File.WriteAllBytes(Utils.CrdConnectionFile, m_savedConnectionFile);
                XController.Instance.UpdateCrdConnection();
            }
            else
                File.Delete(Utils.CrdConnectionFile);
            // Pooled connections from this process would otherwise keep sessions open on the
            // database and block the drop.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            using (var master = new DatabaseConnection(m_fixture.Connection("master")))
            {
                master.Connect();
                // The agent restarted in a test reads this repository too, and the closed window's loads may still run.
                UiFixture.WaitFor(() =>
                {
                    try
                    {
                        // SINGLE_USER WITH ROLLBACK IMMEDIATE ends other sessions; a SqlException
                        // means a session still holds the database, so the drop is retried.
                        master.ExecuteNonQuery($"ALTER DATABASE [{m_database}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE\r\nDROP DATABASE [{m_database}]");
                        return true;
                    }
                    catch (System.Data.SqlClient.SqlException)
                    {
                        return false;
                    }
                });
            }
        }
    }
}
