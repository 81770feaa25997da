/*
 * Drives the console's main window through the shared UI fixture in a fixed order of steps, and
 * each step leaves state that later ones rely on: the repository connection file, the registered
 * agents and the one MainForm held in a static field. All work on controls runs on the fixture's
 * UI thread through m_fixture.Ui. Dialogs are answered by handlers queued beforehand with Answer
 * and AnswerMessage. A handler returns false to pass over a form it does not want and true once it
 * has acted. The handlers are queued before the click that opens a modal dialog, because that
 * click does not return while the dialog is open. Results are then polled from the test thread
 * with WaitFor.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Communication.Utils;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Common.UI.Controls;
using Xunit;

namespace UI.Tests
{
    /// <summary>
    /// The console's start and its jobs as a user runs them from the main window, in order: it opens without a
    /// repository, connects (installs) one, edits that connection, adds, edits and removes servers in the
    /// explorer, and receives the agent's calls.
    /// </summary>
    [Collection("UI")]
    [TestCaseOrderer("UI.Tests.ByNameOrderer", "UI.Tests")]
    public class ConsoleTests
    {
        /// <summary>
        /// Static because xUnit makes a new instance for each fact, while every step must drive the
        /// same window.
        /// </summary>
        static MainForm s_main;
        readonly UiFixture m_fixture;

        public ConsoleTests(UiFixture fixture)
        {
            m_fixture = fixture;
        }

        /// <summary>
        /// Built and shown on the UI thread on first use, then reused from the static field.
        /// </summary>
        MainForm Main => s_main ?? (s_main = m_fixture.Ui(() =>
        {
            var form = new MainForm();
            form.Show();
            return Task.FromResult(form);
        }));

        /// <summary>The main window's server explorer (the window is made outside the UI work that uses it).</summary>
        ServerExplorer Explorer => Main.ServerExplorer;

        /// <summary>A text of the console's Strings.resx.</summary>
        static string Text(string key) => new System.Resources.ResourceManager("SelsaRen.Backup.UI.Properties.Strings", typeof(MainForm).Assembly).GetString(key);

        /// <summary>
        /// Reads the page's Visible on the UI thread.
        /// </summary>
        bool PageVisible(string page)
        {
            // Read before entering Ui, so that the lazy creation in Main is not nested inside this
            // UI call.
            var main = Main;
            return m_fixture.Ui(() => Task.FromResult(UiFixture.Field<RibbonPage>(main, page).Visible));
        }

        void WaitConnected(bool connected)
        {
            // Connected means Home is shown and Connect is hidden, and not connected means the
            // reverse. Both pages are checked together until they match, with 60 passed as
            // WaitFor's limit.
            UiFixture.WaitFor(() => PageVisible("rpHome") == connected && PageVisible("rpConnect") == !connected, 60);
        }

        /// <summary>Fills the connection dialog and presses OK.</summary>
        void AnswerConnection(string server, string password, bool rememberPassword = false)
        {
            m_fixture.Answer(form =>
            {
                // Passes over other forms, and also over this dialog while OK is disabled, so the
                // fields are filled only once the dialog accepts input.
                if (!(form is AddSqlServerConnectionForm dialog) || !UiFixture.Field<Control>(dialog, "btnOk").Enabled)
                    return false;
                var editor = UiFixture.Field<SqlServerDatasourceEditor>(dialog, "sqlServerDatasourceEditor");
                editor.ServerName = server;
                // Trusted connection is switched off so that the login and password given here are
                // used.
                editor.TrustedConnection = false;
                editor.Login = UiFixture.Login;
                editor.Password = password;
                // This flag is later read back as InstanceAddress.RememberPassword in Step3 and
                // Step8.
                editor.StoreEncryptedPassword = rememberPassword;
                // Clicked after this answer returns: OK may show a message before it awaits anything.
                dialog.BeginInvoke(new Action(() => UiFixture.Field<Button>(dialog, "btnOk").PerformClick()));
                return true;
            });
        }

        void Click(string item)
        {
            var main = Main;
            // BarItem clicks must run on the UI thread, so the click goes through Ui like every
            // other control access.
            m_fixture.Ui(() => UiFixture.Field<BarItem>(main, item).PerformClick());
        }

        [Fact]
        public void Step1_WithoutRepositoryOnlyConnectShows()
        {
            // The first step runs before anything is connected, so only Connect may be visible.
            WaitConnected(false);
            foreach (string page in new[] { "rpConfiguration", "rpActivities", "rpSchedules", "rpHistory", "rpStatistics" })
                Assert.False(PageVisible(page));
        }

        [Fact]
        public void Step2_ConnectInstallsRepositoryAfterAWrongPasswordIsRefused()
        {
            // Two dialog answers are queued in order: the wrong password first, then the message
            // that refuses it, then the right password. The one click on Connect meets them one
            // after the other.
            AnswerConnection(m_fixture.Server, "wrong");
            var refused = m_fixture.AnswerMessage();
            AnswerConnection(m_fixture.Server, UiFixture.Password);
            Click("btnConnectToCrd");

            // refused() is called only after the click, so it returns the message that was
            // actually shown: the resource format filled with the server name.
            Assert.Equal(string.Format(Text("InvalidConnectionToSqlServer"), m_fixture.Server), refused());
            WaitConnected(true);
            foreach (string page in new[] { "rpConfiguration", "rpActivities", "rpSchedules", "rpHistory", "rpStatistics" })
                Assert.True(PageVisible(page));
            // Reads the connection back from the encrypted file, so the check covers what was
            // persisted and not only the live state.
            var saved = GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile);
            Assert.Equal(Utils.CRD_NAME, saved.Database);
            // The agents report jobs to the address the console wrote on Connect (no restart).
            Assert.Equal(Environment.MachineName, new CentralRepository(saved).GetConsoleAdress());
            // The repository is brought to this console's version (Upgrade/UpgradableCentralRepository).
            UiFixture.WaitFor(() => new CentralRepository(saved).GetVersion() == 7);
        }

        [Fact]
        public void Step3_CentralRepositoryConnectionIsEdited()
        {
            // Cancelled at the question, the edit leaves the repository's connection as it was.
            AnswerConnection(m_fixture.Server, UiFixture.Password, rememberPassword: true);
            // Step2 did not store the password, so after Cancel RememberPassword must still be
            // false.
            var cancelled = m_fixture.AnswerMessage(DialogResult.Cancel);
            Click("btnCentralRepository");
            cancelled();
            Assert.False(XController.Repository.ConnectionInfo.InstanceAddress.RememberPassword);

            // The password is kept this time.
            AnswerConnection(m_fixture.Server, UiFixture.Password, rememberPassword: true);
            // The repository exists: it is used as it is.
            var question = m_fixture.AnswerMessage(DialogResult.Yes);
            Click("btnCentralRepository");

            // Step2 already installed the repository, so the question about using the existing
            // database is expected here.
            Assert.Equal(string.Format(Text("DatabaseAlreadyExistsDoYouWantToUseIt"), Utils.CRD_NAME), question());
            var saved = GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile);
            // Both the saved file and the live controller's connection must carry the new flag.
            Assert.True(saved.InstanceAddress.RememberPassword);
            Assert.True(XController.Instance.CrdConnection.InstanceAddress.RememberPassword);

            // Overwriting the repository on a server that cannot be reached fails without an exception.
            Assert.False(CrdInstaller.OverwriteDatabase(new SqlConnectionInfo(new SqlInstanceAddress("127.0.0.1,1"), Utils.CRD_NAME, saved.SqlParameters)));
        }

        [Fact]
        public void Step4_AddServerRefusesAWrongLogin()
        {
            // After the wrong login is refused, the dialog is still open, so it is cancelled;
            // otherwise AddServer would not return.
            AnswerConnection(m_fixture.Server, "wrong");
            var refused = m_fixture.AnswerMessage();
            CancelConnectionDialogAfter(refused);
            var explorer = Explorer;
            m_fixture.Ui(() => explorer.AddServer());

            Assert.Equal(Text("ProvidedSqlServerCredentialsAreIncorrect"), refused());
            // No agent is registered yet; Step5 is the first step to register one.
            Assert.Empty(XController.Instance.GetAllRegisteredAgents());
        }

        /// <summary>Cancels the connection dialog (queued after the answer to its message).</summary>
        void CancelConnectionDialogAfter(Func<string> message)
        {
            // Queued after the message answer, so it handles the dialog as it is offered once the
            // message has been closed.
            m_fixture.Answer(form =>
            {
                if (!(form is AddSqlServerConnectionForm dialog))
                    return false;
                UiFixture.Field<Button>(dialog, "btnCancel").PerformClick();
                return true;
            });
        }

        [Fact]
        public void Step5_AddServerRegistersTheInstanceAndShowsItsDatabases()
        {
            AnswerConnection(m_fixture.Server, UiFixture.Password);
            var explorer = Explorer;
            m_fixture.Ui(() => explorer.AddServer());

            // Waits until exactly one server is loaded, reading the collection on the UI thread.
            UiFixture.WaitFor(() => m_fixture.Ui(() => Task.FromResult(explorer.LoadedServers.Count == 1)), 60);
            var server = m_fixture.Ui(() => Task.FromResult(explorer.LoadedServers.Single()));
            Assert.Equal(AgentConnectionState.Active, server.ConnectionState);
            Assert.Contains(server.Databases, d => d.Name == "master");
            Assert.Contains(Utils.CRD_NAME, server.Databases.Select(d => d.Name));
            // The registered address equals the fixture's server; Step7 and Step9 rely on this.
            Assert.Equal(new SqlInstanceAddress(m_fixture.Server), XController.Instance.GetAllRegisteredAgents().Single());
        }

        [Fact]
        public void Step6_AgentCallsReachTheConsole()
        {
            // Starts the console's service so that the agent's calls can reach it.
            m_fixture.Ui(() => UIServiceHandler.Instance.Start());
            var executed = new TaskCompletionSource<OperationStatus>();
            var jobId = Guid.NewGuid();
            // Attached before ExecuteCommand so that a quick callback is not missed. Filtering on
            // jobId ignores notifications for other jobs.
            UIServiceHandler.Instance.OnNotifyCommandExecuted += (id, status) =>
            {
                if (id == jobId)
                    executed.TrySetResult(status);
            };
            var address = new SqlInstanceAddress(m_fixture.Server);
            var job = new JobInfo { InstanceAddress = address, Command = new ExecuteTSQLCommand { InstanceAddress = address, TSQLScript = "SELECT 1" } };

            XController.Instance.ExecuteCommand(jobId, job);

            // Waits up to 60000 ms; the message explains the failure if nothing arrives.
            Assert.True(executed.Task.Wait(60000), "the agent's call did not arrive");
            Assert.Equal(JobResult.Success, executed.Task.Result.Result);
        }

        [Fact]
        public void Step7_AddingTheSameServerTwiceIsRefused()
        {
            // The same server with the right password: now the refusal comes from the duplicate
            // check and not from the login.
            AnswerConnection(m_fixture.Server, UiFixture.Password);
            var refused = m_fixture.AnswerMessage();
            CancelConnectionDialogAfter(refused);
            var explorer = Explorer;
            m_fixture.Ui(() => explorer.AddServer());

            Assert.Equal(Text("SelectedSqlServerInstanceAlreadyAdded"), refused());
            // The refused add leaves the single agent from Step5 in place.
            Assert.Single(XController.Instance.GetAllRegisteredAgents());
        }

        [Fact]
        public void Step8_EditConnectionStoresTheNewOptions()
        {
            var address = new SqlInstanceAddress(m_fixture.Server);
            AnswerConnection(m_fixture.Server, UiFixture.Password, rememberPassword: true);
            var explorer = Explorer;
            // The servers are refreshed and awaited before editing, so the explorer has a server
            // to act on.
            m_fixture.Ui(async () =>
            {
                await explorer.RefreshServers();
                explorer.EditServerConnection();
            });

            // Polls the controller's stored connection until the remembered password shows up.
            UiFixture.WaitFor(() => XController.Instance.GetAgentConnectionInfo(address).InstanceAddress.RememberPassword);
        }

        [Fact]
        public void Step9_RemoveServerUnregistersIt()
        {
            // Yes to the uninstall prompt; the prompt text includes the instance address.
            var confirm = m_fixture.AnswerMessage(DialogResult.Yes);
            var explorer = Explorer;
            m_fixture.Ui(async () =>
            {
                await explorer.RefreshServers();
                explorer.RemoveServer();
            });

            Assert.Equal(string.Format(Text("UninstallAgentPrompt"), new SqlInstanceAddress(m_fixture.Server)), confirm());
            // Done only when the controller and the explorer both show no servers.
            UiFixture.WaitFor(() => XController.Instance.GetAllRegisteredAgents().Count == 0 && m_fixture.Ui(() => Task.FromResult(explorer.LoadedServers.Count == 0)));
        }
    }
}
