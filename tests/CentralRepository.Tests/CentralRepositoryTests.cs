/*
 * Builds a fresh central repository database from the installer's SQL script, dropping any earlier
 * copy, and then exercises the repository's agent, job, alert, policy and settings operations
 * against it. The fixture is created once for the class, so all tests share one database. The
 * tests therefore use their own addresses and databases, and the alert test purges first, so that
 * no test depends on another's rows.
 */
using System;
using System.IO;
using System.Linq;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Alerts;
using Xunit;

namespace CentralRepository.Tests
{
    /// <summary>
    /// Creates the central repository on the SQL Server stand-in with the installer's script, as the console's CrdInstaller does.
    /// </summary>
    public class RepositoryFixture
    {
        public SqlInstanceAddress Instance { get; }
        public SqlConnectionParams Parameters { get; }
        public SelsaRen.Backup.CentralRepositoryDatabase.CentralRepository Repository { get; }

        public RepositoryFixture()
        {
            // The port comes from SQLSTANDIN_PORT when it is set, else 14330; "host,port" is SQL
            // Server's TCP address form.
            Instance = new SqlInstanceAddress("127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "14330"));
            Parameters = new SqlConnectionParams(SqlServerAuthentication.SqlServer, new LoginInfo("sa", "StandIn#2026"));
            using (var conn = new DatabaseConnection(new SqlConnectionInfo(Instance, "master", Parameters)))
            {
                Assert.True(conn.Connect());
                // The script runs on master and has to create the database that the repository
                // then opens, so an existing copy is dropped first.
                if (conn.DatabaseExists(Utils.CRD_NAME))
                {
                    conn.ExecuteScript("DROP DATABASE [SelsaRenBackupCentralRepository]");
                }
                conn.ExecuteScript(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelsaRenBackupCentralRepository.sql")));
            }
            Repository = new SelsaRen.Backup.CentralRepositoryDatabase.CentralRepository(new SqlConnectionInfo(Instance, Utils.CRD_NAME, Parameters));
        }
    }

    public class CentralRepositoryTests : IClassFixture<RepositoryFixture>
    {
        readonly RepositoryFixture m_fixture;
        SelsaRen.Backup.CentralRepositoryDatabase.CentralRepository Repository => m_fixture.Repository;

        public CentralRepositoryTests(RepositoryFixture fixture)
        {
            m_fixture = fixture;
        }

        [Fact]
        public void AgentIsAddedThenUpdatedInPlaceAndReadBackDecrypted()
        {
            // The agent's own SQL instance is asked whether it runs on an Azure VM, so it must answer.
            var address = m_fixture.Instance;
            // Adding the same address twice with different databases must update one row: a single
            // agent remains, and it carries the second database.
            Assert.True(Repository.AddOrUpdateAgent(new SqlConnectionInfo(address, "master", m_fixture.Parameters)));
            Assert.True(Repository.AddOrUpdateAgent(new SqlConnectionInfo(address, "msdb", m_fixture.Parameters)));

            Assert.Single(Repository.GetAllAgents());
            var stored = Repository.GetAgentConnectionInfo(address);
            Assert.Equal("msdb", stored.Database);
            // The stored login comes back with its password as given, so a caller can reconnect
            // from the stored info.
            Assert.Equal("StandIn#2026", stored.SqlParameters.LoginInfo.Password);
        }

        [Fact]
        public void JobIsStoredAndFoundBySqlInstance()
        {
            var address = new SqlInstanceAddress("job-host", "SQL02");
            // Storing assigns a nonzero id; storing the returned job again must update it rather
            // than add one, as the Single lookup below checks.
            var job = Repository.AddOrUpdateJobInfo(new JobInfo { InstanceAddress = address, Command = new BackupCommand() });
            Assert.NotEqual(0, job.Id);
            Repository.AddOrUpdateJobInfo(job);

            var found = Assert.Single(Repository.GetJobsBySqlInstance(address));
            Assert.Equal(job.Id, found.Id);
            Assert.IsType<BackupCommand>(found.Command);
            // The lookup matches the whole address: the same host with another instance name finds
            // nothing.
            Assert.Empty(Repository.GetJobsBySqlInstance(new SqlInstanceAddress("job-host", "OTHER")));
        }

        [Fact]
        public void AlertsAreFilteredAndPurged()
        {
            // Purging with 0 days removes earlier alerts; the count of 3 below depends on it.
            Repository.PurgeAlertHistory(0);
            Repository.AddAlert(new Alert(JobResult.Success, "db1", "Backup", "srv", "sa", "done", DateTime.Now, TimeSpan.FromSeconds(90.7), 1));
            Repository.AddAlert(new Alert(JobResult.Success, "db2", "Backup", "srv", "sa", "done", DateTime.Now.AddDays(-1), null, 2));
            Repository.AddAlert(new Alert(JobResult.Success, "db3", "Backup", "srv", "sa", "old", DateTime.Now.AddDays(-10), null, 1));

            Assert.Equal(3, Repository.GetAlerts(null).Count);
            // Five days keeps the alerts from now and from a day ago and drops the one from ten
            // days back.
            Assert.Equal(new[] { "db1", "db2" }, Repository.GetAlerts(new AlertFilter { LastNDays = 5 }).Select(a => a.Database).OrderBy(d => d));
            var recentOfJob1 = Assert.Single(Repository.GetAlerts(new AlertFilter { LastNDays = 5, JobInfoId = 1 }));
            // 90.7 seconds comes back as 90, because the duration keeps whole seconds only.
            Assert.Equal(TimeSpan.FromSeconds(90), recentOfJob1.Duration);

            // Purging with 5 days removes only the ten-day-old alert.
            Repository.PurgeAlertHistory(5);
            Assert.Equal(2, Repository.GetAlerts(null).Count);
            // Purging by id removes the listed alert, and the unknown id -1 does not make the call
            // fail.
            Repository.PurgeAlertHistory(new[] { recentOfJob1.Id, -1 });
            Assert.Equal("db2", Assert.Single(Repository.GetAlerts(null)).Database);
        }

        [Fact]
        public void PolicyIsAddedReadAndRemoved()
        {
            var policy = Repository.AddOrUpdatePolicy(new BackupPolicy { Name = "Nightly", Command = new BackupCommand() });

            Assert.Equal("Nightly", Repository.GetPolicy(policy.Id).Name);
            Assert.Contains(Repository.GetPolicies(), p => p.Id == policy.Id);
            // Removing reports true the first time and false once the policy is gone.
            Assert.True(Repository.RemovePolicy(policy.Id));
            Assert.Null(Repository.GetPolicy(policy.Id));
            Assert.False(Repository.RemovePolicy(policy.Id));
        }

        [Fact]
        public void SettingsKeepOneRowEach()
        {
            // A new database starts at version 1; after two sets only the last value is read, as
            // with the e-mail and console settings below, each kept as one row.
            Assert.Equal(1, Repository.GetVersion());
            Repository.SetVersion(3);
            Repository.SetVersion(7);
            Assert.Equal(7, Repository.GetVersion());

            Repository.AddOrUpdateEmailConfiguration(new EmailConfiguration { EmailAddress = "first@example.org" });
            Repository.AddOrUpdateEmailConfiguration(new EmailConfiguration { EmailAddress = "backup@example.org", SmtpServerPort = 25 });
            Assert.Equal("backup@example.org", Repository.GetEmailConfiguration().EmailAddress);

            Repository.SetConsoleAddress("console-host");
            Repository.SetConsoleAddress("console-2");
            Assert.Equal("console-2", Repository.GetConsoleAdress());
        }
    }
}
