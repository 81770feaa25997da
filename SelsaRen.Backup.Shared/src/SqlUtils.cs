/*
 * Static helpers that run queries and commands against a SQL Server instance described by a
 * SqlConnectionInfo. Reads go through Query, which opens a fresh connection per call and loads the
 * result into a DataTable. Scalar and Column reduce that table, and Text, Number and Lsn turn
 * DBNull into null or 0. Commands go through Execute on a DatabaseConnection. History and header
 * rows become BackupInfo objects, with backup type codes mapped by FromHistoryType and
 * FromHeaderType. The cleanup and restore helpers chain those reads with file deletion or a
 * RestoreScript.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using SelsaRen.Backup.Shared.Info;
using SelsaRen.Backup.Shared.Scripter;
using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Shared
{
    /// <summary>
    /// Queries on an instance: backup history (msdb), backup file contents, databases, running
    /// requests. Values go in as parameters.
    /// </summary>
    public static class SqlUtils
    {
        /// <summary>
        /// Joins each backup set to its media families, so a set written to several devices yields
        /// one row per device. GetBackupHistoryDateTime groups them back by backup_set_id.
        /// </summary>
        private const string HISTORY_QUERY =
            "SELECT bs.backup_set_id, bs.backup_set_uuid, bs.name, bs.description, bs.type, bs.position, bs.database_name, " +
            "bs.backup_start_date, bs.backup_finish_date, bs.backup_size, bs.compressed_backup_size, bs.first_lsn, bs.last_lsn, " +
            "bs.checkpoint_lsn, bs.database_backup_lsn, bmf.physical_device_name, bmf.device_type " +
            "FROM msdb.dbo.backupset bs JOIN msdb.dbo.backupmediafamily bmf ON bmf.media_set_id = bs.media_set_id";

        /// <summary>
        /// msdb.dbo.backupmediafamily.device_type of a URL (2 is a disk file).
        /// </summary>
        private const int URL_DEVICE = 9;

        #region backup history

        public static List<BackupInfo> GetBackupHistory(SqlConnectionInfo connectionInfo, string database)
        {
            // No date bounds, so every backup set of the database is returned.
            return GetBackupHistoryDateTime(connectionInfo, database, null, null);
        }

        public static List<BackupInfo> GetServerHistory(SqlConnectionInfo connectionInfo, DateTime? start, DateTime? end)
        {
            // Covers all databases, since a null database adds no name condition.
            return GetBackupHistoryDateTime(connectionInfo, null, start, end);
        }

        /// <summary>
        /// Backup sets (of one database, or all when database is null) started in [start, end].
        /// </summary>
        public static List<BackupInfo> GetBackupHistoryDateTime(SqlConnectionInfo connectionInfo, string database, DateTime? start, DateTime? end)
        {
            // Only the conditions whose argument is given are added, joined by AND, and with none
            // the whole history is read. Both bounds are inclusive and test the start date only,
            // so a backup that started before end but finished after it still counts.
            var conditions = new List<string>();
            var parameters = new List<SqlParameter>();
            if (database != null)
            {
                conditions.Add("bs.database_name = @database");
                parameters.Add(new SqlParameter("@database", database));
            }
            if (start.HasValue)
            {
                conditions.Add("bs.backup_start_date >= @start");
                parameters.Add(new SqlParameter("@start", start.Value));
            }
            if (end.HasValue)
            {
                conditions.Add("bs.backup_start_date <= @end");
                parameters.Add(new SqlParameter("@end", end.Value));
            }
            string where = conditions.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", conditions);
            DataTable table = Query(connectionInfo, HISTORY_QUERY + where + " ORDER BY bs.backup_start_date", parameters.ToArray());

            var backups = new List<BackupInfo>();
            // Rows arrive ordered by start date, and GroupBy keeps the order in which keys first
            // appear, so the list stays in start order with one entry per backup set.
            foreach (var set in table.Rows.Cast<DataRow>().GroupBy(row => Convert.ToInt32(row["backup_set_id"])))
            {
                // The backupset columns repeat on every row of a group, so the first row supplies
                // them, and its device_type is used for every device of the set.
                DataRow row = set.First();
                var backup = new BackupInfo
                {
                    BackupsetId = set.Key,
                    BackupsetGuid = (Guid)row["backup_set_uuid"],
                    Name = Text(row["name"]),
                    Description = Text(row["description"]),
                    BackupType = FromHistoryType(Text(row["type"])),
                    Position = Convert.ToInt32(row["position"]),
                    DatabaseName = Text(row["database_name"]),
                    StartDate = Convert.ToDateTime(row["backup_start_date"]),
                    EndDate = Convert.ToDateTime(row["backup_finish_date"]),
                    Size = Number(row["backup_size"]),
                    CompressedSize = Number(row["compressed_backup_size"]),
                    FirstLSN = Lsn(row["first_lsn"]),
                    LastLSN = Lsn(row["last_lsn"]),
                    CheckpointLSN = Lsn(row["checkpoint_lsn"]),
                    DatabaseBackupLSN = Lsn(row["database_backup_lsn"]),
                    DeviceType = Convert.ToInt32(row["device_type"]) == URL_DEVICE ? DeviceType.Url : DeviceType.File
                };
                // Counts as compressed only when a compressed size was recorded and is smaller
                // than the raw size. Sizes 100 and 40 give true, 100 and 100 give false, and a
                // NULL compressed size (read as 0) gives false.
                backup.Compressed = backup.CompressedSize > 0 && backup.CompressedSize < backup.Size;
                foreach (DataRow device in set)
                {
                    backup.Location.Add(new BackupDevice(Text(device["physical_device_name"]), backup.DeviceType));
                }
                // Checks each file on the machine running this code, not on the server. URL
                // backups are never marked present, and one missing device file marks the whole
                // set absent.
                backup.IsPresent = backup.DeviceType == DeviceType.File && backup.Location.All(device => File.Exists(device.Name));
                backups.Add(backup);
            }
            return backups;
        }

        /// <summary>
        /// The database files each backup set of the database holds (msdb.dbo.backupfile).
        /// </summary>
        public static List<BackupInfo> GetBackupHistoryFileGroup(SqlConnectionInfo connectionInfo, string database)
        {
            // Returns one row per database file per backup set, so a backup set repeats once for
            // each file it holds. The file fields are filled, and the size and LSN fields are left
            // unset.
            DataTable table = Query(connectionInfo,
                "SELECT bs.backup_set_id, bs.backup_set_uuid, bs.type, bs.database_name, bs.backup_start_date, bs.backup_finish_date, " +
                "bf.logical_name, bf.physical_name, bf.file_type, bf.filegroup_name " +
                "FROM msdb.dbo.backupset bs JOIN msdb.dbo.backupfile bf ON bf.backup_set_id = bs.backup_set_id " +
                "WHERE bs.database_name = @database ORDER BY bs.backup_start_date",
                new SqlParameter("@database", database));
            return table.Rows.Cast<DataRow>().Select(row => new BackupInfo
            {
                BackupsetId = Convert.ToInt32(row["backup_set_id"]),
                BackupsetGuid = (Guid)row["backup_set_uuid"],
                BackupType = FromHistoryType(Text(row["type"])),
                DatabaseName = Text(row["database_name"]),
                StartDate = Convert.ToDateTime(row["backup_start_date"]),
                EndDate = Convert.ToDateTime(row["backup_finish_date"]),
                LogicalName = Text(row["logical_name"]),
                PhysicalName = Text(row["physical_name"]),
                FileType = Text(row["file_type"]) == "L" ? FileType.SqlServerLogFile : FileType.SqlServerDataFile,
                FileGroupName = Text(row["filegroup_name"])
            }).ToList();
        }

        /// <summary>
        /// The last backup of the given type restored into the database (msdb.dbo.restorehistory).
        /// </summary>
        public static RestoreInfo GetLastRestoredBackup(SqlConnectionInfo connectionInfo, string database, BackupType backupType)
        {
            // TOP 1 with restore_date DESC picks the newest restore of that type. ToHistoryType
            // throws for a BackupType that has no msdb letter, such as Copy or Unknown.
            DataTable table = Query(connectionInfo,
                "SELECT TOP 1 bs.type, bs.first_lsn, bs.last_lsn, bs.checkpoint_lsn, bs.database_backup_lsn " +
                "FROM msdb.dbo.restorehistory rh JOIN msdb.dbo.backupset bs ON bs.backup_set_id = rh.backup_set_id " +
                "WHERE rh.destination_database_name = @database AND bs.type = @type ORDER BY rh.restore_date DESC",
                new SqlParameter("@database", database), new SqlParameter("@type", ToHistoryType(backupType)));
            if (table.Rows.Count == 0)
            {
                // Null when msdb has no restore of that type into the database.
                return null;
            }
            DataRow row = table.Rows[0];
            return new RestoreInfo
            {
                BackupType = FromHistoryType(Text(row["type"])),
                FirstLSN = Lsn(row["first_lsn"]),
                LastLSN = Lsn(row["last_lsn"]),
                CheckpointLSN = Lsn(row["checkpoint_lsn"]),
                DatabaseBackupLSN = Lsn(row["database_backup_lsn"])
            };
        }

        #endregion

        #region backup files

        /// <summary>
        /// The backup sets a backup file holds (RESTORE HEADERONLY).
        /// </summary>
        public static List<BackupInfo> ExtractBackupHistory(SqlConnectionInfo connectionInfo, string file)
        {
            // The path is read by the server, so it must exist on the server's machine. Each
            // returned row is one backup set in the file.
            DataTable table = Query(connectionInfo, "RESTORE HEADERONLY FROM DISK = @file", new SqlParameter("@file", file));
            return table.Rows.Cast<DataRow>().Select(row =>
            {
                var backup = new BackupInfo
                {
                    BackupsetGuid = (Guid)row["BackupSetGUID"],
                    Name = Text(row["BackupName"]),
                    Description = Text(row["BackupDescription"]),
                    BackupType = FromHeaderType(Convert.ToInt32(row["BackupType"])),
                    DeviceType = DeviceType.File,
                    Position = Convert.ToInt32(row["Position"]),
                    DatabaseName = Text(row["DatabaseName"]),
                    StartDate = Convert.ToDateTime(row["BackupStartDate"]),
                    EndDate = Convert.ToDateTime(row["BackupFinishDate"]),
                    Size = Number(row["BackupSize"]),
                    CompressedSize = Number(row["CompressedBackupSize"]),
                    Compressed = Convert.ToInt32(row["Compressed"]) == 1,
                    FirstLSN = Lsn(row["FirstLSN"]),
                    LastLSN = Lsn(row["LastLSN"]),
                    CheckpointLSN = Lsn(row["CheckpointLSN"]),
                    DatabaseBackupLSN = Lsn(row["DatabaseBackupLSN"]),
                    IsPresent = true
                };
                // The file path becomes the single Location. Position is the set's number inside
                // the file, the value RestoreScript.BackupSetFileNumber takes. IsPresent is set
                // without a local check because the server just read the file.
                backup.Location.Add(new BackupDevice(file, DeviceType.File));
                return backup;
            }).ToList();
        }

        /// <summary>
        /// The database files a backup holds (RESTORE FILELISTONLY).
        /// </summary>
        public static List<DatabaseFile> ExtractBackupFilelist(SqlConnectionInfo connectionInfo, string path)
        {
            // Returns one row per database file the backup would restore. LoadObject uses them to
            // build its MOVE clauses.
            DataTable table = Query(connectionInfo, "RESTORE FILELISTONLY FROM DISK = @path", new SqlParameter("@path", path));
            return table.Rows.Cast<DataRow>().Select(row => new DatabaseFile
            {
                LogicalName = Text(row["LogicalName"]),
                PhysicalName = Text(row["PhysicalName"]),
                FileType = Text(row["Type"]) == "L" ? FileType.SqlServerLogFile : FileType.SqlServerDataFile,
                FileGroupName = Text(row["FileGroupName"])
            }).ToList();
        }

        public static void CleanBackupFiles(SqlConnectionInfo connectionInfo, string database, int? olderThanDays)
        {
            // olderThanDays must have a value. Deletes the files of the database's backups that
            // started at or before olderThanDays before now, so 7 removes everything started a
            // week or more ago. The msdb history rows are left in place.
            CleanBackupFiles(connectionInfo, GetBackupHistoryDateTime(connectionInfo, database, null, DateTime.Now.AddDays(-olderThanDays.Value)));
        }

        /// <summary>
        /// Deletes the disk files of the given backups.
        /// </summary>
        public static void CleanBackupFiles(SqlConnectionInfo connectionInfo, List<BackupInfo> backups)
        {
            // Only disk devices are touched: URL devices are skipped, and files that are already
            // gone are passed over.
            foreach (BackupDevice device in backups.SelectMany(backup => backup.Location).Where(device => device.DeviceType == DeviceType.File))
            {
                if (File.Exists(device.Name))
                {
                    File.Delete(device.Name);
                }
            }
        }

        /// <summary>
        /// Deletes the backup files in folder older than the given days that hold backups of database.
        /// </summary>
        public static void CleanBackupFiles(SqlConnectionInfo connectionInfo, string folder, string database, int? olderThanDays)
        {
            // olderThanDays must have a value. The age test uses each file's last write time, not
            // the backup dates inside it.
            DateTime maxDate = DateTime.Now.AddDays(-olderThanDays.Value);
            foreach (string file in Directory.GetFiles(folder).Where(file => File.GetLastWriteTime(file) < maxDate))
            {
                // Each old file is read with RESTORE HEADERONLY on the server. A file holding sets
                // of several databases is deleted when any of those sets belongs to database.
                // Exceptions are not caught, so a failure on one file ends the scan.
                if (ExtractBackupHistory(connectionInfo, file).Any(backup => backup.DatabaseName == database))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Restores a backup as database dbName with its files moved into fileLocation.
        /// </summary>
        public static bool LoadObject(SqlConnectionInfo connectionInfo, string backupLocation, string fileLocation, string dbName)
        {
            // FILELISTONLY reads the backup first. Each file then moves into fileLocation under
            // dbName plus its old file name, so dbName Copy, fileLocation D:\data and
            // C:\old\Sales.mdf give D:\data\Copy_Sales.mdf. With REPLACE, an existing database
            // named dbName is overwritten.
            var script = new RestoreScript
            {
                Action = RestoreAction.Database,
                Database = dbName,
                Devices = new[] { new BackupDevice(backupLocation, DeviceType.File) },
                RelocateFiles = ExtractBackupFilelist(connectionInfo, backupLocation)
                    .Select(file => new RelocateFile(file.LogicalName, Path.Combine(fileLocation, dbName + "_" + Path.GetFileName(file.PhysicalName))))
                    .ToArray(),
                Replace = true
            };
            // Returns true only after Execute succeeds; failures surface as exceptions, never as
            // false.
            Execute(connectionInfo, script.GetScript());
            return true;
        }

        #endregion

        #region instance

        public static string GetDefaultDataPath(SqlConnectionInfo connectionInfo)
        {
            // A NULL property value comes back as DBNull, which Convert.ToString turns into an
            // empty string.
            return Convert.ToString(Scalar(connectionInfo, "SELECT SERVERPROPERTY('InstanceDefaultDataPath')"));
        }

        public static string GetDefaultLogPath(SqlConnectionInfo connectionInfo)
        {
            return Convert.ToString(Scalar(connectionInfo, "SELECT SERVERPROPERTY('InstanceDefaultLogPath')"));
        }

        public static int ExtractSqlServerProcessId(SqlConnectionInfo connectionInfo)
        {
            return Convert.ToInt32(Scalar(connectionInfo, "SELECT SERVERPROPERTY('ProcessID')"));
        }

        /// <summary>
        /// Azure SQL Database (engine edition 5) or Azure SQL Managed Instance (8).
        /// </summary>
        public static bool IsAzure(SqlConnectionInfo connectionInfo)
        {
            int edition = Convert.ToInt32(Scalar(connectionInfo, "SELECT SERVERPROPERTY('EngineEdition')"));
            return edition == 5 || edition == 8;
        }

        /// <summary>
        /// An instance on an Azure virtual machine has the SQL IaaS agent extension registered.
        /// </summary>
        public static bool IsAzureVM(this SqlConnectionInfo connectionInfo)
        {
            // An extension method. Returns true when any server registry key name contains
            // SQLIaaSAgent, matched by LIKE with % on both sides.
            return Convert.ToInt32(Scalar(connectionInfo,
                "SELECT COUNT(*) FROM sys.dm_server_registry WHERE registry_key LIKE @key", new SqlParameter("@key", "%SQLIaaSAgent%"))) > 0;
        }

        public static List<string> GetDatabaseNames(SqlConnectionInfo connectionInfo)
        {
            // Every database of the instance, system ones included, sorted by name.
            return Column(Query(connectionInfo, "SELECT name FROM sys.databases ORDER BY name"));
        }

        public static List<string> ReturnTables(SqlConnectionInfo connectionInfo, string dbName)
        {
            // Runs against dbName itself, since INFORMATION_SCHEMA views show only the current
            // database. Names come back as schema.table without brackets.
            return Column(Query(InDatabase(connectionInfo, dbName),
                "SELECT TABLE_SCHEMA + '.' + TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_TYPE = 'BASE TABLE' ORDER BY 1"));
        }

        public static List<string> ReturnLinkedServers(SqlConnectionInfo connectionInfo)
        {
            return Column(Query(connectionInfo, "SELECT name FROM sys.servers WHERE is_linked = 1"));
        }

        /// <summary>
        /// Index names, bracketed, of a table or view of the database.
        /// </summary>
        public static List<string> GetDatabaseObjectIndexes(SqlConnectionInfo connectionInfo, string database, string objectName)
        {
            // Runs in the given database. OBJECT_ID of an unknown name is NULL and gives an empty
            // list, and the name filter drops the unnamed heap entry.
            return Column(Query(InDatabase(connectionInfo, database),
                "SELECT QUOTENAME(name) FROM sys.indexes WHERE object_id = OBJECT_ID(@object) AND name IS NOT NULL",
                new SqlParameter("@object", objectName)));
        }

        public static SqlServerInfo GetServerInfo(SqlConnectionInfo connectionInfo, SqlInstanceAddress instanceAddress)
        {
            // Makes several round trips, each on its own connection. Any failing query throws, so
            // the Active state is returned only once all of them have succeeded.
            var info = new SqlServerInfo
            {
                Address = instanceAddress,
                ConnectionState = AgentConnectionState.Active,
                ServerVersion = Convert.ToString(Scalar(connectionInfo, "SELECT SERVERPROPERTY('ProductVersion')")),
                IsAzure = IsAzure(connectionInfo),
                DefaultBackupDirectory = Convert.ToString(Scalar(connectionInfo, "SELECT SERVERPROPERTY('InstanceDefaultBackupPath')")),
                Credentials = Column(Query(connectionInfo, "SELECT name FROM sys.credentials")).ToArray(),
                Certificates = Column(Query(connectionInfo, "SELECT name FROM master.sys.certificates WHERE name NOT LIKE '##%'")).ToArray(),
                AsymmetricKeys = Column(Query(connectionInfo, "SELECT name FROM master.sys.asymmetric_keys WHERE name NOT LIKE '##%'")).ToArray()
            };
            // The ## filters above leave out the server's built-in certificates and keys. Database
            // ids 1 to 4 are the system databases (master, tempdb, model, msdb), which is what
            // sets IsSystemDatabase.
            DataTable databases = Query(connectionInfo, "SELECT name, database_id, state, recovery_model_desc FROM sys.databases ORDER BY name");
            info.Databases = databases.Rows.Cast<DataRow>().Select(row => new DatabaseInfo
            {
                Name = Text(row["name"]),
                Address = instanceAddress,
                IsSystemDatabase = Convert.ToInt32(row["database_id"]) <= 4,
                State = Convert.ToInt32(row["state"]),
                RecoveryModel = Text(row["recovery_model_desc"])
            }).ToList();
            return info;
        }

        /// <summary>
        /// Called from the commands' error paths, so a failure here (no server, a database left
        /// restoring) is only logged.
        /// </summary>
        public static void SetDatabaseMultiUser(SqlConnectionInfo connectionInfo, string database)
        {
            try
            {
                // Checks the name first, so a missing database is skipped rather than failing.
                if (Convert.ToInt32(Scalar(connectionInfo, "SELECT COUNT(*) FROM sys.databases WHERE name = @database",
                    new SqlParameter("@database", database))) > 0)
                {
                    // Quote brackets the name, doubling any ] inside it.
                    Execute(connectionInfo, "ALTER DATABASE " + Quote(database) + " SET MULTI_USER");
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        public static bool AddColumn(SqlConnectionInfo connectionInfo, string database, string table, string column, string type)
        {
            // Runs in the given database. table and column are each bracketed whole, so a
            // schema-qualified name becomes one identifier. type is written unquoted, so it can
            // carry text such as nvarchar(50) NULL. Returns true or throws.
            Execute(InDatabase(connectionInfo, database), "ALTER TABLE " + Quote(table) + " ADD " + Quote(column) + " " + type);
            return true;
        }

        #endregion

        #region running requests

        /// <summary>
        /// Backups and restores the instance is running now.
        /// </summary>
        public static List<CurrentJobInfo> GetAllBackupRestore(SqlConnectionInfo connectionInfo)
        {
            // An empty condition leaves only the BACKUP/RESTORE command filter.
            return Requests(connectionInfo, string.Empty);
        }

        /// <summary>
        /// Backups and restores the instance is running now on one database.
        /// </summary>
        public static List<CurrentJobInfo> GetProcessID(SqlConnectionInfo connectionInfo, string database)
        {
            // DB_ID of an unknown name is NULL, which matches no request.
            return Requests(connectionInfo, " AND database_id = DB_ID(@database)", new SqlParameter("@database", database));
        }

        public static void KillProcess(SqlConnectionInfo connectionInfo, int id, string dbName)
        {
            // id is a session_id such as CurrentJobInfo.JobID. Since it is an int, the appended
            // text is only digits.
            Execute(connectionInfo, "KILL " + id);
        }

        private static List<CurrentJobInfo> Requests(SqlConnectionInfo connectionInfo, string condition, params SqlParameter[] parameters)
        {
            // condition is appended after the parenthesised OR, so it must start with AND to
            // narrow the filter.
            DataTable table = Query(connectionInfo,
                "SELECT session_id, command, DB_NAME(database_id) AS database_name, percent_complete, start_time, estimated_completion_time " +
                "FROM sys.dm_exec_requests WHERE (command LIKE 'BACKUP%' OR command LIKE 'RESTORE%')" + condition, parameters);
            // An estimated_completion_time of 90000 gives an EndTime 90 seconds after the query.
            return table.Rows.Cast<DataRow>().Select(row => new CurrentJobInfo
            {
                JobID = Convert.ToInt32(row["session_id"]),
                Command = Text(row["command"]),
                DatabaseName = Text(row["database_name"]),
                PercentDone = Convert.ToInt32(row["percent_complete"]),
                StartTime = Convert.ToDateTime(row["start_time"]),
                EndTime = DateTime.Now.AddMilliseconds(Convert.ToDouble(row["estimated_completion_time"]))
            }).ToList();
        }

        #endregion

        #region helpers

        private static DataTable Query(SqlConnectionInfo connectionInfo, string sql, params SqlParameter[] parameters)
        {
            // Each call opens and closes its own connection, and the whole result is loaded into
            // memory before the connection closes.
            using (var connection = new SqlConnection(DatabaseConnection.GetConnectionString(connectionInfo)))
            using (var command = new SqlCommand(sql, connection))
            {
                // CommandTimeout is in seconds, so ExecutionTimeout is used as a count of seconds.
                command.CommandTimeout = (int)connectionInfo.SqlParameters.ExecutionTimeout;
                // Passing parameters keeps values out of the SQL text.
                command.Parameters.AddRange(parameters);
                connection.Open();
                var table = new DataTable();
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            }
        }

        private static object Scalar(SqlConnectionInfo connectionInfo, string sql, params SqlParameter[] parameters)
        {
            DataTable table = Query(connectionInfo, sql, parameters);
            // Returns the first column of the first row, or null when there are no rows. A NULL
            // cell comes back as DBNull, not null.
            return table.Rows.Count == 0 ? null : table.Rows[0][0];
        }

        private static void Execute(SqlConnectionInfo connectionInfo, string sql)
        {
            // Commands go through DatabaseConnection instead of Query's SqlConnection, and a false
            // result from Connect becomes an exception.
            using (var connection = new DatabaseConnection(connectionInfo))
            {
                if (!connection.Connect())
                {
                    throw new Exception("Failed to connect to SQL Server to execute command.");
                }
                connection.ExecuteNonQuery(sql);
            }
        }

        private static SqlConnectionInfo InDatabase(SqlConnectionInfo connectionInfo, string database)
        {
            // Keeps the same instance and settings but names a different database, so queries run
            // in that database's context.
            return new SqlConnectionInfo(connectionInfo.InstanceAddress, database, connectionInfo.SqlParameters);
        }

        private static List<string> Column(DataTable table)
        {
            return table.Rows.Cast<DataRow>().Select(row => Text(row[0])).ToList();
        }

        private static string Quote(string name)
        {
            // name must not be null here, unlike Sql.Identifier, which accepts null.
            return "[" + name.Replace("]", "]]") + "]";
        }

        private static string Text(object value)
        {
            // Used for every nullable text column, so callers see null rather than DBNull.
            return value == DBNull.Value ? null : Convert.ToString(value);
        }

        private static long Number(object value)
        {
            // NULL sizes read as 0, which the Compressed test treats as no compression.
            return value == DBNull.Value ? 0 : Convert.ToInt64(value);
        }

        private static decimal Lsn(object value)
        {
            // LSNs are numeric(25,0) in msdb and in the RESTORE headers, so decimal holds them
            // exactly. NULL reads as 0.
            return value == DBNull.Value ? 0 : Convert.ToDecimal(value);
        }

        /// <summary>
        /// msdb.dbo.backupset.type: D full, I differential, L log, F file, G differential file, P partial.
        /// </summary>
        private static readonly Dictionary<string, BackupType> HistoryTypes = new Dictionary<string, BackupType>
        {
            { "D", BackupType.Full }, { "I", BackupType.DifferentialDatabase }, { "L", BackupType.TransactionLog },
            { "F", BackupType.File }, { "G", BackupType.DifferentialFile }, { "P", BackupType.PartialDatabase }
        };

        private static BackupType FromHistoryType(string type)
        {
            BackupType backupType;
            // A null or unlisted letter gives Unknown instead of throwing.
            return type != null && HistoryTypes.TryGetValue(type, out backupType) ? backupType : BackupType.Unknown;
        }

        private static string ToHistoryType(BackupType backupType)
        {
            // Looks up the letter by value. Aliases such as Database and Full are the same value,
            // so they all find D. Throws InvalidOperationException for Copy, Unknown or any other
            // value with no letter.
            return HistoryTypes.First(pair => pair.Value == backupType).Key;
        }

        /// <summary>
        /// RESTORE HEADERONLY BackupType: 1 full, 2 log, 4 file, 5 differential, 6 differential file, 7 partial.
        /// </summary>
        private static BackupType FromHeaderType(int type)
        {
            // Any number not listed below gives Unknown.
            switch (type)
            {
                case 1: return BackupType.Full;
                case 2: return BackupType.TransactionLog;
                case 4: return BackupType.File;
                case 5: return BackupType.DifferentialDatabase;
                case 6: return BackupType.DifferentialFile;
                case 7: return BackupType.PartialDatabase;
                default: return BackupType.Unknown;
            }
        }

        #endregion
    }
}
