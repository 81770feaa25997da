/*
 * Builds T-SQL text for RESTORE DATABASE/LOG and DBCC CHECKDB from properties, reusing
 * BackupDevice for the FROM list and Sql for quoting. SqlUtils.LoadObject fills a RestoreScript
 * from a backup's file list to restore it under a new name.
 */
using System.Collections.Generic;
using System.Linq;

namespace SelsaRen.Backup.Shared.Scripter
{
    public class RelocateFile
    {
        public RelocateFile(string logicalFileName, string physicalFileName)
        {
            LogicalFileName = logicalFileName;
            PhysicalFileName = physicalFileName;
        }

        /// <summary>
        /// LogicalFileName must match a logical name in the backup's file list. PhysicalFileName is
        /// the target path as the server sees it.
        /// </summary>
        public string LogicalFileName { get; set; }
        public string PhysicalFileName { get; set; }
    }

    /// <summary>
    /// Writes RESTORE DATABASE / RESTORE LOG for one backup set.
    /// </summary>
    public class RestoreScript
    {
        public RestoreAction Action { get; set; }
        public string Database { get; set; }
        /// <summary>The files restored alone (RESTORE DATABASE … FILE = …); none restores the whole database.</summary>
        public string[] DatabaseFiles { get; set; }
        public BackupDevice[] Devices { get; set; }
        public RelocateFile[] RelocateFiles { get; set; }
        public int BackupSetFileNumber { get; set; }
        public bool Replace { get; set; }
        public RecoveryOptions Recovery { get; set; }
        public string StandByFile { get; set; }

        public string GetScript()
        {
            var options = new List<string>();
            // 0 leaves out FILE =, so the server reads the first backup set on the device. Any
            // other number picks the set at that position.
            if (BackupSetFileNumber > 0) options.Add("FILE = " + BackupSetFileNumber);
            options.AddRange((RelocateFiles ?? new RelocateFile[0])
                .Select(file => string.Format("MOVE {0} TO {1}", Sql.Literal(file.LogicalFileName), Sql.Literal(file.PhysicalFileName))));
            if (Replace) options.Add("REPLACE");
            // A recovery option is always written. The default value Recovery gives RECOVERY, and
            // StandBy with a null StandByFile writes STANDBY = N''.
            if (Recovery == RecoveryOptions.NoRecovery) options.Add("NORECOVERY");
            else if (Recovery == RecoveryOptions.StandBy) options.Add("STANDBY = " + Sql.Literal(StandByFile));
            else options.Add("RECOVERY");

            // Each entry starts with a space, so files a and b give FILE = N'a', FILE = N'b' right
            // after the database name.
            string files = string.Join(",", (DatabaseFiles ?? new string[0]).Select(file => " FILE = " + Sql.Literal(file)));
            // Devices must not be null. Database Sales, one disk device and the defaults give
            // RESTORE DATABASE [Sales] FROM DISK = N'C:\b\s.bak' WITH RECOVERY.
            return string.Format("RESTORE {0} {1}{2} FROM {3} WITH {4}", Action == RestoreAction.Log ? "LOG" : "DATABASE",
                Sql.Identifier(Database), files, string.Join(", ", Devices.Select(device => device.GetScript())), string.Join(", ", options));
        }
    }

    public enum IntegrityCheckType
    {
        /// <summary>
        /// Numbering starts at 1, so default(IntegrityCheckType) is 0 and adds neither option.
        /// </summary>
        PhysicalOnly = 1,
        DataPurity
    }

    /// <summary>
    /// Writes DBCC CHECKDB for one database.
    /// </summary>
    public class DBCCCheckDBScript
    {
        public string Database { get; set; }
        public IntegrityCheckType IntegrityCheckType { get; set; }
        public bool ExtendedLogicalChecks { get; set; }
        public bool TabLock { get; set; }
        public bool NoInfoMsgs { get; set; }

        public string GetScript()
        {
            var options = new List<string>();
            if (IntegrityCheckType == IntegrityCheckType.PhysicalOnly) options.Add("PHYSICAL_ONLY");
            if (IntegrityCheckType == IntegrityCheckType.DataPurity) options.Add("DATA_PURITY");
            if (ExtendedLogicalChecks) options.Add("EXTENDED_LOGICAL_CHECKS");
            if (TabLock) options.Add("TABLOCK");
            if (NoInfoMsgs) options.Add("NO_INFOMSGS");
            // The database is passed as a string literal. With no options, the text is DBCC
            // CHECKDB (N'Sales').
            string script = "DBCC CHECKDB (" + Sql.Literal(Database) + ")";
            return options.Count == 0 ? script : script + " WITH " + string.Join(", ", options);
        }
    }
}
