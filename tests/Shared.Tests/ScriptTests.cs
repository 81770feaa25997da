/*
 * Checks the exact T-SQL that the backup, restore and DBCC commands build, and the token expansion
 * VariablesProcessor does. Then it checks that a job holding a backup command comes back intact
 * from the encrypted serializer. The expected strings fix the order of options and the quoting, so
 * reordering clauses in the generators fails these tests.
 */
using System;
using System.IO;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Scripter;
using Xunit;

namespace Shared.Tests
{
    public class ScriptTests
    {
        /// <summary>
        /// Only used to build paths inside the generated scripts. Nothing is executed here, so no
        /// file is written to it.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "SharedTests");

        /// <summary>
        /// The set name, destination and mirror all use %Database%. With the database named Sales
        /// they expand to "Sales set" and Sales.bak, as the expected script shows.
        /// </summary>
        private static BackupCommand Backup(BackupType type)
        {
            return new BackupCommand
            {
                Database = new DatabaseInfo { Name = "Sales", Address = new SqlInstanceAddress("SRV", "SQL1") },
                BackupType = type,
                BackupsetName = "%Database% set",
                Destinations = new[] { Path.Combine(Folder, "%Database%.bak") },
                Mirrors = new[] { Path.Combine(Folder, "mirror", "%Database%.bak") },
                Compression = BackupCompression.On
            };
        }

        /// <summary>
        /// Each row gives the statement's opening and the options before NOINIT. Differential puts
        /// DIFFERENTIAL ahead of NOFORMAT, and the log backup opens with BACKUP LOG.
        /// </summary>
        [Theory]
        [InlineData(BackupType.Full, "BACKUP DATABASE [Sales]", "NOFORMAT")]
        [InlineData(BackupType.DifferentialDatabase, "BACKUP DATABASE [Sales]", "DIFFERENTIAL, NOFORMAT")]
        [InlineData(BackupType.TransactionLog, "BACKUP LOG [Sales]", "NOFORMAT")]
        public void BackupCommandWritesBackupWithMirrorAndCompression(BackupType type, string start, string firstOptions)
        {
            string disk = Path.Combine(Folder, "Sales.bak");
            string mirror = Path.Combine(Folder, "mirror", "Sales.bak");

            // The mirror clause follows the destination, and the WITH list runs NOFORMAT, NOINIT,
            // NAME, NOSKIP, with COMPRESSION last because Compression is On.
            Assert.Equal($"{start} TO DISK = N'{disk}' MIRROR TO DISK = N'{mirror}' WITH {firstOptions}, NOINIT, NAME = N'Sales set', NOSKIP, COMPRESSION",
                Backup(type).GetBackupTSQLScript());
        }

        [Fact]
        public void RestoreScriptMovesFilesAndEndsInStandby()
        {
            // The name with a space is bracketed as one identifier. File number 2 becomes FILE =
            // 2, the two relocations become two MOVE clauses in their given order, Replace adds
            // REPLACE, and StandBy writes STANDBY with the undo file.
            var script = new RestoreScript
            {
                Action = RestoreAction.Database,
                Database = "Sales Copy",
                Devices = new[] { new BackupDevice(@"C:\b\Sales.bak", DeviceType.File) },
                RelocateFiles = new[] { new RelocateFile("Sales", @"D:\data\Sales Copy.mdf"), new RelocateFile("Sales_log", @"D:\log\Sales Copy_log.ldf") },
                BackupSetFileNumber = 2,
                Replace = true,
                Recovery = RecoveryOptions.StandBy,
                StandByFile = @"D:\data\undo.bak"
            };

            Assert.Equal(@"RESTORE DATABASE [Sales Copy] FROM DISK = N'C:\b\Sales.bak' WITH FILE = 2, MOVE N'Sales' TO N'D:\data\Sales Copy.mdf', " +
                @"MOVE N'Sales_log' TO N'D:\log\Sales Copy_log.ldf', REPLACE, STANDBY = N'D:\data\undo.bak'", script.GetScript());
        }

        [Fact]
        public void RestoreCommandWritesDbccCheck()
        {
            // Only TabLock is set, yet the expected text also carries DATA_PURITY and NO_INFOMSGS,
            // which the builder emits without being asked.
            var restore = new RestoreCommand { Database = "Sales", DBCCInfo = new DBCCInfo { TabLock = true } };

            Assert.Equal("DBCC CHECKDB (N'Sales') WITH DATA_PURITY, TABLOCK, NO_INFOMSGS", restore.GetTSQLBuildDBCCScript());
        }

        [Fact]
        public void VariablesProcessorExpandsEveryToken()
        {
            // The expected tokens are Server to SRV, SqlInstance to SQL1, Database to Sales,
            // TransactionLog to TLog, and Date to today as yyyyMMdd. An unknown token is left as
            // written.
            string expected = $"SRV_SQL1_Sales_TLog_{DateTime.Now:yyyyMMdd}_%Unknown%";

            Assert.Equal(expected, VariablesProcessor.Process("%Server%_%SqlInstance%_%Database%_%BackupType%_%Date%_%Unknown%",
                new SqlInstanceAddress("SRV", "SQL1"), "Sales", BackupType.TransactionLog));
        }

        [Fact]
        public void JobWithBackupCommandSurvivesEncryptedSerialization()
        {
            var job = new JobInfo(7)
            {
                InstanceAddress = new SqlInstanceAddress("SRV", "SQL1"),
                Command = Backup(BackupType.DifferentialDatabase),
                Schedule = new WeeklySchedule(1, WeekDay.Friday, new DailyOccurance(new Time(22, 0, 0)), new Duration(new DateTime(2026, 1, 1)))
            };

            // A full round trip through the encrypted byte array, with no stored file in between.
            JobInfo copy = EncryptedSerializer<JobInfo>.FromEncryptedByteArray(EncryptedSerializer<JobInfo>.ToEncryptedByteArray(job));

            // IsType proves that the Command property comes back as the concrete BackupCommand,
            // not just as its base type.
            var command = Assert.IsType<BackupCommand>(copy.Command);
            Assert.Equal(BackupType.DifferentialDatabase, command.BackupType);
            Assert.Equal("Sales", command.Database.Name);
            // Comparing the description and the generated script covers every schedule and command
            // field that reaches the output, without checking them one by one.
            Assert.Equal(job.Schedule.Description, copy.Schedule.Description);
            Assert.Equal(((BackupCommand)job.Command).GetBackupTSQLScript(), command.GetBackupTSQLScript());
        }
    }
}
