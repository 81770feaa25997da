using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using SelsaRen.Backup.Agent;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Communication.AgentServiceReference;
using SelsaRen.Backup.Communication.Utils;
using SelsaRen.Backup.Shared;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// The SQL Server stand-in (started by tests/run.sh) holds the central repository and the databases the
    /// jobs work on; the agent learns both the way it does in use: SyncCrdConnection, then the repository's agents.
    /// </summary>
    public sealed class AgentFixture : IDisposable
    {
        public readonly SqlInstanceAddress Address = new SqlInstanceAddress("127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "14330"));
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "AgentTests_" + Guid.NewGuid().ToString("N"));
        public readonly AgentServiceHandler Handler = new AgentServiceHandler();
        public readonly SqlConnectionInfo Crd;
        public readonly CentralRepository Repository;

        public AgentFixture()
        {
            Directory.CreateDirectory(Folder);
            Crd = Connection(Utils.CRD_NAME);
            using (var master = new DatabaseConnection(Connection("master")))
            {
                Assert.True(master.Connect(), "SQL Server stand-in not reachable");
                // Databases left by earlier runs on the same stand-in go first; the repository is made anew.
                foreach (string name in SqlUtils.GetDatabaseNames(Connection("master")).Except(new[] { "master", "msdb", "model", "tempdb" }))
                {
                    master.ExecuteNonQuery($"DROP DATABASE [{name}]");
                }
                master.ExecuteScript(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelsaRenBackupCentralRepository.sql")));
            }
            Repository = new CentralRepository(Crd);
            Repository.AddOrUpdateAgent(Connection("master"));
            Handler.SyncCrdConnection(Crd);
            WaitFor(() => ConnectionManager.Instance.Connections.ContainsKey(Address));
        }

        string m_lockFile;

        /// <summary>
        /// A client of the agent service (to be closed: Mono's net.tcp service stalls new sessions while earlier ones stay open). The service is
        /// started under mono-service as the README starts it; on start it reads crdconnection.dat (written above) and
        /// learns the instance from the repository.
        /// </summary>
        public AgentClient Client()
        {
            if (m_lockFile == null)
            {
                m_lockFile = Path.Combine(Folder, "agent.lock");
                string exe = typeof(AgentServiceHandler).Assembly.Location;
                Process.Start("mono-service", $"-l:{m_lockFile} -d:{Path.GetDirectoryName(exe)} {Path.GetFileName(exe)}").WaitForExit();
                WaitFor(() =>
                {
                    try
                    {
                        using (var client = OpenClient())
                        {
                            return client.GetDatabaseNames(Address) != null;
                        }
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
            }
            return OpenClient();
        }

        static AgentClient OpenClient()
        {
            var client = ServiceUtils.GetAgentClient(Environment.MachineName);
            // Mono's net.tcp channel factory leaves a transaction scope of its own current on the opening thread,
            // which SQL connections opened later on this thread would try to enlist in.
            System.Transactions.Transaction.Current = null;
            return client;
        }

        public SqlConnectionInfo Connection(string database)
        {
            return new SqlConnectionInfo(Address, database, new SqlConnectionParams(SqlServerAuthentication.SqlServer, new LoginInfo("sa", "StandIn#2026")));
        }

        /// <summary>Creates a database with one table and one row.</summary>
        public void CreateDatabase(string name)
        {
            using (var master = new DatabaseConnection(Connection("master")))
            {
                master.Connect();
                master.ExecuteNonQuery($"CREATE DATABASE [{name}]");
            }
            Execute(name, "CREATE TABLE dbo.Customer (Id INT PRIMARY KEY, Name NVARCHAR(50)); INSERT INTO dbo.Customer VALUES (1, 'Ada')");
        }

        public object Execute(string database, string sql)
        {
            // A restore ends the sessions on its database, as SQL Server does, so pooled ones are dropped first.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
            using (var connection = new DatabaseConnection(Connection(database)))
            {
                Assert.True(connection.Connect());
                return connection.ExecuteScalar(sql);
            }
        }

        public JobInfo Job(CommandInfo command)
        {
            return new JobInfo { InstanceAddress = Address, Command = command };
        }

        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); !condition(); Thread.Sleep(200))
            {
                Assert.True(DateTime.Now < end, "timed out");
            }
        }

        public void Dispose()
        {
            if (m_lockFile != null && File.Exists(m_lockFile))
            {
                Process.Start("kill", File.ReadAllText(m_lockFile).Trim()).WaitForExit();
                WaitFor(() => !File.Exists(m_lockFile));
            }
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("Agent")]
    public class AgentCollection : ICollectionFixture<AgentFixture>
    {
    }
}
