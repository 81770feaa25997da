using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using SelsaRen.Backup.Agent;
using SelsaRen.Backup.Communication;
using SelsaRen.Backup.Communication.Utils;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using Xunit;

namespace Agent.Tests
{
    /// <summary>The console's calls on the agent service over net.tcp.</summary>
    [Collection("Agent")]
    public class AgentServiceTests
    {
        readonly AgentFixture f;

        /// <summary>
        /// xUnit builds the fixture once for the whole collection and passes the same instance to
        /// each test class.
        /// </summary>
        public AgentServiceTests(AgentFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void Agent_service_answers_ping_version_connection_tests_and_takes_the_repository()
        {
            using (var client = f.Client())
            {
                // This has the same address, database and login as the fixture's Connection but
                // the wrong password, so TestConnection has to return false for it instead of
                // throwing.
                var wrongPassword = new SqlConnectionInfo(f.Address, "master", new SqlConnectionParams(SqlServerAuthentication.SqlServer, new LoginInfo("sa", "wrong")));

                Assert.True(client.Ping());
                Assert.Equal(typeof(AgentServiceHandler).Assembly.GetName().Version, client.GetVersion());
                Assert.True(client.TestConnection(f.Connection("master")));
                Assert.False(client.TestConnection(wrongPassword));
                // The write time is read before the call, so the strict comparison that follows
                // can show that SyncCrdConnection rewrote the file. The fixture's constructor has
                // already written it once.
                DateTime written = File.GetLastWriteTimeUtc(MainManager.CrdConnectionPath);
                client.SyncCrdConnection(f.Crd);
                Assert.True(File.GetLastWriteTimeUtc(MainManager.CrdConnectionPath) > written);
            }
        }

        [Fact]
        public void Console_browses_the_instance_and_its_folders_through_the_agent()
        {
            using (var client = f.Client())
            {
                // The folder sits under the fixture's per-run folder, which Dispose deletes along
                // with everything in it.
                string folder = Path.Combine(f.Folder, "browse");

                Assert.Contains(Utils.CRD_NAME, client.GetDatabaseNames(f.Address));
                Assert.Contains(client.GetServerInfo(f.Address).Databases, database => database.Name == "master");
                Assert.NotNull(client.CreateFolder(f.Address, folder));
                // The listing of f.Folder on disk has to include the folder that was just created,
                // matched by its full path.
                Assert.Contains(client.ExtractFilesAndFolders(f.Address, SearchLocation.Disk, f.Folder, null, true, false), item => item.Path == folder);
                Assert.True(client.CheckFilepath(f.Address, folder));
                Assert.False(client.IsAzure(f.Connection("master")));
                Assert.False(client.IsAzureVM(f.Address));
                Assert.Empty(client.ReturnLinkedServers(f.Address));
                // GetLogFile returns its bytes through the out parameter, and the test asks for
                // both a true result and a non-empty log.
                Assert.True(client.GetLogFile(out byte[] log) && log.Length > 0);
            }
        }

        [Fact]
        public void Backup_history_and_disk_usage_come_from_the_instance()
        {
            using (var client = f.Client())
            {
                // msdb keeps the history of databases of the same name dropped earlier.
                string database = "History_" + Guid.NewGuid().ToString("N");
                f.CreateDatabase(database);
                var backup = new BackupCommand { Database = new DatabaseInfo { Name = database, Address = f.Address }, Destinations = new[] { Path.Combine(f.Folder, database + ".bak") } };
                Assert.Equal(JobResult.Success, client.ExecuteCommandSync(f.Job(backup)).Result);

                // The name is new to msdb, so exactly one backup, the one just taken, should be
                // found here and in the two calls below. The full-backup count of 1 rests on the
                // same fact.
                Assert.Single(client.GetBackupHistory(f.Address, database));
                // A window of one hour either side of now contains the backup that was just taken.
                Assert.Single(client.GetBackupHistoryDateTime(f.Address, database, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1)));
                Assert.Contains(client.GetBackupHistoryFileGroup(f.Address, database), file => file.FileType == FileType.SqlServerDataFile);
                Assert.Contains(client.GetServerHistory(f.Address, null, null), item => item.DatabaseName == database);
                Assert.Equal(1, client.ExtractDatabaseBackupDiskUsageInfo(f.Address, database, null, null).FullDatabaseNumberOfBackups);
            }
        }

        [Fact]
        public void A_backup_is_loaded_as_a_database_whose_tables_are_listed_and_extended()
        {
            using (var client = f.Client())
            {
                // The fixed name is safe because the fixture drops every non-system database when
                // it starts, and no other test uses this name.
                f.CreateDatabase("Objects");
                string file = Path.Combine(f.Folder, "Objects.bak");
                // The backup is made with plain T-SQL through the fixture, so of the calls under
                // test only LoadObject and the ones after it go through the agent.
                f.Execute("master", $"BACKUP DATABASE [Objects] TO DISK = '{file}'");

                Assert.True(client.LoadObject(f.Address, file, f.Folder, "Objects_loaded"));
                // CreateDatabase makes exactly one table, so the list holds just that one
                // schema-qualified name.
                Assert.Equal(new[] { "dbo.Customer" }, client.ReturnTables(f.Address, "Objects_loaded"));
                Assert.True(client.AddColumn(f.Address, "Objects_loaded", "Customer", "Note", "NVARCHAR(20)"));
            }
        }

        /// <summary>
        /// InstanceContextMode.Single lets ServiceHost wrap this one existing object. Because of
        /// that, the test reads Status from the same instance the agent calls into.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        class ConsoleReceiver : IUI
        {
            public OperationStatus Status;
            public bool Ping() => true;
            public void UpdateJobStatus(int jobId, JobStatus status) { }
            /// <summary>
            /// Reports with an in-progress result are ignored, so the wait below ends only once a
            /// final result has arrived.
            /// </summary>
            public void NotifyCommandExecuted(Guid jobId, OperationStatus status) { if (status.Result != JobResult.InProgress) Status = status; }
        }

        [Fact]
        public void ExecuteCommand_reports_its_result_to_the_console()
        {
            using (var client = f.Client())
            {
                // The console address is stored in the repository before the job runs. The
                // endpoint below listens on this machine at the UI port and address that
                // ServiceUtils defines.
                f.Repository.SetConsoleAddress(Environment.MachineName);
                var console = new ConsoleReceiver();
                var host = new ServiceHost(console);
                host.AddServiceEndpoint(typeof(IUI), AgentServer.GetTcpBinding(), $"net.tcp://{Environment.MachineName}:{ServiceUtils.UI_SERVER_PORT}/{ServiceUtils.UI_SERVER_ADDRESS}");
                host.Open();
                try
                {
                    // The test waits for the callback below rather than using anything
                    // ExecuteCommand returns.
                    client.ExecuteCommand(Guid.NewGuid(), f.Job(new ExecuteTSQLCommand { InstanceAddress = f.Address, TSQLScript = "SELECT 1" }));

                    AgentFixture.WaitFor(() => console.Status != null);
                    Assert.Equal(JobResult.Success, console.Status.Result);
                    Assert.Empty(client.GetAllBackupRestore(f.Address));
                    Assert.Empty(client.GetProcessID(f.Address, "master"));
                }
                finally
                {
                    // Closing the host in finally frees the UI port even when an assertion fails.
                    host.Close();
                }
            }
        }
    }
}
