/*
 * Describes one SQL Server job: target instance, command, optional schedule and notification, and
 * an enabled flag. It inherits the encrypted round trip from EncryptedSerializer<JobInfo>.
 * JobInfoExtension adds Copy, which deep-copies a job through an in-memory DataContractSerializer
 * round trip, and ExtractProperties, which flattens a job into ordered Property name/value rows.
 * ExtractProperties adds the instance row, then passes the command to a private dispatcher that
 * picks a per-command overload by runtime type. Each overload appends to the same list, and
 * schedule and notification rows come last.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// A SQL Server job that encapsulates information about the target SQL Server instance, 
    /// and, in case of the backup or restore, schedule and notification information.
    /// </summary>
    [DataContract]
    public class JobInfo : EncryptedSerializer<JobInfo>
    {
        /// <summary>
        /// Standard, empty constructor.
        /// </summary>
        public JobInfo()
        {
            // Deserialization does not run this constructor, and Enabled is not emitted when
            // false. A disabled job therefore reads back as disabled, while a newly built one
            // starts enabled.
            Enabled = true;
        }

        /// <summary>
        /// Parametrized constructor.
        /// </summary>
        /// <param name="id">Job ID.</param>
        /// <param name="enabled">Is this job enabled.</param>
        public JobInfo(int id = 0, bool enabled = true)
        {
            // Calling new JobInfo() with no arguments binds to the parameterless constructor, so
            // this one runs only when at least one argument is passed.
            Id = id;
            Enabled = enabled;
        }

        /// <summary>
        /// Represents <see cref="JobInfo"/> unique ID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Id { get; set; }

        /// <summary>
        /// SQL Server address.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public SqlInstanceAddress InstanceAddress { get; set; }

        /// <summary>
        /// SQL Server job actual command. <see cref="BackupCommand"/>, <see cref="RestoreCommand"/> or similar.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public CommandInfo Command { get; set; }

        /// <summary>
        /// Job schedule. Optional.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ScheduleInfo Schedule { get; set; }

        /// <summary>
        /// Job notification. Optional.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public NotificationInfo Notification { get; set; }

        /// <summary>
        /// When enabled, this job will be executed with configured schedule, otherwise will be skipped.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Extension methods over JobInfo; none of them modifies the job passed in.
    /// </summary>
    public static class JobInfoExtension
    {
        /// <summary>
        /// Returns a separate object graph, because ReadObject builds new instances from the
        /// written data members. Editing the copy leaves objSource untouched, and members without
        /// [DataMember] are not carried over.
        /// </summary>
        public static JobInfo Copy(this JobInfo objSource)
        {
            using (var ms = new MemoryStream())
            {
                var ser = new DataContractSerializer(typeof(JobInfo));
                ser.WriteObject(ms, objSource);

                // Rewinds after writing; without this, ReadObject would start at the end of the
                // stream.
                ms.Position = 0;
                return (JobInfo)ser.ReadObject(ms);
            }
        }

        /// <summary>
        /// InstanceAddress must be non-null because FullAddress is read unconditionally. A null
        /// Command adds no command rows, and the Schedule and Notification rows appear only when
        /// those are set. Row order is instance, command rows, schedule, notify on, notify to.
        /// </summary>
        public static List<Property> ExtractProperties(this JobInfo jobInfo)
        {
            List<Property> properties = new List<Property>();

            properties.Add(new Property("SQL Server instance", jobInfo.InstanceAddress.FullAddress));

            // The list is passed by ref, but each overload only adds to it and never replaces it.
            ExtractProperties(jobInfo.Command, ref properties);

            if (jobInfo.Schedule != null)
            {
                properties.Add(new Property("Schedule", jobInfo.Schedule.Description));
            }

            if (jobInfo.Notification != null)
            {
                // Each event becomes text through its ToString and is joined with "; ", so two
                // events read "First; Second".
                properties.Add(new Property("Notify on", String.Join("; ", jobInfo.Notification.NotifyOn)));
                properties.Add(new Property("Notify to", String.Join("; ", jobInfo.Notification.NotifyEmails)));
            }

            return properties;
        }

        /// <summary>
        /// Tests the runtime type in a fixed order and casts, so overload resolution picks the
        /// matching private method. The first matching test wins, and a command of a type not
        /// listed adds nothing.
        /// </summary>
        private static void ExtractProperties(CommandInfo commandInfo, ref List<Property> properties)
        {
            if (commandInfo != null)
            {
                if (commandInfo is BackupCommand)
                {
                    // A cast that follows a successful is test cannot yield null, so the
                    // overload's own null check never triggers on this path.
                    ExtractProperties(commandInfo as BackupCommand, ref properties);
                }
                else if (commandInfo is RestoreCommand)
                {
                    ExtractProperties(commandInfo as RestoreCommand, ref properties);
                }
                else if (commandInfo is LogShippingBackupCommand)
                {
                    ExtractProperties(commandInfo as LogShippingBackupCommand, ref properties);
                }
                else if (commandInfo is LogShippingRestoreCommand)
                {
                    ExtractProperties(commandInfo as LogShippingRestoreCommand, ref properties);
                }
                else if (commandInfo is BackupHistoryCleanupCommand)
                {
                    ExtractProperties(commandInfo as BackupHistoryCleanupCommand, ref properties);
                }
                else if (commandInfo is ReorganizeIndexCommand)
                {
                    ExtractProperties(commandInfo as ReorganizeIndexCommand, ref properties);
                }
                else if (commandInfo is RebuildIndexCommand)
                {
                    ExtractProperties(commandInfo as RebuildIndexCommand, ref properties);
                }
                else if (commandInfo is ShrinkDatabaseCommand)
                {
                    ExtractProperties(commandInfo as ShrinkDatabaseCommand, ref properties);
                }
                else if (commandInfo is ExecuteTSQLCommand)
                {
                    ExtractProperties(commandInfo as ExecuteTSQLCommand, ref properties);
                }
            }
        }

        /// <summary>
        /// Database must be non-null, since Database.Name is read directly. Rows follow a fixed
        /// order, and each optional row appears only when its setting is on or set.
        /// </summary>
        private static void ExtractProperties(BackupCommand backupCommand, ref List<Property> properties)
        {
            if (backupCommand != null)
            {
                properties.Add(new Property("Database", backupCommand.Database.Name));
                properties.Add(new Property("Backup type", backupCommand.BackupType.ToDescription()));

                // Only transaction log backups get this row: TruncateTransactionLog chooses
                // between truncating the log and backing up the tail, which leaves the database
                // restoring.
                if (backupCommand.BackupType == BackupType.TransactionLog)
                {
                    if (backupCommand.TruncateTransactionLog)
                        properties.Add(new Property("Transaction log options", "Truncate transaction log"));
                    else
                        properties.Add(new Property("Transaction log options", "Backup the tail of the log, and leave the database in restoring state"));
                }

                // File and differential file backups list their files or filegroups joined by a
                // comma and a space, so two entries read "A, B".
                if (backupCommand.BackupType == BackupType.File || backupCommand.BackupType == BackupType.DifferentialFile)
                {
                    properties.Add(new Property("Files and filegroups", String.Join(", ", backupCommand.FilesOrFilegroups)));
                }

                properties.Add(new Property("Backup name", backupCommand.BackupsetName));
                properties.Add(new Property("Backup descritpion", backupCommand.BackupsetDescription));
                // Each destination sits on its own line, because the separator is a space followed
                // by a newline. Destinations is not null-checked the way Mirrors is, so it must be
                // set.
                properties.Add(new Property("Destinations", String.Join(" " + Environment.NewLine, backupCommand.Destinations)));

                // Only null is skipped; a stored 0 still produces a row.
                if (backupCommand.CleanBackupFilesOlderThanDays.HasValue)
                {
                    properties.Add(new Property("Cleanup backup files older than day(s)", backupCommand.CleanBackupFilesOlderThanDays.Value.ToString()));
                }
                
                // No row when Mirrors is null or an empty array.
                if (backupCommand.Mirrors != null && backupCommand.Mirrors.Length > 0)
                {
                    properties.Add(new Property("Mirrors", String.Join(" " + Environment.NewLine, backupCommand.Mirrors)));
                }

                if (backupCommand.UseInit)
                {
                    properties.Add(new Property("Initialize media", "True"));
                }

                if (backupCommand.UseFormat)
                {
                    properties.Add(new Property("Format media", "True"));
                }
                if (backupCommand.CopyOnly)
                {
                    properties.Add(new Property("Copy-only", "True"));
                }

                // Zero or negative retention counts as unset and produces no row.
                if (backupCommand.RetainDays > 0)
                {
                    properties.Add(new Property("Retain backups for day(s)", backupCommand.RetainDays.ToString()));
                }

                if (backupCommand.UseSkip)
                {
                    properties.Add(new Property("Do not check backup set expiration", "True"));
                }

                if (backupCommand.VerifyBackup)
                {
                    properties.Add(new Property("Verify backup", "True"));
                }

                if (backupCommand.UseChecksum)
                {
                    properties.Add(new Property("Perform checksum before writing to media", "True"));
                }

                if (backupCommand.ContinueOnError)
                {
                    properties.Add(new Property("Continue on error", "True"));
                }

                // Three-way setting: Default adds no row, On shows Enabled, and any other value
                // shows Disabled.
                if (backupCommand.Compression != BackupCompression.Default)
                {
                    properties.Add(new Property("Compression", backupCommand.Compression == BackupCompression.On ? "Enabled" : "Disabled"));
                }

                // All four encryption rows are added together. The algorithm and encryptor type
                // are shown through ToString, and EncryptorName as stored.
                if (backupCommand.UseEncryprion)
                {
                    properties.Add(new Property("Encryption", "Enabled"));
                    properties.Add(new Property("Encryption algorithm", backupCommand.EncryptionAlghoritm.ToString()));
                    properties.Add(new Property("Encryptor type", backupCommand.EncryptorType.ToString()));
                    properties.Add(new Property("Encryptor name", backupCommand.EncryptorName));
                }
            }
        }

        /// <summary>
        /// The Database, Restore from and Restore type rows always appear; the other rows depend on
        /// flags and on the chosen source.
        /// </summary>
        private static void ExtractProperties(RestoreCommand restoreCommand, ref List<Property> properties)
        {
            if (restoreCommand != null)
            {
                properties.Add(new Property("Database", restoreCommand.Database));

                // Each of the three database-handling flags adds a row only when true, so an
                // all-false restore shows none of them.
                if (restoreCommand.KillExistingConnections)
                {
                    properties.Add(new Property("Kill any existing connections to the database", "True"));
                }

                if (restoreCommand.OverwriteExistingDatabase)
                {
                    properties.Add(new Property("Overwrite existing database", "True"));
                }

                if (restoreCommand.DropDatabaseAfterRestore)
                {
                    properties.Add(new Property("Drop database after restore", "True"));
                }

                // Only BackupFolderScan reads as folder scan; any other RestoreFrom value is
                // labelled as specific files and takes the else branch below.
                properties.Add(new Property("Restore from", restoreCommand.RestoreFrom == RestoreFrom.BackupFolderScan ? "Folder scan" : "Specific backup files"));

                if (restoreCommand.RestoreFrom == RestoreFrom.BackupFolderScan)
                {
                    System.Text.StringBuilder strb = new System.Text.StringBuilder();
                    
                    foreach (FoldersScanPattern pattern in restoreCommand.Patterns)
                    {
                        // Doubled braces are literal braces. A pattern with path C:\Backups,
                        // filename pattern *.bak and subfolder search on becomes
                        // {C:\Backups};{*.bak};{Subfolders:Yes}.
                        var tempPattern = String.Format("{{{0}}};{{{1}}};{{{2}}}", 
                            pattern.Path, 
                            pattern.FilenamePattern, 
                            pattern.SearchSubfolders ? "Subfolders:Yes" : "Subfolders:No");

                        // AppendLine puts each pattern on its own line and leaves a line break
                        // after the last one.
                        strb.AppendLine(tempPattern);
                    }

                    properties.Add(new Property("Patterns", strb.ToString()));
                }
                else
                {
                    // Backup files are joined one per line, the same way as backup destinations.
                    properties.Add(new Property("Specific backup files", String.Join(" " + Environment.NewLine, restoreCommand.BackupFiles)));
                }

                // Stays empty for any RestoreType not matched below; the Restore type row is then
                // still added, with an empty value.
                string restoreTypeMessage = String.Empty;

                switch (restoreCommand.RestoreType)
                {
                    case PatternRestoreType.LatestFull:
                        restoreTypeMessage = "Latest full backup";
                        break;

                    case PatternRestoreType.LatestFullDiff:
                        restoreTypeMessage = "Latest full and differential backups";
                        break;

                    case PatternRestoreType.LatestFullDiffTLog:
                        restoreTypeMessage = "Latest full, differential and transaction log backups";
                        break;
                }

                properties.Add(new Property("Restore type", restoreTypeMessage));

                // A null DataFolders means default folders; otherwise the two custom paths follow
                // as separate rows.
                properties.Add(new Property("Data folders", restoreCommand.DataFolders == null ? "Use default data folders" : "Custom data folders"));

                if (restoreCommand.DataFolders != null)
                {
                    properties.Add(new Property("Data files folder", restoreCommand.DataFolders.DataFolder));
                    properties.Add(new Property("Log files folder", restoreCommand.DataFolders.LogFolder));
                }

                // When DBCCInfo is set, only its true flags produce rows; if all are false, this
                // block adds nothing.
                if (restoreCommand.DBCCInfo != null)
                {
                    if (restoreCommand.DBCCInfo.PhysicalOnly)
                        properties.Add(new Property("Check physical structure only", "True"));

                    if (restoreCommand.DBCCInfo.DataPurity)
                        properties.Add(new Property("Check the database for column values that are not valid or out-of-range", "True"));

                    if (restoreCommand.DBCCInfo.ExtendedLogicalChecks)
                        properties.Add(new Property("Performs logical consistency checks on an indexes", "True"));

                    if (restoreCommand.DBCCInfo.TabLock)
                        properties.Add(new Property("Obtain locks instead of using an internal database snapshot", "True"));

                    if (restoreCommand.DBCCInfo.NoInfoMsgs)
                        properties.Add(new Property("Suppresses all informational messages", "True"));
                }
            }
        }

        /// <summary>
        /// The Database, Backup folder and Shared folder rows always appear; cleanup age and
        /// network resilience appear only when set.
        /// </summary>
        private static void ExtractProperties(LogShippingBackupCommand logShippingBackupCommand, ref List<Property> properties)
        {
            if (logShippingBackupCommand != null)
            {
                properties.Add(new Property("Database", logShippingBackupCommand.Database));
                properties.Add(new Property("Backup folder", logShippingBackupCommand.BackupFolder));

                if (logShippingBackupCommand.CleanBackupFilesOlderThanDays.HasValue)
                {
                    properties.Add(new Property("Cleanup backup files older than day(s)", logShippingBackupCommand.CleanBackupFilesOlderThanDays.Value.ToString()));
                }

                properties.Add(new Property("Shared folder", logShippingBackupCommand.SharedFolder));

                if (logShippingBackupCommand.NetworkResilience != null)
                {
                    // With RetryUpTo 3 and RetryAfter 30, this reads "Retry up to: 3 iteration(s),
                    // retry after: 30 second(s)".
                    properties.Add(new Property("Network resilience", String.Format("Retry up to: {0} iteration(s), retry after: {1} second(s)",
                        logShippingBackupCommand.NetworkResilience.RetryUpTo,
                        logShippingBackupCommand.NetworkResilience.RetryAfter)));
                }
            }
        }

        private static void ExtractProperties(LogShippingRestoreCommand logShippingRestoreCommand, ref List<Property> properties)
        {
            if (logShippingRestoreCommand != null)
            {
                properties.Add(new Property("Database", logShippingRestoreCommand.Database));
                properties.Add(new Property("Shared folder", logShippingRestoreCommand.SharedFolder));
                // LocalFolder is shown under the label Backup folder.
                properties.Add(new Property("Backup folder", logShippingRestoreCommand.LocalFolder));

                if (logShippingRestoreCommand.CleanBackupFilesOlderThanDays.HasValue)
                {
                    properties.Add(new Property("Cleanup backup files older than day(s)", logShippingRestoreCommand.CleanBackupFilesOlderThanDays.Value.ToString()));
                }

                // NoRecovery shows as Non operational; any other RecoveryMode shows as Read-only.
                properties.Add(new Property("Recovery mode", logShippingRestoreCommand.RecoveryMode == RecoveryOptions.NoRecovery ? "Non operational" : "Read-only"));
                // Unlike most flags in this class, this row is added for both values, as True or
                // False.
                properties.Add(new Property("Disconect users", logShippingRestoreCommand.DisconectUsers ? "True" : "False"));

                if (logShippingRestoreCommand.DataFolders != null)
                {
                    // Data and log folder rows appear only when DataFolders is set; unlike the
                    // restore overload, no row names the default case.
                    properties.Add(new Property("Data folder", logShippingRestoreCommand.DataFolders.DataFolder));
                    properties.Add(new Property("Log folder", logShippingRestoreCommand.DataFolders.LogFolder));
                }

                if (logShippingRestoreCommand.NetworkResilience != null)
                {
                    properties.Add(new Property("Network resilience", String.Format("Retry up to: {0} iteration(s), retry after: {1} second(s)",
                        logShippingRestoreCommand.NetworkResilience.RetryUpTo,
                        logShippingRestoreCommand.NetworkResilience.RetryAfter)));
                }
            }
        }

        /// <summary>
        /// The history age row is always added, even for 0; the two flags add rows only when true.
        /// </summary>
        private static void ExtractProperties(BackupHistoryCleanupCommand backupHistoryCleanupCommand, ref List<Property> properties)
        {
            if (backupHistoryCleanupCommand != null)
            {
                properties.Add(new Property("Database", backupHistoryCleanupCommand.Database));
                properties.Add(new Property("Cleanup backup history older than days", backupHistoryCleanupCommand.CleanupBackupHistoryOlderThanDays.ToString()));

                if (backupHistoryCleanupCommand.CreateIndexesBeforeCleanup)
                {
                    properties.Add(new Property("Create indexes before cleanup", "True"));
                }

                if (backupHistoryCleanupCommand.CleanupCorrespondingBackupFiles)
                {
                    properties.Add(new Property("Cleanup corresponding backup files", "True"));
                }
            }
        }

        /// <summary>
        /// Tables and Views must be non-null, since both are enumerated without a check.
        /// </summary>
        private static void ExtractProperties(ReorganizeIndexCommand reorganizeIndexCommand, ref List<Property> properties)
        {
            if (reorganizeIndexCommand != null)
            {
                properties.Add(new Property("Database", reorganizeIndexCommand.Database));

                System.Text.StringBuilder strb = new System.Text.StringBuilder();

                // Every name is followed by a semicolon, the last one included, so tables A and B
                // give "A;B;".
                foreach (string table in reorganizeIndexCommand.Tables)
                {
                    strb.Append(table);
                    strb.Append(";");
                }

                string tables = strb.ToString();

                // An empty Tables collection yields an empty string and therefore no row.
                if (!String.IsNullOrEmpty(tables))
                {
                    properties.Add(new Property("Tables", tables));
                }

                // A fresh builder keeps table names out of the views string.
                strb = new System.Text.StringBuilder();

                foreach (string view in reorganizeIndexCommand.Views)
                {
                    strb.Append(view);
                    strb.Append(";");
                }

                string views = strb.ToString();

                if (!String.IsNullOrEmpty(views))
                {
                    properties.Add(new Property("Views", views));
                }

                if (reorganizeIndexCommand.CompactLargeObjects)
                {
                    properties.Add(new Property("Compact large objects", "True"));
                }

                if (reorganizeIndexCommand.UpdateStatistics)
                {
                    properties.Add(new Property("Update statistics", "True"));
                }
            }
        }

        /// <summary>
        /// Tables and views are handled the same way as in the reorganize overload, followed by the
        /// rebuild-specific options.
        /// </summary>
        private static void ExtractProperties(RebuildIndexCommand rebuildIndexCommand, ref List<Property> properties)
        {
            if (rebuildIndexCommand != null)
            {
                properties.Add(new Property("Database", rebuildIndexCommand.Database));

                System.Text.StringBuilder strb = new System.Text.StringBuilder();

                foreach (string table in rebuildIndexCommand.Tables)
                {
                    strb.Append(table);
                    strb.Append(";");
                }

                string tables = strb.ToString();

                if (!String.IsNullOrEmpty(tables))
                {
                    properties.Add(new Property("Tables", tables));
                }

                strb = new System.Text.StringBuilder();

                foreach (string view in rebuildIndexCommand.Views)
                {
                    strb.Append(view);
                    strb.Append(";");
                }

                string views = strb.ToString();

                if (!String.IsNullOrEmpty(views))
                {
                    properties.Add(new Property("Views", views));
                }

                // Shown only when a value is set, printed as stored with no unit added.
                if (rebuildIndexCommand.ChangeFreeSpacePerPageTo.HasValue)
                {
                    properties.Add(new Property("Change free space per page to", rebuildIndexCommand.ChangeFreeSpacePerPageTo.Value.ToString()));
                }

                if (rebuildIndexCommand.SortResultsInTempDB)
                {
                    properties.Add(new Property("Sort results in temp database", "True"));
                }

                if (rebuildIndexCommand.KeepIndexOnlineWhileReindexing)
                {
                    properties.Add(new Property("Keep index online while reindexing", "True"));
                }
            }
        }

        /// <summary>
        /// Both rows are always added; the size is printed as stored.
        /// </summary>
        private static void ExtractProperties(ShrinkDatabaseCommand shrinkDatabaseCommand, ref List<Property> properties)
        {
            if (shrinkDatabaseCommand != null)
            {
                properties.Add(new Property("Database", shrinkDatabaseCommand.Database));
                properties.Add(new Property("Shrink beyond database size in MB", shrinkDatabaseCommand.ShrinkBeyondDatabaseSizeInMB.ToString()));
            }
        }

        private static void ExtractProperties(ExecuteTSQLCommand executeTSQLCommand, ref List<Property> properties)
        {
            if (executeTSQLCommand != null)
            {
                // The third argument marks this row as script text; it is the only row built here
                // with IsScript set.
                properties.Add(new Property("T-SQL script", executeTSQLCommand.TSQLScript, true));
            }
        }
    }

    /// <summary>
    /// One name/value row of a job's description, with a flag for rows that hold script text.
    /// </summary>
    public class Property
    {
        public string Name { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a TSQL script
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is script; otherwise, <c>false</c>.
        /// </value>
        public bool IsScript { get; set; }

        /// <summary>
        /// isScript defaults to false, so ordinary rows need only a name and a value.
        /// </summary>
        public Property(string name, string value, bool isScript = false)
        {
            Name = name;
            Value = value;
            IsScript = isScript;
        }
    }
}
