using System;
using System.Collections.Generic;
using System.IO;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using Xunit;

namespace Agent.Tests
{
    /// <summary>Each job as the console hands it to the agent: IAgent.ExecuteCommandSync on the agent's handler.</summary>
    [Collection("Agent")]
    public class JobTests
    {
        /// <summary>
        /// One fixture for the whole collection; its Folder holds every backup file and standby
        /// folder these tests write.
        /// </summary>
        readonly AgentFixture f;

        public JobTests(AgentFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Wraps the command in a JobInfo aimed at the fixture's instance and waits for the job to
        /// finish; tests read Result and, on failure, Message.
        /// </summary>
        OperationStatus Run(CommandInfo command)
        {
            return f.Handler.ExecuteCommandSync(f.Job(command));
        }

        /// <summary>
        /// The command is given the recovery model FULL together with the database name and
        /// address; the destinations are the files the backup writes.
        /// </summary>
        BackupCommand Backup(string database, BackupType type, params string[] destinations)
        {
            return new BackupCommand { Database = new DatabaseInfo { Name = database, Address = f.Address, RecoveryModel = "FULL" }, BackupType = type, Destinations = destinations };
        }

        /// <summary>
        /// BackedUp creates the database with its one row (Id 1, Name 'Ada'). It then writes a full
        /// backup into a folder named after the database, for example Folder/Stock/Stock.bak. A
        /// "*.bak" folder scan of that folder therefore sees only that database's backups. The
        /// success check here lets callers rely on the file being there.
        /// </summary>
        string BackedUp(string database)
        {
            f.CreateDatabase(database);
            string file = Path.Combine(f.Folder, database, database + ".bak");
            Assert.Equal(JobResult.Success, Run(Backup(database, BackupType.Full, file)).Result);
            return file;
        }

        [Fact]
        public void Backup_writes_the_file_and_its_mirror_verifies_and_cleans_up_old_backups()
        {
            f.CreateDatabase("Sales");
            string old = Path.Combine(f.Folder, "Sales_old.bak");
            Assert.Equal(JobResult.Success, Run(Backup("Sales", BackupType.Full, old)).Result);
            // Dating the first backup 10 days back puts it past the 7-day cleanup limit set below,
            // so only that backup counts as old.
            f.Execute("msdb", "UPDATE dbo.backupset SET backup_start_date = DATEADD(day, -10, backup_start_date) WHERE database_name = 'Sales'");

            var backup = Backup("Sales", BackupType.Full, Path.Combine(f.Folder, "Sales.bak"));
            backup.Mirrors = new[] { Path.Combine(f.Folder, "mirror", "Sales.bak") };
            backup.UseFormat = true;
            backup.VerifyBackup = true;
            backup.CleanBackupFilesOlderThanDays = 7;
            var status = Run(backup);

            Assert.Equal(JobResult.Success, status.Result);
            Assert.True(File.Exists(backup.Destinations[0]));
            Assert.True(File.Exists(backup.Mirrors[0]));
            // Sales_old.bak must be gone because its history row is now older than
            // CleanBackupFilesOlderThanDays (10 > 7), while the new file and its mirror remain.
            Assert.False(File.Exists(old));
        }

        [Fact]
        public void Restore_by_folder_scan_brings_back_the_database()
        {
            string file = BackedUp("Stock");
            var restore = new RestoreCommand
            {
                InstanceAddress = f.Address, Database = "Stock_copy", RestoreFrom = RestoreFrom.FolderScan, RestoreType = PatternRestoreType.LatestFull,
                Patterns = new List<FoldersScanPattern> { new FoldersScanPattern { Path = Path.GetDirectoryName(file), FilenamePattern = "*.bak" } }
            };

            // The restore goes to a new name, Stock_copy, so the 'Ada' read back can only come
            // from the backup file.
            Assert.Equal(JobResult.Success, Run(restore).Result);
            Assert.Equal("Ada", f.Execute("Stock_copy", "SELECT Name FROM dbo.Customer WHERE Id = 1"));
        }

        [Fact]
        public void Restore_by_folder_scan_leaves_out_a_differential_older_than_the_newest_full()
        {
            // The backups, in order: a full with 'Ada', a differential with 'Ada', the update to
            // 'Grace', and a second full with 'Grace'.
            string folder = Path.GetDirectoryName(BackedUp("Ledger"));
            Assert.Equal(JobResult.Success, Run(Backup("Ledger", BackupType.DifferentialDatabase, Path.Combine(folder, "Ledger_diff.bak"))).Result);
            f.Execute("Ledger", "UPDATE dbo.Customer SET Name = 'Grace' WHERE Id = 1");
            Assert.Equal(JobResult.Success, Run(Backup("Ledger", BackupType.Full, Path.Combine(folder, "Ledger_new.bak"))).Result);
            var restore = new RestoreCommand
            {
                InstanceAddress = f.Address, Database = "Ledger_copy", RestoreFrom = RestoreFrom.FolderScan, RestoreType = PatternRestoreType.LatestFullDiff,
                Patterns = new List<FoldersScanPattern> { new FoldersScanPattern { Path = folder, FilenamePattern = "*.bak" } }
            };

            Assert.Equal(JobResult.Success, Run(restore).Result);
            // 'Grace' can only appear if the newest full is the one restored, which shows that the
            // differential taken before it was left out.
            Assert.Equal("Grace", f.Execute("Ledger_copy", "SELECT Name FROM dbo.Customer WHERE Id = 1"));
        }

        [Fact]
        public void Restore_from_a_file_list_runs_dbcc_after()
        {
            string file = BackedUp("Orders");
            var restore = new RestoreCommand
            {
                InstanceAddress = f.Address, Database = "Orders", OverwriteExistingDatabase = true, KillExistingConnections = true, RestoreFrom = RestoreFrom.SpecificBackupFiles,
                RestoreType = PatternRestoreType.LatestFull, BackupFiles = new[] { file }, DBCCInfo = new DBCCInfo()
            };
            // The row is deleted after the command is built but before it runs, so a count of 1
            // proves the restore overwrote the live database with the backup's row.
            f.Execute("Orders", "DELETE FROM dbo.Customer");

            Assert.Equal(JobResult.Success, Run(restore).Result);
            Assert.Equal(1, Convert.ToInt32(f.Execute("Orders", "SELECT COUNT(*) FROM dbo.Customer")));
        }
    
        [Fact]
        public void Instant_restore_runs_its_script_then_dbcc()
        {
            string file = BackedUp("Instant");
            var instant = new InstantRestoreCommand
            {
                InstanceAddress = f.Address, Database = "Instant_now", DBCCInfo = new DBCCInfo(),
                Script = new RestoreCommand { InstanceAddress = f.Address, Database = "Instant_now", RestoreFrom = RestoreFrom.SpecificBackupFiles, BackupFiles = new[] { file } }.GetRestoreTSQLScript(f.Connection("master"))
            };

            Assert.Equal(JobResult.Success, Run(instant).Result);
            Assert.Equal("Ada", f.Execute("Instant_now", "SELECT Name FROM dbo.Customer"));
        }

        [Fact]
        public void Log_shipping_carries_a_change_from_the_source_to_the_standby_database()
        {
            // msdb keeps the restore history of databases of the same name dropped earlier.
            string source = "Shipped_" + Guid.NewGuid().ToString("N"), standby = source + "_standby";
            string file = BackedUp(source);
            string shared = Path.GetDirectoryName(file), local = Path.Combine(f.Folder, "standby");
            Directory.CreateDirectory(local);
            // The standby is restored WITH NORECOVERY because SQL Server applies later log backups
            // only to a database left in that restoring state.
            var initial = new RestoreCommand { InstanceAddress = f.Address, Database = standby, RestoreFrom = RestoreFrom.SpecificBackupFiles, BackupFiles = new[] { file }, Recovery = RecoveryOptions.NoRecovery };
            Assert.Equal(JobResult.Success, Run(initial).Result);
            // Row 2 is inserted after the full backup, so it can reach the standby only through
            // the log backup taken below.
            f.Execute(source, "INSERT INTO dbo.Customer VALUES (2, 'Grace')");
            var backup = new LogShippingBackupCommand
            {
                Server = f.Address, Database = source, BackupFolder = shared, BackupFolderIsSharedFolder = true, SharedFolder = shared,
                BackupFilename = "%Database%_%Date%_%Time24h%.trn", NetworkResilience = new NetworkResilience(0, 0)
            };
            var restore = new LogShippingRestoreCommand
            {
                Server = f.Address, Database = standby, SourceServer = f.Address, SourceDatabase = source, SharedFolder = shared, LocalFolder = local,
                RecoveryMode = RecoveryOptions.StandBy, NetworkResilience = new NetworkResilience(0, 0)
            };

            // The backup job runs before the restore job because the restore needs the .trn file
            // in the shared folder to apply.
            Assert.Equal(JobResult.Success, Run(backup).Result);
            Assert.Equal(JobResult.Success, Run(restore).Result);
            // StandBy mode leaves the database readable between log restores, which lets the query
            // see the shipped row.
            Assert.Equal("Grace", f.Execute(standby, "SELECT Name FROM dbo.Customer WHERE Id = 2"));
        }

        [Fact]
        public void Backup_history_cleanup_deletes_old_history_and_its_files()
        {
            string file = BackedUp("Aged");
            // The backup's finish date moves 40 days back, past the 30-day limit of the cleanup
            // job.
            f.Execute("msdb", "UPDATE dbo.backupset SET backup_finish_date = DATEADD(day, -40, backup_finish_date) WHERE database_name = 'Aged'");
            var cleanup = new BackupHistoryCleanupCommand { InstanceAddress = f.Address, CleanupBackupHistoryOlderThanDays = 30, CleanupCorrespondingBackupFiles = true };

            Assert.Equal(JobResult.Success, Run(cleanup).Result);
            Assert.Equal(0, Convert.ToInt32(f.Execute("msdb", "SELECT COUNT(*) FROM dbo.backupset WHERE database_name = 'Aged'")));
            // The backup file goes as well because CleanupCorrespondingBackupFiles is set.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Index_maintenance_and_shrink_run_on_the_database()
        {
            f.CreateDatabase("Tuned");
            // Table names are given as schema.table.
            var tables = new List<string> { "dbo.Customer" };

            Assert.Equal(JobResult.Success, Run(new ReorganizeIndexCommand { InstanceAddress = f.Address, Database = "Tuned", Tables = tables, UpdateStatistics = true }).Result);
            Assert.Equal(JobResult.Success, Run(new RebuildIndexCommand { InstanceAddress = f.Address, Database = "Tuned", Tables = tables, ChangeFreeSpacePerPageTo = 20 }).Result);
            // Only the three job results are checked; this test asserts no change in the data or
            // the files.
            Assert.Equal(JobResult.Success, Run(new ShrinkDatabaseCommand { InstanceAddress = f.Address, Database = "Tuned" }).Result);
        }

        [Fact]
        public void TSQL_job_runs_its_script_and_reports_its_error()
        {
            f.CreateDatabase("Scripted");

            // The command names no database, so the script reaches the table through a three-part
            // name.
            Assert.Equal(JobResult.Success, Run(new ExecuteTSQLCommand { InstanceAddress = f.Address, TSQLScript = "UPDATE Scripted.dbo.Customer SET Name = 'Bob'" }).Result);
            Assert.Equal("Bob", f.Execute("Scripted", "SELECT Name FROM dbo.Customer"));
            var failed = Run(new ExecuteTSQLCommand { InstanceAddress = f.Address, TSQLScript = "SELECT * FROM Scripted.dbo.Missing" });
            Assert.Equal(JobResult.Failure, failed.Result);
            // The failure message has to name the missing table, so a caller can tell what went
            // wrong.
            Assert.Contains("Missing", failed.Message);
        }

        [Fact]
        public void Object_restore_copies_a_table_out_of_a_temporarily_restored_backup()
        {
            string file = BackedUp("Lost");
            // The table is dropped after the backup, so it can only come back from the temporary
            // restore.
            f.Execute("Lost", "DROP TABLE dbo.Customer");
            var temporary = new RestoreObjectTempCommand { InstanceAddress = f.Address, Database = "Lost_temp", BackupLoacation = file, FileLocation = f.Folder };
            var copy = new RestoreObjectCommand { InstanceAddress = f.Address, InstanceAddressDest = f.Address, IsSameServer = true, Database = "Lost", DatabaseFrom = "Lost_temp", TableName = "dbo.Customer" };

            Assert.Equal(JobResult.Success, Run(temporary).Result);
            // The temporary restore has to run first, because the copy reads dbo.Customer out of
            // Lost_temp into Lost on the same server.
            Assert.Equal(JobResult.Success, Run(copy).Result);
            Assert.Equal("Ada", f.Execute("Lost", "SELECT Name FROM dbo.Customer"));
        }
    
        [Fact]
        public void Backup_to_s3_and_restore_from_it()
        {
            // AWS_ENDPOINT_URL_S3 points the S3 client at s3rver, started by tests/run.sh with the bucket "backups".
            f.CreateDatabase("Cloud");
            var aws = new AwsData { IsAmazon = true, Bucket = "backups", Region = "us-east-1", AccessKey = "S3RVER", SecretKey = "S3RVER" };
            var backup = Backup("Cloud", BackupType.Full, Path.Combine(f.Folder, "Cloud.bak"));
            backup.IsUrl = true;
            backup.Credentials = "s3";
            backup.AwsData = aws;
            var restore = new RestoreCommand
            {
                InstanceAddress = f.Address, Database = "Cloud_copy", RestoreFrom = RestoreFrom.Amazon, AwsData = aws,
                AwsRestoreFiles = new[] { new AwsRestoreFiles { Bucket = "backups", Key = "Cloud.bak" } }
            };

            Assert.Equal(JobResult.Success, Run(backup).Result);
            // A backup sent to S3 leaves no local file at the destination path; the restore then
            // reads the object under the key Cloud.bak, the destination's file name.
            Assert.False(File.Exists(backup.Destinations[0]));
            Assert.Equal(JobResult.Success, Run(restore).Result);
            Assert.Equal("Ada", f.Execute("Cloud_copy", "SELECT Name FROM dbo.Customer"));
        }

        [Fact]
        public void Backup_to_a_missing_s3_bucket_fails_and_keeps_the_local_file()
        {
            f.CreateDatabase("CloudKept");
            var backup = Backup("CloudKept", BackupType.Full, Path.Combine(f.Folder, "CloudKept.bak"));
            backup.IsUrl = true;
            backup.Credentials = "s3";
            backup.AwsData = new AwsData { IsAmazon = true, Bucket = "no-such-bucket", Region = "us-east-1", AccessKey = "S3RVER", SecretKey = "S3RVER" };

            Assert.Equal(JobResult.Fail, Run(backup).Result);
            // When the upload fails because the bucket is missing, the job reports failure and
            // keeps the local backup file.
            Assert.True(File.Exists(backup.Destinations[0]));
        }
    }
}
