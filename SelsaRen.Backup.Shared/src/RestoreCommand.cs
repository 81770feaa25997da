/*
 * Holds a serializable description of a database restore and executes it against SQL Server.
 * Execute connects, optionally copies the backups to a local folder, then calls BuildCommand.
 * BuildCommand gathers backup files from a folder scan, an explicit list or Amazon downloads,
 * reads their backup headers, merges the entries of each backup set, picks the newest full backup,
 * a differential based on it and the later logs, and joins RestoreScript steps into one T-SQL
 * text. Once that runs, Execute deletes the Amazon temp files and can run DBCC, drop the database
 * and run a user script. BuildCommand fills AwsTempFileList, which Execute reads afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using SelsaRen.Backup.Shared.Scripter;
using System.Text;
using SelsaRen.Backup.Shared.Classes;
using Logging = SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class RestoreCommand : CommandInfo
    {
        #region Constructors
        public RestoreCommand()
        {
        }
        #endregion Constructors

        #region Properties
        [DataMember(EmitDefaultValue = false)]
        public SqlInstanceAddress InstanceAddress { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Database { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool CreateNewDatabase { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool KillExistingConnections { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool DropDatabaseAfterRestore { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool OverwriteExistingDatabase { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public RestoreFrom RestoreFrom { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<FoldersScanPattern> Patterns { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string[] BackupFiles { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public PatternRestoreType RestoreType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DataFolders DataFolders { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DBCCInfo DBCCInfo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public RecoveryOptions Recovery { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string StandByFile { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CopyToLocalFolder { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CopyFromSharedFolder { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ScriptAfterRestore { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public NetworkResilience NetworkResilience { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AwsRestoreFiles[] AwsRestoreFiles { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public AwsData AwsData { get; set; }

        /// <summary>
        /// Not a data member, so it is not serialized. BuildCommand sets it only for Amazon
        /// sources, and Execute deletes the files it lists.
        /// </summary>
        public List<string> AwsTempFileList { get; set; }

        public override string Message { get; set; }

        /// <summary>
        /// Uses the raw Database text, so a %Database% token is shown unreplaced.
        /// </summary>
        public override string Description => $"Restore of {Database} on {InstanceAddress}";

        public override string Action => ToString();

        #endregion Properties

        public override string DatabaseName
        {
            get
            {
                return this.Database;
            }
        }
        public override string ServerInstance
        {
            get
            {
                // Throws if InstanceAddress was never set.
                return this.InstanceAddress.FullAddress;
            }
        }

        #region Methods

        /// <summary>
        /// Produces the restore script without running it. Folder and Amazon sources touch the file
        /// system, downloads and the server (header and file-list reads) on every call.
        /// </summary>
        public string BuildCommand(SqlConnectionInfo connectionInfo)
        {
            var allFiles = new List<string>();
            switch (RestoreFrom)
            {
                case RestoreFrom.FolderScan:
                    foreach (var pattern in Patterns)
                    {
                        // Either the pattern's folder alone or its whole subtree is searched.
                        var searchType = pattern.SearchSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
                        allFiles.AddRange(Directory.GetFiles(pattern.Path, pattern.FilenamePattern, searchType));
                    }
                    break;
                case RestoreFrom.SpecificBackupFiles:
                    // The explicit list replaces the empty list rather than being appended to it.
                    allFiles = BackupFiles.ToList();
                    break;
                case RestoreFrom.Amazon:
                    foreach (var file in AwsRestoreFiles.ToList())
                    {
                        // Each object is downloaded to a temp file, and the local path is what
                        // gets restored.
                        allFiles.Add(SelsaRen.Backup.Shared.Classes.AWSAgentHelper.DownloadFileFromAwsToTemp(AwsData, file.Bucket, file.Key));
                    }
                    // Remembered so Execute can delete the downloads once the restore has run.
                    AwsTempFileList = allFiles;
                    break;
            }

            var allBackupsInfo = new List<BackupInfo>();
            foreach (var file in allFiles)
            {
                List<BackupInfo> backups = null;

                try
                {
                    backups = SqlUtils.ExtractBackupHistory(connectionInfo, file);
                }
                catch (Exception ex)
                {
                    // A file whose header can't be read is logged and skipped, so one stray file
                    // in a scanned folder does not abort the restore.
                    Logging.Logger.Exception(ex);
                    continue;
                }

                allBackupsInfo.AddRange(backups);
            }

            // Ordered by completion time, so the newest full and differential are picked last
            // below and logs follow in the order they were taken.
            allBackupsInfo = allBackupsInfo.OrderBy(c => c.EndDate).ToList();

            // Distinct database names, used to detect backups from mixing several databases.
            var databaseNames = new List<string>();
            foreach (var backup in allBackupsInfo)
            {
                if (databaseNames.Contains(backup.DatabaseName)) continue;

                databaseNames.Add(backup.DatabaseName);
            }

            // Mixed databases are rejected for folder scans and explicit lists; for Amazon sources
            // this check raises nothing.
            if (databaseNames.Count > 1)
            {
                switch (RestoreFrom)
                {
                    case RestoreFrom.FolderScan:
                        throw new ArgumentException("Backups are found for more than one database. " +
                            "SelsaRen Backup couldn't determine which one to use. " +
                            "Please provide more detailed pattern or cleanup search folders");
                    case RestoreFrom.SpecificBackupFiles:
                        throw new ArgumentException("Selected backups belong to different databases. "
                            + "Please select backups from a single database");
                }
            }

            // Entries sharing a BackupsetGuid are parts of one backup set written to several
            // files. Their locations are merged onto the first entry, so the restore names every
            // device.
            var filteredBackupsInfo = new Dictionary<Guid, BackupInfo>();
            foreach (var backup in allBackupsInfo)
            {
                if (filteredBackupsInfo.ContainsKey(backup.BackupsetGuid))
                {
                    filteredBackupsInfo[backup.BackupsetGuid].Location.AddRange(backup.Location);
                    continue;
                }

                filteredBackupsInfo.Add(backup.BackupsetGuid, backup);
            }

            allBackupsInfo = filteredBackupsInfo.Values.ToList();

            var full = allBackupsInfo.Where(c => c.BackupType == BackupType.Full).LastOrDefault();
            // Only a differential based on the newest full (its DatabaseBackupLSN is the full's
            // CheckpointLSN) can follow it.
            var diff = allBackupsInfo.Where(c => c.BackupType == BackupType.DifferentialDatabase && full != null && c.DatabaseBackupLSN == full.CheckpointLSN).LastOrDefault();
            List<BackupInfo> logs = null;

            // Logs are taken after the differential when one exists, else after the full. Example:
            // full at 01:00, diff at 12:00, logs at 06:00, 13:00 and 14:00 leave only 13:00 and
            // 14:00.
            if (full != null && diff == null)
            {
                logs = allBackupsInfo
                    .Where(c => c.BackupType == BackupType.TransactionLog && c.EndDate > full.EndDate)
                    .ToList();
            }
            else if (full != null && diff != null)
            {
                logs = allBackupsInfo
                    .Where(c => c.BackupType == BackupType.TransactionLog && c.EndDate > diff.EndDate)
                    .ToList();
            }
            else
            {
                // Without any full backup nothing can be restored, whatever RestoreType asks for.
                throw new ArgumentException("Incomplete backup chain, full database backup is missing");
            }

            var trOptions = new List<RestoreScript>();

            var database = Database;
            if (Database.Contains("%Database%"))
            {
                // A name template, such as "%Database%_copy" with a full backup of Sales, becomes
                // "Sales_copy".
                database = Database.Replace("%Database%", full.DatabaseName);
            }

            if (RestoreType == PatternRestoreType.LatestFullOnly ||
                RestoreType == PatternRestoreType.LatestFullDiff ||
                RestoreType == PatternRestoreType.LatestFullDiffTLog)
            {
                // The full backup is the base step. It is built for all three pattern types that
                // start from the latest full.
                var trFull = new RestoreScript();
                trFull.Action = RestoreAction.Database;
                trFull.Database = database;
                trFull.Devices = full.Location.ToArray();
                var dataFolders = DataFolders;
                // With no folders configured, the server's default data and log paths are used.
                if (dataFolders == null)
                {
                    var dataFolder = SqlUtils.GetDefaultDataPath(connectionInfo);
                    var logFolder = SqlUtils.GetDefaultLogPath(connectionInfo);

                    // "master.mdf" is 10 characters. When the reported path ends in that file
                    // name, only its folder is kept.
                    if (dataFolder.Substring(dataFolder.Length - 10).Equals("master.mdf"))
                    {
                        dataFolder = dataFolder.Substring(0, dataFolder.Length - 10);
                    }
                    // Likewise "errorlog" is 8 characters, so only the folder part is kept.
                    if (logFolder.Substring(logFolder.Length - 8).Equals("errorlog"))
                    {
                        logFolder = logFolder.Substring(0, logFolder.Length - 8);
                    }

                    dataFolders = new DataFolders { DataFolder = dataFolder, LogFolder = logFolder };
                }

                var backupDevice = trFull.Devices.FirstOrDefault();
                var path = backupDevice.Name;
                // The logical file list is read from the first device of the full backup set.
                var files = SqlUtils.ExtractBackupFilelist(connectionInfo, path);
                var relocateFiles = new List<RelocateFile>();
                var dataCount = 1;
                var logCount = 1;
                // Files are renamed after the target database. Data files become name.mdf,
                // name2.ndf, name3.ndf… and log files become name_log.ldf, name_log2.ldf… Other
                // file types get no relocation.
                foreach (var file in files)
                {
                    if (file.FileType == FileType.SqlServerDataFile)
                    {
                        var number = dataCount == 1 ? "" : dataCount.ToString();
                        var extension = dataCount == 1 ? "mdf" : "ndf";
                        var dataFileName = $"{database}{number}.{extension}";
                        var dataFilePath = Path.Combine(dataFolders.DataFolder, dataFileName);
                        relocateFiles.Add(new RelocateFile(file.LogicalName, dataFilePath));
                        dataCount = dataCount + 1;
                    }
                    else if (file.FileType == FileType.SqlServerLogFile)
                    {
                        var number = logCount == 1 ? "" : logCount.ToString();
                        var logFileName = $"{database}_log{number}.ldf";
                        var logFilePath = Path.Combine(dataFolders.LogFolder, logFileName);
                        relocateFiles.Add(new RelocateFile(file.LogicalName, logFilePath));
                        logCount = logCount + 1;
                    }
                }

                trFull.RelocateFiles = relocateFiles.ToArray();
                // Position selects which backup set inside the device file to restore.
                trFull.BackupSetFileNumber = full.Position;
                trFull.Replace = OverwriteExistingDatabase;
                // Left in NoRecovery so later steps can be applied; the last step's mode is
                // overridden below.
                trFull.Recovery = RecoveryOptions.NoRecovery;
                trOptions.Add(trFull);
            }

            if (RestoreType == PatternRestoreType.LatestFullDiff ||
                RestoreType == PatternRestoreType.LatestFullDiffTLog)
            {
                // When no matching differential exists, this step is silently omitted and logs
                // follow the full directly.
                if (diff != null)
                {
                    var trDiff = new RestoreScript();
                    trDiff.Action = RestoreAction.Database;
                    trDiff.Database = database;
                    trDiff.Devices = diff.Location.ToArray();
                    trDiff.BackupSetFileNumber = diff.Position;
                    trDiff.Recovery = RecoveryOptions.NoRecovery;
                    trOptions.Add(trDiff);
                }
            }

            if (RestoreType == PatternRestoreType.LatestFullDiffTLog)
            {
                if (logs != null)
                {
                    foreach (var log in logs)
                    {
                        var trLog = new RestoreScript();
                        trLog.Action = RestoreAction.Log;
                        trLog.Database = database;
                        trLog.Devices = log.Location.ToArray();
                        trLog.BackupSetFileNumber = log.Position;
                        trLog.Recovery = RecoveryOptions.NoRecovery;
                        trOptions.Add(trLog);
                    }
                }
            }

            // Only the final step gets the requested recovery mode. For example, full, diff and
            // two logs WITH RECOVERY means only the second log recovers.
            trOptions.Last().Recovery = Recovery;

            if (Recovery == RecoveryOptions.StandBy)
            {
                // The standby file only matters on the step that ends the chain.
                trOptions.Last().StandByFile = StandByFile;
            }

            // Two escapings: quotes are doubled for the string literal, closing brackets for the
            // bracketed name. O'Brien] becomes 'O''Brien]' and [O'Brien]]].
            var databaseLiteral = database.Replace("'", "''");
            var databaseIdentifier = database.Replace("]", "]]");
            var tr = new StringBuilder();
            if (KillExistingConnections)
            {
                // Forces other sessions off before restoring. This is skipped when the database is
                // absent or its sys.databases state is 1.
                tr.AppendLine($@"IF (db_id('{databaseLiteral}') IS NOT NULL AND (SELECT state FROM sys.databases WHERE name = '{databaseLiteral}') != 1)
                                                         BEGIN ALTER DATABASE [{databaseIdentifier}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE END");
            }

            foreach (var option in trOptions)
            {
                tr.AppendLine(option.GetScript()); ;
            }

            if (KillExistingConnections)
            {
                // Returns the database to multi-user after the restore steps, under the same
                // condition.
                tr.AppendLine($@"IF (db_id('{databaseLiteral}') IS NOT NULL AND (SELECT state FROM sys.databases WHERE name = '{databaseLiteral}') != 1)
                                                         BEGIN ALTER DATABASE [{databaseIdentifier}] SET MULTI_USER END");
            }
            return tr.ToString();
        }

        /// <summary>
        /// Uses Database as given, and requires DBCCInfo to be non-null.
        /// </summary>
        private string BuildDBCCScript()
        {
            var trDBCC = new DBCCCheckDBScript();
            trDBCC.Database = Database;
            trDBCC.IntegrityCheckType = IntegrityCheckType.PhysicalOnly;
            trDBCC.IntegrityCheckType = IntegrityCheckType.DataPurity;
            trDBCC.ExtendedLogicalChecks = DBCCInfo.ExtendedLogicalChecks;
            trDBCC.TabLock = DBCCInfo.TabLock;
            trDBCC.NoInfoMsgs = DBCCInfo.NoInfoMsgs;

            return trDBCC.GetScript();
        }
        #endregion Methods

        #region CommandInfo members
        /// <summary>
        /// Steps run in order: connect, copy, restore, delete Amazon temp files, DBCC, drop, user
        /// script. Any exception stops the rest, is logged, is copied into Message and returns
        /// Fail.
        /// </summary>
        public override JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChanged)
        {
            // verify command
            try
            {
                using (var connection = new DatabaseConnection(connectionInfo))
                {
                    if (!connection.Connect()) throw new Exception("Failed to connect to SQL Server to execute command.");
                    // The copy happens only when both folders are given; a failed copy aborts
                    // before any restore.
                    if (!string.IsNullOrEmpty(CopyFromSharedFolder) && !string.IsNullOrEmpty(CopyToLocalFolder))
                        if (!NetworkResilience.Copy(CopyFromSharedFolder, CopyToLocalFolder, true))
                            throw new Exception("Failed to copy backup to shared folder");
                    var tsql = BuildCommand(connectionInfo);

                    connection.ExecuteNonQuery(tsql);

                    if (AwsData != null && AwsData.IsAmazon)
                        foreach (var file in AwsTempFileList)
                        {
                            System.IO.File.Delete(file);
                        }

                    // The integrity check runs before the optional drop, so it checks the freshly
                    // restored database.
                    if (DBCCInfo != null)
                    {
                        var tsqlDBCC = BuildDBCCScript();

                        connection.ExecuteNonQuery(tsqlDBCC);
                    }
                    if (DropDatabaseAfterRestore)
                    {
                        // Closing brackets are doubled so the name stays inside the bracketed
                        // identifier.
                        var tsqlDrop = $"DROP DATABASE [{Database.Replace("]", "]]")}]";

                        connection.ExecuteNonQuery(tsqlDrop);
                    }

                    if (!string.IsNullOrWhiteSpace(ScriptAfterRestore))
                    {
                        // Runs the user's script as given, on the same connection.
                        connection.ExecuteNonQuery(ScriptAfterRestore);
                    }
                }


                return JobResult.Success;
            }
            catch (Exception ex)
            {
                Logging.Logger.Exception(ex);
                Message = ex.Message;

                // Returns the database to multi-user, since a failure after the SINGLE_USER step
                // would otherwise leave it there.
                SqlUtils.SetDatabaseMultiUser(connectionInfo, Database);

                return JobResult.Fail;
            }

        }

        public override void Cancel()
        {
        }

        public override string ToString()
        {
            return "Restore";
        }

        /// <summary>
        /// Lets callers preview the restore script without executing it.
        /// </summary>
        public string GetRestoreTSQLScript(SqlConnectionInfo info)
        {
            return BuildCommand(info);
        }

        public string GetTSQLBuildDBCCScript()
        {
            return BuildDBCCScript();
        }

        #endregion CommandInfo members
    }

    /// <summary>
    /// One folder search: root path, file-name wildcard, and whether subfolders are included.
    /// </summary>
    [DataContract]
    public class FoldersScanPattern
    {
        [DataMember(EmitDefaultValue = false)]
        public string Path { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string FilenamePattern { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool SearchSubfolders { get; set; }
    }
    /// <summary>
    /// Target folders for relocated data and log files. When this is null, BuildCommand uses the
    /// server defaults.
    /// </summary>
    [DataContract]
    public class DataFolders
    {
        [DataMember(EmitDefaultValue = false)]
        public string DataFolder { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LogFolder { get; set; }
    }
    /// <summary>
    /// Identifies one Amazon object by bucket and key for download before restore.
    /// </summary>
    [DataContract]
    public class AwsRestoreFiles
    {
        [DataMember(EmitDefaultValue = false)]
        public string Key { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Bucket { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Credential { get; set; }
    }
}
