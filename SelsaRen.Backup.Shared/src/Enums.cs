/*
 * Shared enums carried in data contracts between the agent, its services and the scripting code.
 * Many members are aliases that share a value with another member, so they compare equal, a switch
 * cannot list both, and ToString on such a value may print any of its names. The Flags enums use
 * powers of two so values can be combined.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    // Members that callers spell differently for the same meaning share one value.

    [DataContract]
    public enum JobResult
    {
        /// <summary>
        /// Success and Succeeded are one value, while SuccessInfo (6) is a separate result and does
        /// not equal Success.
        /// </summary>
        [EnumMember] Success = 0,
        [EnumMember] Succeeded = Success,
        [EnumMember] Failure = 1,
        [EnumMember] Fail = Failure,
        [EnumMember] Failed = Failure,
        [EnumMember] Info = 2,
        [EnumMember] Cancel = 3,
        [EnumMember] Canceled = Cancel,
        [EnumMember] Skip = 4,
        [EnumMember] Skipped = Skip,
        [EnumMember] InProgress = 5,
        [EnumMember] SuccessInfo = 6
    }

    [DataContract]
    public enum JobStatus
    {
        [EnumMember] Idle = 0,
        [EnumMember] Stopped = Idle,
        [EnumMember] Running = 1,
        [EnumMember] InProgress = Running
    }

    [DataContract]
    public enum BackupType
    {
        /// <summary>
        /// These are the program's own codes, not the msdb letters or the RESTORE HEADERONLY
        /// numbers. SqlUtils maps both onto them and gives Unknown (99) to any code it does not
        /// know.
        /// </summary>
        [EnumMember] Full = 0,
        [EnumMember] Database = Full,
        [EnumMember] DatabaseFull = Full,
        [EnumMember] FullDatabase = Full,
        [EnumMember] DifferentialDatabase = 1,
        [EnumMember] Differential = DifferentialDatabase,
        [EnumMember] DatabaseDifferential = DifferentialDatabase,
        [EnumMember] TransactionLog = 2,
        [EnumMember] Transaction = TransactionLog,
        [EnumMember] File = 3,
        [EnumMember] Files = File,
        [EnumMember] FilesOrFilegroups = File,
        [EnumMember] DifferentialFile = 4,
        [EnumMember] FilesDifferential = DifferentialFile,
        [EnumMember] FilesOrFilegroupsDifferential = DifferentialFile,
        [EnumMember] Filegroup = 5,
        [EnumMember] PartialDatabase = 6,
        [EnumMember] Copy = 7,
        [EnumMember] Unknown = 99
    }

    [DataContract]
    public enum DeviceType
    {
        /// <summary>
        /// BackupDevice.GetScript writes URL for Url and DISK for every other value.
        /// </summary>
        [EnumMember] File = 0,
        [EnumMember] Disk = File,
        [EnumMember] Url = 1,
        [EnumMember] Azure = Url
    }

    /// <summary>
    /// Picks the BACKUP form in BackupScript: Log writes BACKUP LOG, while Database and Files write
    /// BACKUP DATABASE, and Files also adds the FILE/FILEGROUP list.
    /// </summary>
    public enum BackupAction
    {
        Database,
        Files,
        Log
    }

    [Flags, DataContract]
    public enum WeekDay
    {
        /// <summary>
        /// Days combine by OR, so Mon | Wed | Fri is 1 + 4 + 16 = 21, and None (0) means no day.
        /// </summary>
        [EnumMember] None = 0,
        [EnumMember] Mon = 1,
        [EnumMember] Monday = Mon,
        [EnumMember] Tue = 2,
        [EnumMember] Tuesday = Tue,
        [EnumMember] Wed = 4,
        [EnumMember] Wednesday = Wed,
        [EnumMember] Thu = 8,
        [EnumMember] Thursday = Thu,
        [EnumMember] Fri = 16,
        [EnumMember] Friday = Fri,
        [EnumMember] Sat = 32,
        [EnumMember] Saturday = Sat,
        [EnumMember] Sun = 64,
        [EnumMember] Sunday = Sun
    }

    [Flags, DataContract]
    public enum MonthlySegment
    {
        /// <summary>
        /// Segments of a month that can be combined, for example First | Last = 17. Undefined (0)
        /// is the default.
        /// </summary>
        [EnumMember] Undefined = 0,
        [EnumMember] First = 1,
        [EnumMember] Second = 2,
        [EnumMember] Third = 4,
        [EnumMember] Fourth = 8,
        [EnumMember] Last = 16
    }

    [DataContract]
    public enum MonthlySheduleType
    {
        [EnumMember] OnMonthDay = 0,
        [EnumMember] Day = OnMonthDay,
        [EnumMember] OnMonthSegmentWeekDay = 1
    }

    [DataContract]
    public enum DailyOccuranceType
    {
        [EnumMember] OnceAt = 0,
        [EnumMember] Once = OnceAt,
        [EnumMember] EveryTime = 1,
        [EnumMember] Every = EveryTime
    }

    /// <summary>
    /// What an agent reloads from the central repository on Sync.
    /// </summary>
    [Flags, DataContract]
    public enum SyncFlags
    {
        [EnumMember] Connections = 1,
        [EnumMember] RemoteAgent = Connections,
        [EnumMember] Jobs = 2,
        [EnumMember] ScheduleInfo = Jobs,
        [EnumMember] EmailSettings = 4,
        [EnumMember] EmailInfo = EmailSettings,
        /// <summary>
        /// Crd sets all three bits, 1 | 2 | 4 = 7, so a sync with it reloads everything.
        /// </summary>
        [EnumMember] Crd = Connections | Jobs | EmailSettings
    }

    [DataContract]
    public enum NotifyEvents
    {
        /// <summary>
        /// Numbered differently from JobResult: Cancel is 2 here but 3 there, and Info is 4 here
        /// but 2 there, so converting between the two by casting the number gives the wrong member.
        /// </summary>
        [EnumMember] Success = 0,
        [EnumMember] Failure = 1,
        [EnumMember] Failed = Failure,
        [EnumMember] Error = Failure,
        [EnumMember] Cancel = 2,
        [EnumMember] Skip = 3,
        [EnumMember] Info = 4
    }

    [DataContract]
    public enum RecoveryOptions
    {
        /// <summary>
        /// Recovery (0) is the default, so a RestoreScript left unset writes RECOVERY. StandBy
        /// writes STANDBY with the StandByFile path.
        /// </summary>
        [EnumMember] Recovery = 0,
        [EnumMember] NoRecovery = 1,
        [EnumMember] StandBy = 2
    }

    [DataContract]
    public enum RestoreFrom
    {
        [EnumMember] FolderScan = 0,
        [EnumMember] BackupFolderScan = FolderScan,
        [EnumMember] SpecificBackupFiles = 1,
        [EnumMember] BackupFiles = SpecificBackupFiles,
        [EnumMember] Local = SpecificBackupFiles,
        [EnumMember] Amazon = 2,
        [EnumMember] AwsAmazon = Amazon
    }

    [DataContract]
    public enum PatternRestoreType
    {
        [EnumMember] LatestFull = 0,
        [EnumMember] LatestFullOnly = LatestFull,
        [EnumMember] FolderScan = LatestFull,
        [EnumMember] Database = LatestFull,
        [EnumMember] LatestFullDiff = 1,
        [EnumMember] LatestFullAndLatestDiff = LatestFullDiff,
        [EnumMember] DiffFull = LatestFullDiff,
        [EnumMember] LatestFullDiffTLog = 2,
        [EnumMember] LatestFullAndLatestDiffAndLatestTLogs = LatestFullDiffTLog,
        [EnumMember] LogDiffFull = LatestFullDiffTLog
    }

    [DataContract]
    public enum SqlServerAuthentication
    {
        [EnumMember] Windows = 0,
        [EnumMember] TrustedConnection = Windows,
        [EnumMember] SqlServer = 1,
        [EnumMember] AzureAdPassword = 2,
        [EnumMember] AzureAdIntegrated = 3
    }

    [DataContract]
    public enum BackupCompression
    {
        /// <summary>
        /// Default adds no compression option to the BACKUP script, leaving the server setting in
        /// effect. On writes COMPRESSION and Off writes NO_COMPRESSION.
        /// </summary>
        [EnumMember] Default = 0,
        [EnumMember] UseBackupDefaultSettings = Default,
        [EnumMember] On = 1,
        [EnumMember] Compress = On,
        [EnumMember] Yes = On,
        [EnumMember] Off = 2,
        [EnumMember] DoNotCompress = Off,
        [EnumMember] No = Off
    }

    [DataContract]
    public enum EncryptionAlghoritm
    {
        /// <summary>
        /// EncryptionOptions.GetScript writes AES_128 for AES_128, for AES128 and for any value
        /// outside the four defined ones.
        /// </summary>
        [EnumMember] AES_128 = 0,
        [EnumMember] AES128 = AES_128,
        [EnumMember] AES192 = 1,
        [EnumMember] AES256 = 2,
        [EnumMember] TripleDES = 3
    }

    [DataContract]
    public enum EncryptorType
    {
        /// <summary>
        /// ServerCertificate is the default (0), so EncryptionOptions writes SERVER CERTIFICATE
        /// unless Asymmetric is chosen.
        /// </summary>
        [EnumMember] ServerCertificate = 0,
        [EnumMember] Certificate = ServerCertificate,
        [EnumMember] Asymmetric = 1
    }

    [DataContract]
    public enum BackupComponent
    {
        [EnumMember] Database = 0,
        [EnumMember] TlogBackup = 1
    }

    /// <summary>
    /// Database file kinds as RESTORE FILELISTONLY reports them (D and L).
    /// </summary>
    [DataContract]
    public enum FileType
    {
        /// <summary>
        /// SqlUtils sets SqlServerLogFile only for type L and SqlServerDataFile for every other
        /// type letter.
        /// </summary>
        [EnumMember] SqlServerDataFile = 0,
        [EnumMember] SqlServerLogFile = 1
    }
}

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// RestoreScript writes RESTORE LOG for Log and RESTORE DATABASE for anything else.
    /// </summary>
    public enum RestoreAction
    {
        Database,
        Log
    }
}
