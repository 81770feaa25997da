/*
 * Runs real backup and restore jobs against a SQL Server reached through environment variables,
 * with local defaults. Each test creates its own randomly named databases and writes its backups
 * under a folder unique to the run, so tests share no data and may run in any order. Results are
 * checked through the JobResult and message, the server's backup history, and by counting rows in
 * the restored databases.
 */
using System;
using System.IO;
using System.Linq;
using SelsaRen.Backup.Shared;
using Xunit;

namespace Shared.Tests
{
    /// <summary>
    /// Backup and restore jobs against the SQL Server stand-in (stubs/SqlServer), which tests/run.sh
    /// starts; SQLSTANDIN_HOST/PORT/LOGIN/PASSWORD point at it.
    /// </summary>
    public class StandInTests
    {
        /// <summary>
        /// A new GUID each time the class is loaded, so a run never finds backup files left by an
        /// earlier one. It is static, so all tests in one run share the folder.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "StandInTests", Guid.NewGuid().ToString("N"));

        private static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        /// <summary>
        /// Host and port are joined as "host,port", the form SqlClient takes for a port. The
        /// instance name is left null.
        /// </summary>
        private static readonly SqlInstanceAddress Instance =
            new SqlInstanceAddress(Env("SQLSTANDIN_HOST", "127.0.0.1") + "," + Env("SQLSTANDIN_PORT", "14330"), null);

        /// <summary>
        /// Defaults to master, so server-level statements such as CREATE DATABASE and RESTORE run
        /// outside the databases they touch.
        /// </summary>
        private static SqlConnectionInfo Info(string database = "master") =>
            new SqlConnectionInfo(Instance, database, new SqlConnectionParams(SqlServerAuthentication.SqlServer,
                new LoginInfo(Env("SQLSTANDIN_LOGIN", "sa"), Env("SQLSTANDIN_PASSWORD", "StandIn#2026"))));

        /// <summary>
        /// The first eight hex digits of a GUID keep names short while making a clash between tests
        /// unlikely.
        /// </summary>
        private static string NewName() => "StandIn_" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>Creates a database holding a table with three rows.</summary>
        private static string CreateDatabase()
        {
            var name = NewName();
            using (var connection = new DatabaseConnection(Info()))
            {
                Assert.True(connection.Connect());
                // The script is split on GO into batches. USE moves the connection into the new
                // database, so the table and its three rows land there rather than in master.
                connection.ExecuteScript($"CREATE DATABASE [{name}]\r\nGO\r\nUSE [{name}]\r\nGO\r\n" +
                    "CREATE TABLE [dbo].[sales]([id] [int] IDENTITY(1,1) NOT NULL, [item] [nvarchar](50) NULL, CONSTRAINT [PK_sales] PRIMARY KEY CLUSTERED ([id] ASC))\r\nGO\r\n" +
                    "INSERT INTO [dbo].[sales] ([item]) VALUES (N'a'), (N'b'), (N'c')\r\nGO\r\n");
            }
            return name;
        }

        private static string BackupFull(string database)
        {
            // The path that %Database% in the destination expands to. It is returned so that
            // callers can compare it with the file on disk and the history.
            var file = Path.Combine(Folder, database + ".bak");
            var backup = new BackupCommand
            {
                Database = new DatabaseInfo { Name = database, Address = Instance },
                BackupType = BackupType.Full,
                Destinations = new[] { Path.Combine(Folder, "%Database%.bak") }
            };
            // The progress callback is ignored; only the result matters here.
            Assert.Equal(JobResult.Success, backup.Execute(Info(), p => { }));
            return file;
        }

        /// <summary>
        /// LatestFullOnly picks only the full backup. Recovery leaves the target online, so it can
        /// be queried right after the restore. No replace option is set, which RestoreFailures
        /// relies on.
        /// </summary>
        private static RestoreCommand Restore(string database, string file) => new RestoreCommand
        {
            InstanceAddress = Instance,
            Database = database,
            RestoreFrom = RestoreFrom.SpecificBackupFiles,
            BackupFiles = new[] { file },
            RestoreType = PatternRestoreType.LatestFullOnly,
            Recovery = RecoveryOptions.Recovery
        };

        [Fact]
        public void ScriptCreatesDatabase()
        {
            var name = CreateDatabase();

            using (var connection = new DatabaseConnection(Info()))
            {
                Assert.True(connection.Connect());
                Assert.True(connection.DatabaseExists(name));
                // Negative check: a fresh random name must not be reported as existing.
                Assert.False(connection.DatabaseExists(NewName()));
            }
        }

        [Fact]
        public void BackupWritesFileAndHistory()
        {
            var name = CreateDatabase();

            var file = BackupFull(name);

            Assert.True(File.Exists(file));
            var history = SqlUtils.GetBackupHistory(Info(), name);
            // The two Single calls also assert that there is exactly one full backup with exactly
            // one location.
            Assert.Equal(file, history.Single(b => b.BackupType == BackupType.Full).Location.Single().Name);
        }

        [Fact]
        public void RestoreUnderNewNameBringsRowsBack()
        {
            // The target name differs from the backed-up database, so the three rows in the copy
            // can only have come from the backup file.
            var file = BackupFull(CreateDatabase());
            var copy = NewName();

            Assert.Equal(JobResult.Success, Restore(copy, file).Execute(Info(), p => { }));

            using (var connection = new DatabaseConnection(Info(copy)))
            {
                Assert.True(connection.Connect());
                Assert.Equal(3, Convert.ToInt32(connection.ExecuteScalar("SELECT COUNT(*) FROM [dbo].[sales]")));
            }
        }

        [Fact]
        public void RestoreOfFullAndLogUnderNewNameAppliesTheLogToTheNewDatabase()
        {
            var name = CreateDatabase();
            var full = BackupFull(name);
            using (var connection = new DatabaseConnection(Info(name)))
            {
                Assert.True(connection.Connect());
                // Row 'd' is written after the full backup, so it can reach the copy only through
                // the log backup.
                connection.ExecuteNonQuery("INSERT INTO [dbo].[sales] ([item]) VALUES (N'd')");
            }
            var log = new BackupCommand
            {
                Database = new DatabaseInfo { Name = name, Address = Instance, RecoveryModel = "FULL" },
                BackupType = BackupType.TransactionLog,
                Destinations = new[] { Path.Combine(Folder, name + ".trn") }
            };
            Assert.Equal(JobResult.Success, log.Execute(Info(), p => { }));
            var copy = NewName();
            var restore = Restore(copy, full);
            // Both files are given, and LatestFullDiffTLog lets the restore apply the log on top
            // of the full backup.
            restore.BackupFiles = new[] { full, Path.Combine(Folder, name + ".trn") };
            restore.RestoreType = PatternRestoreType.LatestFullDiffTLog;

            Assert.Equal(JobResult.Success, restore.Execute(Info(), p => { }));

            using (var connection = new DatabaseConnection(Info(copy)))
            {
                Assert.True(connection.Connect());
                // Four rows: the three from CreateDatabase plus 'd' from the log.
                Assert.Equal(4, Convert.ToInt32(connection.ExecuteScalar("SELECT COUNT(*) FROM [dbo].[sales]")));
            }
        }

        [Fact]
        public void RestoreFailures()
        {
            // The file does not exist, so the restore fails before reaching the server, and its
            // message names the missing full backup.
            var missing = Restore(NewName(), Path.Combine(Folder, "missing.bak"));
            Assert.Equal(JobResult.Fail, missing.Execute(Info(), p => { }));
            Assert.Equal("Incomplete backup chain, full database backup is missing", missing.Message);

            // Over another existing database without overwrite, the server refuses the restore.
            var other = CreateDatabase();
            // The backup comes from a different database, and the target already exists.
            var onto = Restore(other, BackupFull(CreateDatabase()));
            Assert.Equal(JobResult.Fail, onto.Execute(Info(), p => { }));
            Assert.Contains($"The backup set holds a backup of a database other than the existing '{other}' database.", onto.Message);
        }
    }
}
