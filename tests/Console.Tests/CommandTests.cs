/*
 * Each test runs the console program once through CliRunner.Run with a full command line and
 * checks the exit code, the text it wrote, or what it left in the central repository. Commands
 * with a scheduler are checked by reading back the jobs stored for the fixture's instance whose
 * Ids are above the highest Id present before the run. Every test in the class shares one
 * RepositoryFixture, so its repository keeps rows from earlier tests and runs, and tests use
 * GUID-based names to find their own. Two tests repoint the agent registration or the encrypted
 * connection file, and the last one starts a real agent process under mono-service and kills it
 * before returning.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using SelsaRen.Backup.Agent;
using SelsaRen.Backup.Communication.Utils;
using SelsaRen.Backup.Shared;
using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// Each command from the program's entry with a line as the console's batch buttons write it. With a
    /// scheduler the jobs are stored in the central repository for their agent.
    /// </summary>
    public class CommandTests : IClassFixture<RepositoryFixture>
    {
        /// <summary>
        /// Set once from the xUnit class fixture, so every test in the class sees the same
        /// repository and connection file.
        /// </summary>
        readonly RepositoryFixture m_fixture;

        public CommandTests(RepositoryFixture fixture)
        {
            m_fixture = fixture;
        }

        /// <summary>
        /// Runs the line and gives the jobs it stored.
        /// </summary>
        JobInfo[] RunScheduled(string line)
        {
            // DefaultIfEmpty yields 0 for an empty repository, so Max does not throw; with
            // existing Ids 4 and 7 the result is 7 and only jobs 8 and up count as this run's.
            int lastId = m_fixture.Repository.GetAllJobs().Select(j => j.Id).DefaultIfEmpty().Max();
            string output;
            // A nonzero exit code fails the test before any jobs are read; the text output is not
            // used here.
            Assert.Equal(0, CliRunner.Run(line, out output));
            // Only jobs for the fixture's address are kept, ordered by Id so callers can index
            // them in the order they were stored.
            return m_fixture.Repository.GetJobsBySqlInstance(m_fixture.Address).Where(j => j.Id > lastId).OrderBy(j => j.Id).ToArray();
        }

        /// <summary>
        /// The fixture address in its "host,port" text form, as /server: takes it.
        /// </summary>
        string Server => m_fixture.Address.FullAddress;

        [Fact]
        public void ScheduledBackupIsStoredPerDatabase()
        {
            // Two names after /databases: should give two separate jobs, one per database.
            var jobs = RunScheduled($@"/cmd:backup /server:{Server} /backuptype:Transaction Log /destinations:C:\Backup\%Database%.trn /databases:db1 db2 /useinit /verifybackup /compression:Enabled /notifyevents: events:Success,Failed emails:ops@example.com /scheduler:daily every:1 once hh:9 mm30 ss:0 Description:Occurs every day at 09:30:00. ");

            // The order db1 then db2 follows the Id ordering in RunScheduled.
            Assert.Equal(new[] { "db1", "db2" }, jobs.Select(j => ((BackupCommand)j.Command).Database.Name));
            var command = (BackupCommand)jobs[0].Command;
            Assert.Equal(BackupType.TransactionLog, command.BackupType);
            // The command-line value Enabled is expected to map to BackupCompression.On, and the
            // bare /useinit and /verifybackup switches to true.
            Assert.True(command.UseInit && command.VerifyBackup && command.Compression == BackupCompression.On);
            // The hour and minute fields of the once clause combine into the single daily time
            // 09:30:00.
            Assert.Equal(new Time(9, 30, 0), ((DailySchedule)jobs[0].Schedule).DailyOccurance.OnceAt);
            // The events list "Success,Failed" is expected as two NotifyEvents values in that
            // order, Failed becoming Failure.
            Assert.Equal(new[] { NotifyEvents.Success, NotifyEvents.Failure }, jobs[0].Notification.NotifyOn.ToArray());
        }

        [Fact]
        public void ScheduledRestoreIsStored()
        {
            var jobs = RunScheduled($@"/cmd:restore /server:{Server} /restoretype:latestfulldiff  /specificbackupfiles:C:\Backup /databases:db1 /killconn /overwrite /datafilesfolder:C:\Data /logfilesfolder:C:\Logs /scheduler:once dd:5 mm:3 yyyy:2030 hh:9 mm:7 ss:0 Description:Occurs on 05.03.2030 at 09:07:00. ");

            // Single fails if one database produced anything other than exactly one job.
            var job = jobs.Single();
            var command = (RestoreCommand)job.Command;
            Assert.Equal(PatternRestoreType.LatestFullDiff, command.RestoreType);
            // The folder given to /specificbackupfiles becomes the one and only pattern of the
            // restore command.
            Assert.Equal(@"C:\Backup", command.Patterns.Single().Path);
            Assert.True(command.KillExistingConnections && command.OverwriteExistingDatabase);
            // /logfilesfolder lands in DataFolders.LogFolder; the data folder is not checked.
            Assert.Equal(@"C:\Logs", command.DataFolders.LogFolder);
            // The day, month, year, hour, minute and second fields combine into one DateTime; the
            // first mm is the month and the second the minute.
            Assert.Equal(new DateTime(2030, 3, 5, 9, 7, 0), ((OneTimeSchedule)job.Schedule).OccursOn);
        }

        [Fact]
        public void ScheduledLogShippingStoresBackupAndRestoreJobs()
        {
            // One tlog line is expected to store two jobs: the backup on the source, then the
            // restore on the destination, each with its own scheduler.
            var jobs = RunScheduled($@"/cmd:tlog /tlogsource:server:{Server} database:db1 local:C:\LogShip backupfilename:%Database%_%Date%.trn compression:On/tlogdests:server:{Server} database:db1copy local:C:\LogShipDest recovery:StandBy disconn:True  /notifyevents: events:Success,Error emails:ops@example.com  /backupscheduler:weekly every:1 wd:Monday,Fridayonce hh:22 mm0 ss:0 Description:Weekly /restorescheduler:monthly every:1 onday:15 every hh:1 mm0 shh:0 smm:0 sss:0 ehh:23 emm:0 ess:0 Description:Monthly ");

            // The backup job has the lower Id, so it comes first.
            var backup = (LogShippingBackupCommand)jobs[0].Command;
            Assert.Equal(@"C:\LogShip", backup.SharedFolder);
            Assert.Equal(BackupCompression.On, backup.Compression);
            // The weekday list combines into one flags value, Monday | Friday.
            Assert.Equal(WeekDay.Monday | WeekDay.Friday, ((WeeklySchedule)jobs[0].Schedule).EveryWeekOnDays);
            var restore = (LogShippingRestoreCommand)jobs[1].Command;
            Assert.Equal("db1copy", restore.Database);
            // The restore job reads from the source's local folder, not from the destination's
            // local:C:\LogShipDest value.
            Assert.Equal(@"C:\LogShip", restore.SharedFolder);
            Assert.True(restore.DisconectUsers);
            Assert.Equal(RecoveryOptions.StandBy, restore.RecoveryMode);
            var schedule = (MonthlySchedule)jobs[1].Schedule;
            Assert.Equal(15, schedule.OnMonthDay);
            // The ehh, emm and ess fields give the end of the daily time window, 23:00:00.
            Assert.Equal(new Time(23, 0, 0), schedule.DailyOccurance.EndAtTime);
        }

        [Fact]
        public void DeployPolicyStoresACopyOfTheSourcePolicy()
        {
            // A GUID suffix keeps the policy name unique in the shared repository across runs.
            string source = "Nightly " + Guid.NewGuid().ToString("N");
            // The source is seeded with a different destination, so the check below shows that the
            // copy takes the one from the command line.
            m_fixture.Repository.AddOrUpdatePolicy(new BackupPolicy { Name = source, Command = new BackupCommand { Destinations = new[] { @"C:\Old" } } });
            string output;
            // The new policy's name is the source name plus " copy", with a space inside the
            // /policyname: value.
            Assert.Equal(0, CliRunner.Run($@"/cmd:deploypolicy /policyname:{source} copy /policysource:{source} /destinations:\\backup\share\%Database%.bak /destinationtype:disk", out output));

            // Single by name also fails if the copy was stored twice.
            var policy = m_fixture.Repository.GetPolicies().Single(p => p.Name == source + " copy");
            Assert.Equal(new[] { @"\\backup\share\%Database%.bak" }, policy.Command.Destinations);
            // Destination type disk is expected to leave IsUrl false.
            Assert.False(policy.Command.IsUrl);
        }

        [Fact]
        public void PrintWritesTheLatestAlerts()
        {
            // A unique database name lets the output check match this alert and no older one.
            string database = "db" + Guid.NewGuid().ToString("N");
            // The alert is dated now, so it falls inside the lastdays:1 filter below.
            m_fixture.Repository.AddAlert(new Alert(JobResult.Success, database, "Backup", Server, "sa", "done", DateTime.Now));
            string output;
            // count:1 limits the listing to one alert, so this check also needs no newer alert in
            // the window.
            Assert.Equal(0, CliRunner.Run("/cmd:print /print:alerts /filter: lastdays:1 count:1", out output));

            Assert.Contains(database, output);
            // CliRunner.Text formats the program's own resource text with the argument, so the
            // summary line must report exactly 1 alert.
            Assert.Contains(CliRunner.Text("TotalNumberOfAlerts", 1), output);
        }

        [Fact]
        public void UnreachableAgentEndsWithItsMessage()
        {
            var instance = m_fixture.Connection("master");
            instance.InstanceAddress = new SqlInstanceAddress(Environment.MachineName);
            // The agent is registered under the machine name with no port; no agent answers there
            // unless the last test's process is running.
            m_fixture.Repository.AddOrUpdateAgent(instance);
            string output;
            // Exit code 3 is what the program returns when the agent cannot be reached.
            Assert.Equal(3, CliRunner.Run($@"/cmd:backup /server:{Environment.MachineName} /backuptype:Full /destinations:C:\Backup\db1.bak /databases:db1", out output));
            // After trimming, the output must be that one message and nothing else.
            Assert.Equal(CliRunner.Text("SQLServerInstanceOrDalroNoAgentNotFound", Environment.MachineName), output.Trim());
        }

        [Fact]
        public void UnreachableRepositoryEndsWithItsMessage()
        {
            var crd = m_fixture.Connection(Utils.CRD_NAME);
            // The connection file is repointed to an address the test expects to refuse
            // connections, so the program cannot reach its repository.
            crd.InstanceAddress = new SqlInstanceAddress("127.0.0.1,1");
            GenericDataContractSerializer.SerializeEncryptedSingle(crd, Utils.CrdConnectionFile);
            try
            {
                string output;
                Assert.Equal(3, CliRunner.Run("/cmd:print /print:alerts /filter: lastdays:1 count:1", out output));
                // The failure message names the connection file the program read.
                Assert.Equal(CliRunner.Text("DatabaseInstanceConnectionFailed", Utils.CrdConnectionFile), output.Trim());
            }
            finally
            {
                // Rewrites the fixture's working connection in finally, so later tests find the
                // repository even when an assertion above fails.
                GenericDataContractSerializer.SerializeEncryptedSingle(m_fixture.Connection(Utils.CRD_NAME), Utils.CrdConnectionFile);
            }
        }

        /// <summary>
        /// Backup, restore and print as the README runs them: the program has the agent of the server (started
        /// under mono-service) run the jobs now, on the stand-in reached under this machine's name on port 1433.
        /// </summary>
        [Fact]
        public void BackupAndRestoreRunThroughTheAgentAndPrintListsTheirAlerts()
        {
            // The first eight hex characters of a GUID keep the database name short and unique.
            string machine = Environment.MachineName, database = "Cli" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The lock file sits beside the backup folder; mono-service writes the agent's process
            // id into it, which the finally block reads.
            string folder = Path.Combine(Path.GetTempPath(), database), lockFile = folder + ".lock";
            Directory.CreateDirectory(folder);
            var instance = m_fixture.Connection("master");
            instance.InstanceAddress = new SqlInstanceAddress(machine);
            // The registration under the bare machine name makes the program go to the agent
            // started below.
            m_fixture.Repository.AddOrUpdateAgent(instance);
            using (var master = new DatabaseConnection(m_fixture.Connection("master")))
            {
                master.Connect();
                // The GO separator splits the script, so the table is created inside the new
                // database and holds one row to back up.
                master.ExecuteScript($"CREATE DATABASE [{database}]\r\nGO\r\nUSE [{database}]\r\nCREATE TABLE dbo.Item (Name nvarchar(20))\r\nINSERT INTO dbo.Item VALUES (N'kept')");
            }
            // The agent's assembly is loaded from the test output, and its folder becomes the
            // service's working directory.
            string exe = typeof(AgentServiceHandler).Assembly.Location;
            // WaitForExit only waits for the mono-service launcher; the agent keeps running in the
            // background.
            Process.Start("mono-service", $"-l:{lockFile} -d:{Path.GetDirectoryName(exe)} {Path.GetFileName(exe)}").WaitForExit();
            try
            {
                // Polls every 300 ms until the agent lists the new database; the exception filter
                // swallows failures only while i < 100, after which the next failure ends the
                // test.
                for (int i = 0; ; i++)
                {
                    try
                    {
                        using (var client = ServiceUtils.GetAgentClient(machine))
                        {
                            // The loop ends only once the agent both answers and sees the
                            // database.
                            if (client.GetDatabaseNames(instance.InstanceAddress).Contains(database)) break;
                        }
                    }
                    catch (Exception) when (i < 100) { }
                    Thread.Sleep(300);
                }
                string output;
                Assert.Equal(0, CliRunner.Run($"/cmd:backup /server:{machine} /backuptype:Full /destinations:{folder}/{database}.bak /databases:{database} /verifybackup", out output));
                // The file on disk shows that the agent itself wrote the backup, not just that a
                // job was accepted.
                Assert.True(File.Exists(Path.Combine(folder, database + ".bak")));
                // LatestFull picks the newest full backup in the folder and restores it under the
                // name with _copy.
                Assert.Equal(0, CliRunner.Run($"/cmd:restore /server:{machine} /restoretype:LatestFull /specificbackupfiles:{folder} /databases:{database}_copy", out output));
                Assert.Contains($"{database}_copy", SqlUtils.GetDatabaseNames(m_fixture.Connection("master")));

                // count:50 leaves room for both the backup and the restore alert.
                Assert.Equal(0, CliRunner.Run("/cmd:print /print:alerts /filter: lastdays:1 count:50", out output));
                Assert.Contains(database, output);
                Assert.Contains($"{database}_copy", output);
            }
            finally
            {
                // The agent is gone before the next test, which may need it not to answer.
                string pid = File.ReadAllText(lockFile).Trim();
                // kill returns before the process is gone, so the loop waits until its /proc entry
                // disappears.
                Process.Start("kill", pid).WaitForExit();
                while (Directory.Exists("/proc/" + pid)) Thread.Sleep(100);
            }
        }
    }
}
