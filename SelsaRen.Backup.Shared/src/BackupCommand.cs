/*
 * Describes one serializable SQL Server backup job and runs it. Execute connects and turns the
 * properties into a BackupScript through BuildBackupScript, then runs it. It can then run a
 * RESTORE VERIFYONLY over the same devices, push the first device file to S3 and delete it
 * locally, copy a backup folder to a shared folder, and prune old backup files, optionally keeping
 * the restore chain intact. Any exception in that sequence becomes a Fail result with Message set,
 * or a Cancel result when the static cancel flag is set. GetBackupTSQLScript builds the same
 * script without connecting. Copy deep-clones a command through a DataContractSerializer round
 * trip.
 */
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Transfer;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.Shared.Scripter;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using BackupType = SelsaRen.Backup.Shared.BackupType;


namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// DataContractSerializer does not run the constructor when it reads an object. Members that
    /// were omitted for being at their type default therefore come back at that same default, which
    /// matches what was written.
    /// </summary>
    [DataContract]
    public class BackupCommand : CommandInfo
    {
        #region public static methods
        /// <summary>
        /// This flag is static, so it is shared by every instance. Execute resets it to false at
        /// the start, and the catch block reads it to report Cancel instead of Fail.
        /// </summary>
        public static bool cancel { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// Database, Destinations, FilesOrFilegroups and AwsData are left null here, so the caller
        /// must set them. Database in particular is read by the overrides and by script building.
        /// </summary>
        public BackupCommand()
        {
            BackupType = BackupType.Full;
            CopyOnly = false;
            TruncateTransactionLog = true;
            BackupsetName = string.Empty;
            BackupsetDescription = string.Empty;
            RetainDays = 0;
            UseInit = false;
            UseSkip = false;
            UseFormat = false;
            Compression = BackupCompression.Default;
            UseEncryprion = false;
            EncryptionAlghoritm = EncryptionAlghoritm.AES_128;
            EncryptorType = EncryptorType.ServerCertificate;
            VerifyBackup = false;
            UseChecksum = false;
            ContinueOnError = false;
            SnapshotBackup = false;
            // An empty array, rather than null, gives zero mirror devices;
            // FilepathsToBackupDevices also turns null into zero devices.
            Mirrors = new string[0];
        }
        #endregion

        #region public properties
        [DataMember(EmitDefaultValue = false)] public DatabaseInfo Database { get; set; }
        [DataMember(EmitDefaultValue = false)] public BackupType BackupType { get; set; }
        [DataMember(EmitDefaultValue = false)] public BackupComponent BackupComponent { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool TruncateTransactionLog { get; set; }
        /// <summary>
        /// Entries containing a dot are taken as files and the rest as filegroup names; see
        /// BuildBackupScript.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public string[] FilesOrFilegroups { get; set; }
        [DataMember(EmitDefaultValue = false)] public string BackupsetName { get; set; }
        [DataMember(EmitDefaultValue = false)] public string BackupsetDescription { get; set; }
        /// <summary>
        /// Each entry is expanded by VariablesProcessor.Process. The first resulting device is the
        /// file that gets uploaded to S3 and deleted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public string[] Destinations { get; set; }
        [DataMember(EmitDefaultValue = false)] public string[] Mirrors { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool UseInit { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool UseFormat { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool UseEncryprion { get; set; }
        [DataMember(EmitDefaultValue = false)] public BackupCompression Compression { get; set; }
        [DataMember(EmitDefaultValue = false)] public EncryptionAlghoritm EncryptionAlghoritm { get; set; }
        [DataMember(EmitDefaultValue = false)] public EncryptorType EncryptorType { get; set; }
        [DataMember(EmitDefaultValue = false)] public string EncryptorName { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool CopyOnly { get; set; }
        [DataMember(EmitDefaultValue = false)] public int RetainDays { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool UseSkip { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool VerifyBackup { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool UseChecksum { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool ContinueOnError { get; set; }
        /// <summary>
        /// The copy step runs only when both this and CopyToSharedFolder are non-empty.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public string CopyFromBackupFolder { get; set; }
        [DataMember(EmitDefaultValue = false)] public string CopyToSharedFolder { get; set; }
        /// <summary>
        /// Null turns cleanup off. Cleanup is also skipped when IsUrl is true.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public int? CleanBackupFilesOlderThanDays { get; set; }
        /// <summary>
        /// This is copied into the script only when IsUrl is true.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public string Credentials { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool IsUrl { get; set; }
        [DataMember(EmitDefaultValue = false)] public NetworkResilience NetworkResilience { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool KeepChainIntact { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool SnapshotBackup { get; set; }

        /// <summary>
        /// When this is non-null and IsAmazon is true, URL destinations are written as local file
        /// devices. The file is then uploaded to the bucket and removed.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public AwsData AwsData { get; set; }

        #endregion

        #region overrides
        public override string Action => this.ToString();

        public override string DatabaseName => Database.Name;

        /// <summary>
        /// Database is formatted through its own ToString, and Database.Address must also be set.
        /// </summary>
        public override string Description => $"{BackupType.ToDescription()} of {Database} on {Database.Address}";

        public override string ServerInstance => Database.Address.FullAddress;
        public override string Message { get; set; }
        #endregion

        #region public methods

        /// <summary>
        /// Serializing and reading back gives a copy that shares no references with the source.
        /// Message has no DataMember attribute, so it is not carried over, and the static cancel
        /// flag is untouched.
        /// </summary>
        public static BackupCommand Copy(BackupCommand sourceCommand)
        {
            using (MemoryStream tempStream = new MemoryStream())
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(BackupCommand));
                serializer.WriteObject(tempStream, sourceCommand);
                // The stream has to be rewound first; otherwise ReadObject would start at the end
                // of what was just written.
                tempStream.Position = 0;
                return (BackupCommand) serializer.ReadObject(tempStream);
            }
        }
        #endregion

        #region public methods
        public override void Cancel()
        {
        }

        /// <summary>
        /// The steps run strictly in order, and any throw skips every later step. For example, a
        /// failed upload means no local delete, no shared-folder copy and no cleanup.
        /// </summary>
        public override JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChanged)
        {
            try
            {
                cancel = false;
                using (DatabaseConnection connection = new DatabaseConnection(connectionInfo))
                {
                    // The exception thrown here is caught below, so the job returns Fail with this
                    // text in Message.
                    if (!connection.Connect())
                    {
                        throw new Exception("Failed to connect to SQL Server to execute command.");
                    }
                    
                    BackupScript backupScript = BuildBackupScript(connection);
                    connection.ExecuteNonQuery(backupScript.GetScript());
                    if (VerifyBackup)
                    {
                        // Verification covers only the primary devices, not MirrorDevices, and
                        // runs after the backup has finished.
                        connection.ExecuteNonQuery(BuildVerifyScript(backupScript));
                    }
                    if (AwsData != null && AwsData.IsAmazon)
                    {
                        // Upload failures are logged inside UploadBackupToAws and rethrown, so
                        // the local file is kept when the upload failed.
                        UploadBackupToAws(backupScript.Devices.FirstOrDefault()?.Name);
                        // This line is reached only when the upload returned normally.
                        // FirstOrDefault gives null when there are no devices, and
                        // File.Exists(null) returns false, so nothing is deleted in that case.
                        if (File.Exists(backupScript.Devices.FirstOrDefault()?.Name))
                        {
                            File.Delete(backupScript.Devices.FirstOrDefault()?.Name);
                        }
                    }
                    // The && chain means NetworkResilience.Copy is called only when both folders
                    // are set. A false result fails the whole job even though the backup itself
                    // already succeeded.
                    if (!string.IsNullOrEmpty(CopyFromBackupFolder) && !string.IsNullOrEmpty(CopyToSharedFolder) && !NetworkResilience.Copy(CopyFromBackupFolder, CopyToSharedFolder, true))
                    {
                        throw new Exception("Failed to copy backup to shared folder");
                    }
                    if (CleanBackupFilesOlderThanDays.HasValue && !IsUrl)
                    {
                        // Without chain keeping, cleanup is purely age-based and is left entirely
                        // to SqlUtils.
                        if (KeepChainIntact == false)
                        {
                            SqlUtils.CleanBackupFiles(connectionInfo, DatabaseName, CleanBackupFilesOlderThanDays);
                        }
                        else
                        {
                            // For example, 7 days gives a cutoff of the current time minus 7 days.
                            // HasValue was checked above, so the conversion never sees null.
                            DateTime maxDeletionDate = DateTime.Now.AddDays(-Convert.ToDouble(CleanBackupFilesOlderThanDays));
                            // If a full backup exists between the cutoff and now, older backups
                            // are not needed to restore it, so plain age-based cleanup runs in the
                            // else branch. Otherwise the newest chain before the cutoff has to be
                            // protected.
                            if (!SqlUtils.GetBackupHistoryDateTime(connectionInfo, DatabaseName, maxDeletionDate, DateTime.Now).Any(i => i.BackupType == BackupType.Full))
                            {
                                // Passing null as the start gives the history that ends at the
                                // cutoff.
                                List<BackupInfo> backups = SqlUtils.GetBackupHistoryDateTime(connectionInfo, DatabaseName, null, maxDeletionDate);
                                // remove all dependendent backups if chain is established
                                BackupInfo latestFullBackup = backups.Where(i => i.BackupType == BackupType.Full).OrderByDescending(i => i.StartDate)
                                    .FirstOrDefault();
                                // When no full backup lies before the cutoff, the newest
                                // differential is used as the anchor, and failing that the newest
                                // log backup, so latestFullBackup may hold a non-full backup.
                                if (latestFullBackup == null)
                                {
                                    latestFullBackup = backups.Where(i => i.BackupType == BackupType.DifferentialDatabase).OrderByDescending(i => i.StartDate)
                                        .FirstOrDefault();
                                    if (latestFullBackup == null)
                                    {
                                        latestFullBackup = backups.Where(i => i.BackupType == BackupType.TransactionLog).OrderByDescending(i => i.StartDate)
                                            .FirstOrDefault();
                                    }
                                }
                                // With no backup at all before the cutoff, nothing is deleted on
                                // this path.
                                if (latestFullBackup != null)
                                {
                                    List<BackupInfo> dontDelete;
                                    // In msdb history, a differential's or log's DatabaseBackupLSN
                                    // equals the CheckpointLSN of the full backup it is based on.
                                    // A full anchor is therefore matched on its CheckpointLSN, and
                                    // a non-full anchor on its own DatabaseBackupLSN, which finds
                                    // backups sharing the same base. SIMPLE databases keep
                                    // differentials; other recovery models keep log backups, so
                                    // differentials before the cutoff are not protected there.
                                    if (Database.RecoveryModel == "SIMPLE")
                                    {
                                        if (latestFullBackup.BackupType == BackupType.Full)
                                        {
                                            dontDelete = backups.Where(i => i.BackupType == BackupType.DifferentialDatabase && i.DatabaseBackupLSN == latestFullBackup.CheckpointLSN).ToList();
                                        }
                                        else
                                        {
                                            dontDelete = backups.Where(i => i.BackupType == BackupType.DifferentialDatabase && i.DatabaseBackupLSN == latestFullBackup.DatabaseBackupLSN).ToList();
                                        }
                                    }
                                    else
                                    {
                                        if (latestFullBackup.BackupType == BackupType.Full)
                                        {
                                            dontDelete = backups.Where(i => i.BackupType == BackupType.TransactionLog && i.DatabaseBackupLSN == latestFullBackup.CheckpointLSN).ToList();
                                        }
                                        else
                                        {
                                            dontDelete = backups.Where(i => i.BackupType == BackupType.TransactionLog && i.DatabaseBackupLSN == latestFullBackup.DatabaseBackupLSN).ToList();
                                        }
                                    }
                                    // The same comparer drives both Contains and Except, so "same
                                    // backup" is decided by BackupInfoEqualityComparer rather than
                                    // by reference.
                                    BackupInfoEqualityComparer backupInfoEqualityComparer = new BackupInfoEqualityComparer();
                                    if (!dontDelete.Contains(latestFullBackup, backupInfoEqualityComparer))
                                    {
                                        dontDelete.Add(latestFullBackup);
                                    }
                                    // History is read again with the same bounds, and everything
                                    // before the cutoff except the kept set is removed. For
                                    // example, with a full backup at day -12, another at -10 and
                                    // logs at -9 and -8 based on the -10 one, a FULL-model
                                    // database keeps the -10 full and those logs and deletes the
                                    // -12 full.
                                    SqlUtils.CleanBackupFiles(connectionInfo, SqlUtils.GetBackupHistoryDateTime(connectionInfo, DatabaseName, null, maxDeletionDate)
                                        .Except(dontDelete, backupInfoEqualityComparer).ToList());
                                }
                            }
                            else
                            {
                                SqlUtils.CleanBackupFiles(connectionInfo, DatabaseName, CleanBackupFilesOlderThanDays);
                            }
                        }
                    }
                    return JobResult.Success;
                }
            }
            catch (Exception ex)
            {
                // Both branches log the exception; only the Message text and the result differ.
                if (cancel)
                {
                    Logger.Exception(ex);
                    Message = "Job canceled by user";
                    return JobResult.Cancel;
                }
                Logger.Exception(ex);
                Message = ex.Message;
                return JobResult.Fail;
            }
        }

        /// <summary>
        /// Exceptions are logged and rethrown, so callers can tell a failed upload from a
        /// successful one.
        /// </summary>
        public void UploadBackupToAws(string filepath)
        {
            // Credentials and the region are read from AwsData before the try. A failure there is
            // therefore not logged here but still reaches Execute's catch.
            BasicAWSCredentials credential = AWSAgentHelper.GetAWSCredential(AwsData);
            string region = AwsData.Region;
            try
            {
                using (IAmazonS3 client
                    = new AmazonS3Client(credential, AWSAgentHelper.GetS3Config(region)))
                {
                    TransferUtility utility = new TransferUtility(client);
                    // This overload takes the object key from the file's name. The client is
                    // disposed once the upload has returned.
                    utility.Upload(filepath, AwsData.Bucket);
                }
            }
            catch (AmazonS3Exception awsex)
            {
                Logger.Exception(awsex);
                // A bare throw keeps the original stack trace, which lets Execute skip deleting
                // the local file.
                throw;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Action also returns this text, so a command is labelled by its backup type's
        /// description.
        /// </summary>
        public override string ToString()
        {
            return BackupType.ToDescription();
        }

        #endregion

        #region public

        /// <summary>
        /// No connection is needed, so this can produce the T-SQL for display. For local
        /// destinations, FilepathsToBackupDevices still creates missing directories as a side
        /// effect.
        /// </summary>
        public string GetBackupTSQLScript()
        {
            return BuildBackupScript().GetScript();
        }

        #endregion

        #region private methods

        /// <summary>
        /// BackupType picks the action. Full and DifferentialDatabase back up the database, File
        /// and DifferentialFile back up files, the two differential types also set Differential,
        /// and TransactionLog backs up the log with the truncation setting.
        /// </summary>
        private BackupScript BuildBackupScript(DatabaseConnection connection = null)
        {
            BackupScript backupScript = new BackupScript();
            backupScript.Database = Database.Name;
            if (BackupType == BackupType.Full || BackupType == BackupType.DifferentialDatabase)
            {
                backupScript.Action = BackupAction.Database;
            }
            if (BackupType == BackupType.File || BackupType == BackupType.DifferentialFile)
            {
                backupScript.Action = BackupAction.Files;
                List<string> files = new List<string>();
                List<string> filegroups = new List<string>();
                foreach (string fileOrFilegroup in FilesOrFilegroups)
                {
                    if (fileOrFilegroup.Contains("."))
                    {
                        // Only the text after the last dot is kept as the file name, and empty
                        // pieces are dropped. "FG1.Data1" gives "Data1", "a..b" gives "b", and
                        // "FG1." gives "FG1" as a file.
                        string[] pieces = fileOrFilegroup.Split(new[] {"."}, StringSplitOptions.RemoveEmptyEntries);
                        files.Add(pieces.Last());
                    }
                    else
                    {
                        filegroups.Add(fileOrFilegroup);
                    }
                }
                backupScript.DatabaseFiles = files.ToArray();
                backupScript.DatabaseFileGroups = filegroups.ToArray();
            }
            // This runs after the action was chosen, so it marks both database and file
            // differentials.
            if (BackupType == BackupType.DifferentialDatabase || BackupType == BackupType.DifferentialFile)
            {
                backupScript.Differential = true;
            }
            if (BackupType == BackupType.TransactionLog)
            {
                backupScript.Action = BackupAction.Log;
                // Truncation is set only for log backups; for other types TruncateTransactionLog
                // is ignored.
                backupScript.TruncateTransactionLog = TruncateTransactionLog;
            }
            backupScript.CopyOnly = CopyOnly;
            // Variables in the set name and description are expanded against this database and
            // backup type.
            backupScript.BackupsetName = VariablesProcessor.Process(BackupsetName, Database, BackupType);
            backupScript.BackupsetDescription = VariablesProcessor.Process(BackupsetDescription, Database, BackupType);
            backupScript.Devices = FilepathsToBackupDevices(Destinations);
            backupScript.MirrorDevices = FilepathsToBackupDevices(Mirrors);
            if (IsUrl)
            {
                backupScript.Credential = Credentials;
            }
            backupScript.RetainDays = RetainDays;
            backupScript.Init = UseInit;
            backupScript.Skip = UseSkip;
            backupScript.Format = UseFormat;
            backupScript.Compression = Compression;
            backupScript.SnapshotBackup = SnapshotBackup;
            // The algorithm, encryptor type and name are applied only when UseEncryprion is true.
            if (UseEncryprion)
            {
                backupScript.Encryption = new EncryptionOptions(EncryptionAlghoritm, EncryptorType, EncryptorName);
            }
            backupScript.VerifyBackup = VerifyBackup;
            backupScript.Checksum = UseChecksum;
            backupScript.ContinueOnError = ContinueOnError;
            return backupScript;
        }

        /// <summary>
        /// The FROM clause comes from GetDevicesScript over Devices, so it names the same targets
        /// the backup wrote.
        /// </summary>
        private string BuildVerifyScript(BackupScript backupScript)
        {
            System.Text.StringBuilder verifyScript = new System.Text.StringBuilder();
            verifyScript.AppendFormat($"RESTORE VERIFYONLY FROM ");
            verifyScript.AppendFormat(backupScript.GetDevicesScript(backupScript.Devices));
            return verifyScript.ToString();
        }

        /// <summary>
        /// A null array gives no devices. URL paths become Url devices and local paths become File
        /// devices.
        /// </summary>
        private BackupDevice[] FilepathsToBackupDevices(string[] filepaths)
        {
            List<BackupDevice> devices = new List<BackupDevice>();
            if (filepaths == null)
            {
                return devices.ToArray();
            }
            foreach (string destination in filepaths)
            {
                string filepath = VariablesProcessor.Process(destination, Database, BackupType);
                if (IsUrl)
                {
                    devices.Add(new BackupDevice(filepath, DeviceType.Url));
                    if (AwsData != null && AwsData.IsAmazon)
                    {
                        // For S3 the list is cleared on every pass, so only the last destination
                        // survives, as a File device. Destinations ["a","b"] yield one File device
                        // "b".
                        devices.Clear();
                        devices.Add(new BackupDevice(filepath, DeviceType.File));
                    }
                }
                else
                {
                    // For a local file that does not exist yet, its parent directory is created.
                    // Errors are only logged, and the device is added either way.
                    try
                    {
                        FileInfo file = new FileInfo(filepath);
                        if (!file.Exists)
                        {
                            file.Directory.Create();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex);
                    }
                    devices.Add(new BackupDevice(filepath, DeviceType.File));
                }
            }
            return devices.ToArray();
        }

        #endregion
    }
}
