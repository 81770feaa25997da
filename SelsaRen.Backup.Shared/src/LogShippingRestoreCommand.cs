/*
 * Applies transaction log backups shipped from a source database to a target database that is kept
 * in a restoring state. Execute copies .bak and .trn files from SharedFolder into LocalFolder.
 * BuildRestoreCommand then reads the backup sets in those local files and picks the source's log
 * backups that continue the target's restore history by LSN. It emits one RESTORE LOG per set,
 * optionally leaving the last in standby, and wraps the batch in single-user and multi-user
 * switches. When no log is ready the job returns Info rather than Fail; other errors are logged,
 * reported in Message and followed by a switch back to multi-user.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using SelsaRen.Common;
using SelsaRen.Backup.Shared.Classes;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class LogShippingRestoreCommand : CommandInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public SqlInstanceAddress Server { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Database { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public SqlInstanceAddress SourceServer { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string SourceDatabase { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public string SharedFolder { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public string LocalFolder { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public RecoveryOptions RecoveryMode { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool DisconectUsers { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public DataFolders DataFolders { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public int? CleanBackupFilesOlderThanDays { get; set; }

         [DataMember(EmitDefaultValue = false)]
        public NetworkResilience NetworkResilience { get; set; }


        public override string Message { get; set; }

        public override string Description
        {
            get { return "Log shipping - Restore transaction log"; }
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

        public override string ServerInstance
        {
            get
            {
                return Server.FullAddress;
            }
        }

        public LogShippingRestoreCommand()
        {
        }

        /// <summary>
        /// Reads backup sets from the files already in LocalFolder and from the target's restore
        /// history, so it needs a live connection and sees only what was copied beforehand.
        /// </summary>
        private string BuildRestoreCommand(SqlConnectionInfo connectionInfo)
        {
            decimal nextLSN;
            var backupFilesInSharedFolder = new List<string>();
            backupFilesInSharedFolder.AddRange(Directory.GetFiles(LocalFolder, "*.bak", SearchOption.TopDirectoryOnly));
            backupFilesInSharedFolder.AddRange(Directory.GetFiles(LocalFolder, "*.trn", SearchOption.TopDirectoryOnly));
            var backupSets = new List<BackupInfo>();
            foreach (string backupFile in backupFilesInSharedFolder)
            {
                // A file whose header cannot be read is logged and skipped, so one bad file does
                // not stop the others.
                try
                {
                    var bk = SqlUtils.ExtractBackupHistory(connectionInfo, backupFile);
                    // Keeps only log backups whose database name is SourceDatabase, the source
                    // side, not Database, the target being restored into.
                    backupSets.AddRange(bk.Where(c => c.DatabaseName == this.SourceDatabase && c.BackupType == BackupType.TransactionLog));
                }
                catch (Exception ex)
                {
                    SelsaRen.Common.Logging.Logger.Exception(ex);
                }
            }
            var order = new List<BackupInfo>();
            //validate restore order
            var lastLog = SqlUtils.GetLastRestoredBackup(connectionInfo, Database, BackupType.TransactionLog);
            var lastFullRestore = SqlUtils.GetLastRestoredBackup(connectionInfo, Database, BackupType.Full);
            // Log restores need a full restore as their base; without one this plain exception
            // ends in Fail, not Info.
            if (lastFullRestore == null)
            {
                throw new Exception("Database is not initialized.");
            }

            // When no log has been restored since the last full restore, the first log is the one
            // whose range covers the full backup's LastLSN: a full backup ending at 1500 pairs
            // with a log spanning 1000 to 2000, and the chain then continues from 2000.
            if (lastLog == null || lastLog.LastLSN < lastFullRestore.LastLSN)
            {
                //get the tlog right after last for full restore until
                var firstBackup = backupSets.Where(c => lastFullRestore.LastLSN >= c.FirstLSN && lastFullRestore.LastLSN <= c.LastLSN).FirstOrDefault();
                if (firstBackup == null)
                {
                    throw new NoTlogBackupFoundReadyToRollforward();
                }
                order.Add(firstBackup);
                nextLSN = firstBackup.LastLSN;
            }
            else
            {
                // Otherwise the chain resumes at the LastLSN of the last log already restored.
                nextLSN = lastLog.LastLSN;
            }

            var isdone = false;
            while(!isdone)
            {
                // Each next log must start exactly where the previous one ended, for example 2000
                // to 2600 and then 2600 to 3100; a gap or a missing file ends the chain, and sets
                // already in order are not picked again.
                var next = backupSets.Where(c => (c.FirstLSN == nextLSN) && !order.Contains(c)).FirstOrDefault();
                if (next == null)
                {
                    isdone = true;//nothing to restore
                    break;
                }
                else
                {
                    order.Add(next);
                    nextLSN = next.LastLSN;
                }
            }
            // Reached when the chain resumed from an earlier log and nothing continues it, which
            // Execute treats as nothing to do yet.
            if (order.Count == 0)
            {
                throw new NoTlogBackupFoundReadyToRollforward();
            }
            var scripts = new List<Scripter.RestoreScript>();
            foreach (var backupSet in order)
            {
                var script = new Scripter.RestoreScript();
                script.Action = RestoreAction.Log;
                script.Database = Database;
                script.Devices = backupSet.Location.ToArray();
                script.BackupSetFileNumber = backupSet.Position;
                // Every log is restored without recovery so further logs can still be applied on
                // later runs; Position selects the set within a device that holds several.
                script.Recovery = RecoveryOptions.NoRecovery;
                scripts.Add(script);
            }

            //update the last one if standby requested
            var lastScript = scripts.LastOrDefault();
            // Only the last restore in the batch gets standby, with an undo file in LocalFolder
            // named from the database, date and time.
            if (this.RecoveryMode == RecoveryOptions.StandBy && lastScript != null)
            {
                lastScript.Recovery = RecoveryOptions.StandBy;
                lastScript.StandByFile = Path.Combine(this.LocalFolder,
                     VariablesProcessor.Process("%Database%_RollbackUndo_%Date%_%Time24h%", this.Server, Database, BackupType.TransactionLog));
            }
            
            // Quotes are doubled for the string literals and ] for the bracketed identifier, so a
            // name such as O'Brien is written as 'O''Brien'.
            var literalName = Database?.Replace("'", "''");
            var bracketedName = Database?.Replace("]", "]]");
            var sqlQuery = new StringBuilder();
            if (DisconectUsers)
            {
                // Skipped when the database does not exist or sys.databases reports state 1
                // (restoring); otherwise other sessions are rolled back and cut off before the
                // restores.
                sqlQuery.AppendLine($@"IF (db_id('{literalName}') IS NOT NULL AND (SELECT state FROM sys.databases WHERE name = '{literalName}') != 1)
                                                         BEGIN ALTER DATABASE [{bracketedName}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE END");
            }

            foreach (var s in scripts)
            {
                sqlQuery.AppendLine(s.GetScript());
            }

            if (DisconectUsers)
            {
                // Uses the same state test after the restores, so a database that is still
                // restoring is left as it is.
                sqlQuery.AppendLine($@"IF (db_id('{literalName}') IS NOT NULL AND (SELECT state FROM sys.databases WHERE name = '{literalName}') != 1)
                                                         BEGIN ALTER DATABASE [{bracketedName}] SET MULTI_USER END");
            }

            return sqlQuery.ToString();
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

                var backupFilesInSharedFolder = new List<string>();
                backupFilesInSharedFolder.AddRange(Directory.GetFiles(SharedFolder, "*.bak", SearchOption.TopDirectoryOnly));
                backupFilesInSharedFolder.AddRange(Directory.GetFiles(SharedFolder, "*.trn", SearchOption.TopDirectoryOnly));
                foreach (string backupFile in backupFilesInSharedFolder)
                {
                    var targetBackupFile = Path.Combine(LocalFolder, Path.GetFileName(backupFile));
                    // An existing local file of the same length counts as already copied; if the
                    // sizes cannot be read, the error is logged and the file is copied again.
                    if (File.Exists(targetBackupFile))
                    {
                        try
                        {
                            long backupfileSize = (new FileInfo(backupFile)).Length;
                            long targetfileSize = (new FileInfo(targetBackupFile)).Length;
                            if (backupfileSize == targetfileSize)
                            {
                                continue;
                            }
                        }
                        catch (Exception ex)
                        {
                            SelsaRen.Common.Logging.Logger.Exception(ex);
                        }                       
                    }

                    // One failed copy aborts the job before any restore runs.
                    if (!NetworkResilience.Copy(backupFile, targetBackupFile, true))
                    {
                        throw new Exception("Failed to copy backups from shared folder");
                    };                    
                }

                var sqlQuery = BuildRestoreCommand(connectionInfo);
                databaseConnection.ExecuteNonQuery(sqlQuery);

                //cleanup
                if (this.CleanBackupFilesOlderThanDays.HasValue)
                {
                    // Cleans LocalFolder under the source database's name, since the local files
                    // hold the source's backups.
                    SqlUtils.CleanBackupFiles(connectionInfo, this.LocalFolder, this.SourceDatabase, this.CleanBackupFilesOlderThanDays);
                }

                return JobResult.Success;
            }
            catch (NoTlogBackupFoundReadyToRollforward ex)
            {
                Message = ex.Message;
                return JobResult.Info;
            }
            catch (Exception ex)
            {
                SelsaRen.Common.Logging.Logger.Exception(ex);
                Message = ex.Message;
                // Runs because the single-user switch may already have taken effect before the
                // failure.
                SqlUtils.SetDatabaseMultiUser(connectionInfo, Database);
                return JobResult.Fail;
            }
        }

        public override void Cancel()
        {
        }

        public override string ToString()
        {
            return "Log shipping - Restore transaction log";
        }

        /// <summary>
        /// Builds the same batch as Execute without copying any files, from what LocalFolder
        /// already holds.
        /// </summary>
        public string GetTSQLScript(SqlConnectionInfo info)
        {
            return BuildRestoreCommand(info);
        }
    }
}
