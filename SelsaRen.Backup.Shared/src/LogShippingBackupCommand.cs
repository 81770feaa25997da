/*
 * Backs up one database's transaction log to a file in a local folder and then, unless that folder
 * is already the shared one, copies the file to a network share where a log-shipping restore can
 * pick it up. BuildBackupCommand expands the file name template and produces the T-SQL text.
 * Execute connects, runs that text, copies the file through NetworkResilience and optionally
 * deletes old backup files. Failures at any step are logged and reported through Message with a
 * Fail result instead of being thrown, and GetTSQLScript returns the same script text without
 * connecting.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SelsaRen.Backup.Shared.Classes;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class LogShippingBackupCommand : CommandInfo
    {
        /// <summary>
        /// With EmitDefaultValue off, null references, false flags and a null day count are left
        /// out of the serialized form.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public SqlInstanceAddress Server { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Database { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackupFolder{ get; set; }//local backups
        [DataMember(EmitDefaultValue = false)]
        public bool BackupFolderIsSharedFolder { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string SharedFolder { get; set; }//network shared
        [DataMember(EmitDefaultValue = false)]
        public string BackupName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackupDescription { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackupFilename { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public BackupCompression Compression { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool DeleteExistingBackupFiles { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? CleanBackupFilesOlderThanDays { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public NetworkResilience NetworkResilience { get; set; }

        /// <summary>
        /// Holds the error text set by a failing Execute; it has no DataMember attribute, so it is
        /// not serialized.
        /// </summary>
        public override string Message { get; set; }

        public override string Description
        {
            get { return "Log shipping - Backup transaction log"; }
        }
        public override string Action
        {
            get
            {
                return this.ToString();
            }
        }

        public override string DatabaseName
        {
            get
            {
                return Database;
            }
        }

        /// <summary>
        /// Reads Server directly, so a command without a Server throws here.
        /// </summary>
        public override string ServerInstance
        {
            get
            {
                return Server.FullAddress;
            }
        }

        public LogShippingBackupCommand()
        {

        }
        /// <summary>
        /// Hands the expanded name back through filename, so Execute copies the same file the
        /// script wrote instead of expanding the template a second time.
        /// </summary>
        private string BuildBackupCommand(SqlConnectionInfo connectionInfo, out string filename)
        {
            filename = VariablesProcessor.Process(BackupFilename, this.Server, Database, BackupType.TransactionLog);
            var script = new Scripter.BackupScript();
            script.Action = BackupAction.Log;
            // A log backup with truncation, written to one file device at BackupFolder combined
            // with the expanded name.
            script.TruncateTransactionLog = true;
            script.Database = Database;
            script.BackupsetName = BackupName;
            script.BackupsetDescription = this.BackupDescription;
            script.Compression = this.Compression;
            script.Devices = new[] { new Scripter.BackupDevice(Path.Combine(this.BackupFolder, filename), DeviceType.File) };

            return script.GetScript();
        }
        public override JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChangedEventHandler)
        {
            try
            {
                var databaseConnection = new DatabaseConnection(connectionInfo);
                if (!databaseConnection.Connect())
                {
                    throw new Exception("Failed to connect to SQL Server to execute command.");
                }

                string filename;
                var sqlQuery = BuildBackupCommand(connectionInfo, out filename);
                databaseConnection.ExecuteNonQuery(sqlQuery);
                // When BackupFolder is already the shared folder, the file is left where it is;
                // otherwise it is copied to SharedFolder under the same name, and a failed copy
                // fails the job even though the backup has already been taken.
                if (!BackupFolderIsSharedFolder)
                {
                    if (!NetworkResilience.Copy(Path.Combine(BackupFolder, filename), Path.Combine(SharedFolder, filename), true))
                    {
                        throw new Exception("Failed to copy backup to shared folder");
                    };
                }

                // Cleanup runs only when a day count is set and is given BackupFolder and this
                // database's name.
                if (this.CleanBackupFilesOlderThanDays.HasValue)
                {
                    SqlUtils.CleanBackupFiles(connectionInfo, BackupFolder, Database, this.CleanBackupFilesOlderThanDays);
                }

                return JobResult.Success;
            }
            catch (Exception ex)
            {
                SelsaRen.Common.Logging.Logger.Exception(ex);
                Message = ex.Message;
                return JobResult.Fail;
            }
        }

        public override void Cancel()
        {

        }

        public override string ToString()
        {
            return "Log shipping - Backup transaction log";
        }

        /// <summary>
        /// Returns the script for preview; the expanded file name is discarded.
        /// </summary>
        public string GetTSQLScript()
        {
            string n;
            return BuildBackupCommand(null, out n);
        }
    }
}
