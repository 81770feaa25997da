/*
 * Restores a database from a backup file and moves each of its files into one target folder.
 * BuildCommand embeds the backup path, folder and database name in a T-SQL batch. The batch lists
 * the files in the backup, builds a RESTORE DATABASE statement with one MOVE clause per file, and
 * runs it as dynamic SQL. Execute connects, runs that batch and reports any failure through
 * Message, then tries to put the database back into multi-user mode.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class RestoreObjectTempCommand : CommandInfo
    {
        [DataMember(EmitDefaultValue = false)]
        public SqlInstanceAddress InstanceAddress { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Database { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BackupLoacation { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string FileLocation { get; set; }
        public override string Message { get; set; }

        public override string Description
        {
            get { return string.Format("Restore of {0} on {1}",Database, InstanceAddress); }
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
                return InstanceAddress.FullAddress;
            }
        }

        /// <summary>
        /// Values go inside a literal of the outer batch and are then pasted into strings run by
        /// exec, so each quote is quadrupled: O'Brien becomes O''''Brien, reads as O''Brien in the
        /// variable and as O'Brien inside the executed RESTORE. The name also has ] doubled for the
        /// brackets around it.
        /// </summary>
        public string BuildCommand(string backupLocation, string fileLocation, string dbName)
        {            
            backupLocation = EscapeForNestedLiteral(backupLocation);
            fileLocation = EscapeForNestedLiteral(fileLocation);
            dbName = EscapeForNestedLiteral(dbName?.Replace("]", "]]"));
            // FILE = 1 reads the first backup set on the media, and the temporary table's columns
            // must match what the server's RESTORE FILELISTONLY returns for the insert to succeed.
            // Only files with IsPresent = 1 get a MOVE clause, and the final character, the
            // trailing comma, is cut before exec.
            return $@"declare @backuplocation varchar(max),@filelocation varchar(255),@sql varchar(max),@dbname varchar(255) set @backuplocation = '{backupLocation}' set @filelocation = '{fileLocation}\' set @dbname = '{dbName}' create table #tblBackupFiles (LogicalName varchar(255), PhysicalName varchar(255), Type char(1), FileGroupName varchar(50), Size bigint, MaxSize bigint, FileId int, CreateLSN numeric(30,2), DropLSN numeric(30,2), UniqueId uniqueidentifier, ReadOnlyLSN numeric(30,2), ReadWriteLSN numeric(30,2), BackupSizeInBytes bigint, SourceBlockSize int, FileGroupId int, LogGroupGUID uniqueidentifier, DifferentialBaseLSN numeric(30,2), DifferentialBaseGUID uniqueidentifier, IsReadOnly int, IsPresent int, TDEThumbprint varchar(10), SnapshotURL nvarchar(360)) insert into #tblBackupFiles exec ('RESTORE FILELISTONLY FROM DISK = '''+@backuplocation+''' WITH FILE = 1') set @sql = 'RESTORE DATABASE [' + @dbname + '] FROM DISK = '''+@backuplocation+''' WITH STATS = 1, ' select @sql = @sql + char(13) + ' MOVE '''+LogicalName+''' TO '''+@filelocation+LogicalName+'.'+RIGHT(PhysicalName,CHARINDEX('',PhysicalName))+''',' from #tblBackupFiles where IsPresent = 1 set @sql = SUBSTRING(@sql,1,LEN(@sql)-1) drop table #tblBackupFiles exec(@sql)";
        }

        private static string EscapeForNestedLiteral(string value)
        {
            return value?.Replace("'", "''''");
        }

        public override JobResult Execute(SqlConnectionInfo connectionInfo, Action<int> ProgressChanged)
        {
            try
            {
                using (var databaseConnection = new DatabaseConnection(connectionInfo))
                {
                    if (!databaseConnection.Connect())
                    {
                        throw new Exception("Failed to connect to SQL Server to execute command.");
                    }
                    // Passes the serialized properties; the connection is disposed when the using
                    // block ends, before the result is returned.
                    var sqlQuery = BuildCommand(BackupLoacation, FileLocation, Database);
                    databaseConnection.ExecuteNonQuery(sqlQuery);
                }
                return JobResult.Success;
            }
            catch (Exception ex)
            {
                Common.Logging.Logger.Exception(ex);
                Message = ex.Message;
                SqlUtils.SetDatabaseMultiUser(connectionInfo, Database);
                return JobResult.Fail;
            }
        }

        public override void Cancel()
        {

        }
        public override string ToString()
        {
            return "Restore temporary object";
        }
    }
}
