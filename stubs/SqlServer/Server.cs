// Stands in for SQL Server: the instance (login, data folder, sessions) and its catalogue,
// kept as real SQLite databases master and msdb, plus the T-SQL functions SQLite lacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public class Server
    {
        public static Server Instance;
        public static readonly Version Version = new Version(15, 0, 2000);
        public const string VersionText = "Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 (X64) stand-in on SQLite";
        public readonly string DataFolder, Login, Password;
        public readonly List<Session> Sessions = new List<Session>();
        private int m_generation;
        private int m_nextSpid = 51;

        public Server(string dataFolder, string login, string password)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Login = login;
            Password = password;
            Instance = this;
            Directory.CreateDirectory(Path.Combine(DataFolder, "Backup"));
            Functions.Register();
            if (!File.Exists(MasterPath)) CreateCatalog();
        }

        public string MasterPath => Path.Combine(DataFolder, "master.mdf");

        public static string MapPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
            path = path.Replace('\\', '/');
            if (path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0])) path = path.Substring(2);
            return Path.GetFullPath(path);
        }

        public SqliteConnection Open(string path)
        {
            var c = new SqliteConnection("Data Source=" + path + ";Version=3;Default Timeout=30;");
            c.Open();
            return c;
        }

        public SqliteConnection Master() => Open(MasterPath);

        public static int Exec(SqliteConnection c, string sql, params object[] args)
        {
            using (var cmd = Command(c, sql, args)) return cmd.ExecuteNonQuery();
        }

        public static object Scalar(SqliteConnection c, string sql, params object[] args)
        {
            using (var cmd = Command(c, sql, args))
            {
                var v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        public static List<object[]> Rows(SqliteConnection c, string sql, params object[] args)
        {
            var list = new List<object[]>();
            using (var cmd = Command(c, sql, args))
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                {
                    var row = new object[r.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                    list.Add(row);
                }
            return list;
        }

        private static SqliteCommand Command(SqliteConnection c, string sql, object[] args)
        {
            var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            for (int i = 0; i < args.Length; i++) cmd.Parameters.Add(new SqliteParameter("@p" + i, Values.ToSqlite(args[i])));
            return cmd;
        }

        private void CreateCatalog()
        {
            using (var m = Master())
            {
                Exec(m, @"CREATE TABLE sys_databases (name nvarchar(128) COLLATE NOCASE, database_id int, create_date datetime,
                    compatibility_level tinyint, collation_name nvarchar(128), user_access tinyint, user_access_desc nvarchar(60),
                    is_read_only bit, state tinyint, state_desc nvarchar(60), is_in_standby bit, recovery_model tinyint,
                    recovery_model_desc nvarchar(60), source_database_id int, owner_sid varbinary(85), is_encrypted bit,
                    database_guid uniqueidentifier, family_guid uniqueidentifier, lsn numeric(25,0), full_checkpoint_lsn numeric(25,0),
                    last_log_lsn numeric(25,0), restore_lsn numeric(25,0))");
                Exec(m, @"CREATE TABLE sys_master_files (database_id int, file_id int, file_guid uniqueidentifier, type tinyint,
                    type_desc nvarchar(60), data_space_id int, name nvarchar(128) COLLATE NOCASE, physical_name nvarchar(260) COLLATE NOCASE,
                    state tinyint, state_desc nvarchar(60), size int, max_size int, growth int, is_read_only bit)");
                foreach (var t in new[] { "sys_servers(server_id int, name nvarchar(128), is_linked bit)", "sys_credentials(credential_id int, name nvarchar(128), credential_identity nvarchar(4000))",
                    "sys_certificates(certificate_id int, name nvarchar(128))", "sys_asymmetric_keys(asymmetric_key_id int, name nvarchar(128))",
                    "sys_dm_server_registry(registry_key nvarchar(256), value_name nvarchar(256), value_data nvarchar(4000))" })
                    Exec(m, "CREATE TABLE " + t);
                Exec(m, "INSERT INTO sys_servers VALUES (0, @p0, 0)", Environment.MachineName);
            }
            int id = 1;
            foreach (var db in new[] { "master", "tempdb", "model", "msdb" })
                AddDatabase(db, id++, db == "master" ? MasterPath : Path.Combine(DataFolder, db == "msdb" ? "MSDBData.mdf" : db + ".mdf"),
                    Path.Combine(DataFolder, db == "msdb" ? "MSDBLog.ldf" : db + "log.ldf"), db == "msdb" ? "MSDBData" : db == "master" ? "master" : db + "dev",
                    db == "msdb" ? "MSDBLog" : db + "log", db == "tempdb" || db == "master" ? "SIMPLE" : "FULL");
            using (var msdb = Open(Path.Combine(DataFolder, "MSDBData.mdf")))
                foreach (var t in new[]
                {
                    @"backupmediaset(media_set_id INTEGER PRIMARY KEY AUTOINCREMENT, media_uuid uniqueidentifier, media_family_count tinyint, name nvarchar(128),
                      description nvarchar(255), software_name nvarchar(128), software_vendor_id int, MTF_major_version tinyint, mirror_count tinyint,
                      is_password_protected bit, is_compressed bit, is_encrypted bit)",
                    @"backupmediafamily(media_set_id int, family_sequence_number tinyint, media_family_id uniqueidentifier, media_count int,
                      logical_device_name nvarchar(128), physical_device_name nvarchar(260), device_type tinyint, physical_block_size int, mirror tinyint)",
                    @"backupset(backup_set_id INTEGER PRIMARY KEY AUTOINCREMENT, backup_set_uuid uniqueidentifier, media_set_id int, first_family_number tinyint,
                      first_media_number smallint, last_family_number tinyint, last_media_number smallint, catalog_family_number tinyint,
                      catalog_media_number smallint, position int, expiration_date datetime, software_vendor_id int, name nvarchar(128),
                      description nvarchar(255), user_name nvarchar(128), software_major_version tinyint, software_minor_version tinyint,
                      software_build_version smallint, time_zone smallint, mtf_minor_version tinyint, first_lsn numeric(25,0), last_lsn numeric(25,0),
                      checkpoint_lsn numeric(25,0), database_backup_lsn numeric(25,0), database_creation_date datetime, backup_start_date datetime,
                      backup_finish_date datetime, type char(1), sort_order smallint, code_page smallint, compatibility_level tinyint,
                      database_version int, backup_size numeric(20,0), database_name nvarchar(128), server_name nvarchar(128), machine_name nvarchar(128),
                      flags int, unicode_locale int, unicode_compare_style int, collation_name nvarchar(128), is_password_protected bit,
                      recovery_model nvarchar(60), has_bulk_logged_data bit, is_snapshot bit, is_readonly bit, is_single_user bit,
                      has_backup_checksums bit, is_damaged bit, begins_log_chain bit, has_incomplete_metadata bit, is_force_offline bit,
                      is_copy_only bit, first_recovery_fork_guid uniqueidentifier, last_recovery_fork_guid uniqueidentifier, fork_point_lsn numeric(25,0),
                      database_guid uniqueidentifier, family_guid uniqueidentifier, differential_base_lsn numeric(25,0),
                      differential_base_guid uniqueidentifier, compressed_backup_size numeric(20,0), key_algorithm nvarchar(32),
                      encryptor_thumbprint varbinary(20), encryptor_type nvarchar(32))",
                    @"backupfile(backup_set_id int, first_family_number tinyint, first_media_number smallint, filegroup_name nvarchar(128),
                      page_size int, file_number numeric(10,0), backed_up_page_count numeric(10,0), file_type char(1), source_file_block_size numeric(10,0),
                      file_size numeric(20,0), logical_name nvarchar(128), physical_drive nvarchar(260), physical_name nvarchar(260), state tinyint,
                      state_desc nvarchar(64), create_lsn numeric(25,0), drop_lsn numeric(25,0), file_guid uniqueidentifier, read_only_lsn numeric(25,0),
                      read_write_lsn numeric(25,0), differential_base_lsn numeric(25,0), differential_base_guid uniqueidentifier,
                      backup_size numeric(20,0), filegroup_guid uniqueidentifier, is_readonly bit, is_present bit)",
                    "backupfilegroup(backup_set_id int, name nvarchar(128), filegroup_id int, filegroup_guid uniqueidentifier, type char(2), type_desc nvarchar(60), is_default bit, is_readonly bit)",
                    @"restorehistory(restore_history_id INTEGER PRIMARY KEY AUTOINCREMENT, restore_date datetime, destination_database_name nvarchar(128),
                      user_name nvarchar(128), backup_set_id int, restore_type char(1), replace bit, recovery bit, restart bit, stop_at datetime,
                      device_count tinyint, stop_at_mark_name nvarchar(128), stop_before bit)",
                    "restorefile(restore_history_id int, file_number numeric(10,0), destination_phys_drive nvarchar(260), destination_phys_name nvarchar(260))",
                    "restorefilegroup(restore_history_id int, filegroup_name nvarchar(128))",
                })
                    Exec(msdb, "CREATE TABLE " + t);
        }

        /// <summary>Registers a database in master and creates its data file (a SQLite file) and log file.</summary>
        public void AddDatabase(string name, int id, string dataPath, string logPath, string logical, string logLogical, string recovery = "FULL")
        {
            using (var m = Master())
            {
                Exec(m, @"INSERT INTO sys_databases (name, database_id, create_date, compatibility_level, collation_name, user_access, user_access_desc,
                    is_read_only, state, state_desc, is_in_standby, recovery_model, recovery_model_desc, source_database_id, is_encrypted,
                    database_guid, family_guid, lsn, full_checkpoint_lsn, last_log_lsn, restore_lsn)
                    VALUES (@p0, @p1, @p2, 150, 'SQL_Latin1_General_CP1_CI_AS', 0, 'MULTI_USER', 0, 0, 'ONLINE', 0, @p3, @p4, NULL, 0, @p5, @p5, 1000, NULL, NULL, NULL)",
                    name, id, DateTime.Now, recovery == "FULL" ? 1 : 3, recovery, Guid.NewGuid());
                AddFiles(m, id, dataPath, logPath, logical, logLogical);
            }
            using (var c = Open(dataPath)) Exec(c, "PRAGMA user_version = 1");
            File.WriteAllText(logPath, "transaction log of " + name + "\n");
        }

        public static void AddFiles(SqliteConnection m, int id, string dataPath, string logPath, string logical, string logLogical)
        {
            Exec(m, "DELETE FROM sys_master_files WHERE database_id = @p0", id);
            Exec(m, @"INSERT INTO sys_master_files VALUES (@p0, 1, @p1, 0, 'ROWS', 1, @p2, @p3, 0, 'ONLINE', 1024, -1, 128, 0),
                (@p0, 2, @p4, 1, 'LOG', 0, @p5, @p6, 0, 'ONLINE', 1024, 268435456, 128, 0)", id, Guid.NewGuid(), logical, dataPath, Guid.NewGuid(), logLogical, logPath);
        }

        public class DatabaseRow
        {
            public string Name;
            public int Id, State;
            public string DataPath, LogPath, Logical, LogLogical, Recovery, UserAccess;
            public bool Standby;
            public Guid Guid, FamilyGuid;
            public DateTime Created;
            public long Lsn;
            public long? FullCheckpointLsn, LastLogLsn, RestoreLsn;
        }

        public DatabaseRow Find(string name)
        {
            using (var m = Master())
            {
                var r = Rows(m, @"SELECT d.name, d.database_id, d.state, d.recovery_model_desc, d.user_access_desc, d.is_in_standby, d.database_guid,
                    d.family_guid, d.create_date, d.lsn, d.full_checkpoint_lsn, d.last_log_lsn, d.restore_lsn,
                    (SELECT physical_name FROM sys_master_files f WHERE f.database_id = d.database_id AND f.type = 0),
                    (SELECT physical_name FROM sys_master_files f WHERE f.database_id = d.database_id AND f.type = 1),
                    (SELECT name FROM sys_master_files f WHERE f.database_id = d.database_id AND f.type = 0),
                    (SELECT name FROM sys_master_files f WHERE f.database_id = d.database_id AND f.type = 1)
                    FROM sys_databases d WHERE d.name = @p0", name).FirstOrDefault();
                if (r == null) return null;
                Func<object, long?> lsn = v => v == null ? (long?)null : Values.ToLong(v);
                return new DatabaseRow
                {
                    Name = (string)r[0], Id = (int)Values.ToLong(r[1]), State = (int)Values.ToLong(r[2]), Recovery = (string)r[3], UserAccess = (string)r[4],
                    Standby = r[5] != null && Values.ToLong(r[5]) != 0, Guid = Values.ToGuid(r[6]), FamilyGuid = Values.ToGuid(r[7]), Created = Values.ToDateTime(r[8]),
                    Lsn = Values.ToLong(r[9]), FullCheckpointLsn = lsn(r[10]), LastLogLsn = lsn(r[11]), RestoreLsn = lsn(r[12]),
                    DataPath = (string)r[13], LogPath = (string)r[14], Logical = (string)r[15], LogLogical = (string)r[16]
                };
            }
        }

        public DatabaseRow Require(string name) => Find(name) ?? throw new SqlError(911, $"Database '{name}' does not exist. Make sure that the name is entered correctly.");

        public void SetState(string name, int state, bool standby = false)
        {
            var desc = state == 0 ? "ONLINE" : state == 1 ? "RESTORING" : state == 6 ? "OFFLINE" : "RECOVERY_PENDING";
            using (var m = Master())
                Exec(m, "UPDATE sys_databases SET state = @p1, state_desc = @p2, is_in_standby = @p3, is_read_only = @p3 WHERE name = @p0", name, state, desc, standby);
        }

        /// <summary>Marks a database file as replaced, so sessions reopen their SQLite connections.</summary>
        public void Bump() => System.Threading.Interlocked.Increment(ref m_generation);

        public int Generation => m_generation;

        public int NextSpid()
        {
            lock (Sessions) return m_nextSpid++;
        }

        public object Property(string name)
        {
            switch ((name ?? "").ToLowerInvariant())
            {
                case "productversion": return $"{Version.Major}.{Version.Minor}.{Version.Build}.5";
                case "productlevel": return "RTM";
                case "edition": return "Developer Edition (64-bit)";
                case "engineedition": return 3L;
                case "machinename": case "servername": return Environment.MachineName;
                case "instancename": return null;
                case "processid": return (long)System.Diagnostics.Process.GetCurrentProcess().Id;
                case "isclustered": case "ishadrenabled": case "isintegratedsecurityonly": return 0L;
                case "collation": return "SQL_Latin1_General_CP1_CI_AS";
                case "instancedefaultdatapath": case "instancedefaultlogpath": return DataFolder + "/";
                case "instancedefaultbackuppath": return Path.Combine(DataFolder, "Backup") + "/";
                case "errorlogfilename": return Path.Combine(DataFolder, "errorlog");
                default: return null;
            }
        }
    }

    /// <summary>T-SQL built-in functions SQLite lacks, registered for every SQLite connection.</summary>
    public static class Functions
    {
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Register()
        {
            foreach (var t in typeof(Functions).GetNestedTypes().Where(x => x.IsSubclassOf(typeof(SqliteFunction))))
                SqliteFunction.RegisterFunction(t);
        }

        private static object Date(DateTime d) => d.ToString(Values.DateFormat, Inv);

        private static DateTime Add(string part, long n, DateTime d)
        {
            // Dateparts match only in the lower case listed here, and any other part, including
            // microsecond or nanosecond, adds days; SQL Server takes dateparts in any case,
            // supports those two parts and rejects unknown ones.
            switch (part)
            {
                case "year": case "yy": case "yyyy": return d.AddYears((int)n);
                case "quarter": case "qq": case "q": return d.AddMonths(3 * (int)n);
                case "month": case "mm": case "m": return d.AddMonths((int)n);
                case "week": case "wk": case "ww": return d.AddDays(7 * n);
                case "hour": case "hh": return d.AddHours(n);
                case "minute": case "mi": case "n": return d.AddMinutes(n);
                case "second": case "ss": case "s": return d.AddSeconds(n);
                case "millisecond": case "ms": return d.AddMilliseconds(n);
                default: return d.AddDays(n);
            }
        }

        [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class GetDate : SqliteFunction { public override object Invoke(object[] a) => Date(DateTime.Now); }

        [SqliteFunction(Name = "getutcdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class GetUtcDate : SqliteFunction { public override object Invoke(object[] a) => Date(DateTime.UtcNow); }

        [SqliteFunction(Name = "newid", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class NewId : SqliteFunction { public override object Invoke(object[] a) => Guid.NewGuid().ToString().ToUpperInvariant(); }

        [SqliteFunction(Name = "dateadd", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] a) => a[1] is DBNull || a[2] is DBNull ? null : Date(Add((string)a[0], Values.ToLong(a[1]), Values.ToDateTime(a[2])));
        }

        [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[1] is DBNull || a[2] is DBNull) return null;
                DateTime x = Values.ToDateTime(a[1]), y = Values.ToDateTime(a[2]);
                // Hours, minutes, seconds and milliseconds come out here as whole elapsed units
                // cut toward zero, while SQL Server counts the boundaries crossed: from 10:59 to
                // 11:01 this gives 0 hours and SQL Server gives 1; week and quarter fall through
                // to the day count here, and parts in upper case do too.
                switch ((string)a[0])
                {
                    case "year": case "yy": case "yyyy": return (long)(y.Year - x.Year);
                    case "month": case "mm": case "m": return (long)((y.Year - x.Year) * 12 + y.Month - x.Month);
                    case "hour": case "hh": return (long)(y - x).TotalHours;
                    case "minute": case "mi": case "n": return (long)(y - x).TotalMinutes;
                    case "second": case "ss": case "s": return (long)(y - x).TotalSeconds;
                    case "millisecond": case "ms": return (long)(y - x).TotalMilliseconds;
                    default: return (long)(y.Date - x.Date).TotalDays;
                }
            }
        }

        /// <summary>
        /// Exactly two arguments are taken, so the optional start position of SQL Server's
        /// CHARINDEX is not accepted, and the match ignores case by ordinal comparison whatever the
        /// collation, where SQL Server compares by the collation in force.
        /// </summary>
        [SqliteFunction(Name = "charindex", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class CharIndex : SqliteFunction
        {
            public override object Invoke(object[] a) => a[0] is DBNull || a[1] is DBNull ? null
                : Values.ToText(a[0]).Length == 0 ? 0L : (object)(long)(Values.ToText(a[1]).IndexOf(Values.ToText(a[0]), StringComparison.OrdinalIgnoreCase) + 1);
        }

        [SqliteFunction(Name = "t_left", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Left : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[0] is DBNull) return null;
                var s = Values.ToText(a[0]);
                // A negative length is clamped to 0 and gives an empty string, where SQL Server
                // raises an invalid length error; t_right below clamps the same way.
                return s.Substring(0, (int)Math.Max(0, Math.Min(s.Length, Values.ToLong(a[1]))));
            }
        }

        [SqliteFunction(Name = "t_right", Arguments = 2, FuncType = FunctionType.Scalar)]
        public class Right : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a[0] is DBNull) return null;
                var s = Values.ToText(a[0]);
                int n = (int)Math.Max(0, Math.Min(s.Length, Values.ToLong(a[1])));
                return s.Substring(s.Length - n);
            }
        }

        [SqliteFunction(Name = "t_len", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Len : SqliteFunction
        {
            public override object Invoke(object[] a) => a[0] is DBNull ? null : (object)(long)Values.ToText(a[0]).TrimEnd(' ').Length;
        }

        [SqliteFunction(Name = "quotename", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class QuoteName : SqliteFunction
        {
            /// <summary>
            /// Any second argument, which SQL Server uses as the quote character, is ignored and
            /// brackets are always used; SQL Server also returns null for input longer than 128
            /// characters, which this stub still quotes.
            /// </summary>
            public override object Invoke(object[] a) => a[0] is DBNull ? null : "[" + Values.ToText(a[0]).Replace("]", "]]") + "]";
        }

        [SqliteFunction(Name = "concat", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class Concat : SqliteFunction
        {
            public override object Invoke(object[] a) => string.Concat(a.Select(v => v is DBNull ? "" : Values.ToText(v)));
        }

        [SqliteFunction(Name = "db_id", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class DbId : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                var name = a.Length == 0 ? Session.Current.Database : a[0] is DBNull ? null : Values.ToText(a[0]);
                return name == null ? null : (object)Server.Instance.Find(name)?.Id;
            }
        }

        [SqliteFunction(Name = "db_name", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class DbName : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (a.Length == 0) return Session.Current.Database;
                if (a[0] is DBNull) return null;
                using (var m = Server.Instance.Master()) return Server.Scalar(m, "SELECT name FROM sys_databases WHERE database_id = @p0", a[0]);
            }
        }

        [SqliteFunction(Name = "serverproperty", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class ServerProperty : SqliteFunction { public override object Invoke(object[] a) => Server.Instance.Property(Values.ToText(a[0])); }

        /// <summary>
        /// Always gives 1 whatever role or login is passed, where SQL Server gives 1, 0 or null by
        /// the login's actual membership.
        /// </summary>
        [SqliteFunction(Name = "is_srvrolemember", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class IsSrvRoleMember : SqliteFunction { public override object Invoke(object[] a) => 1L; }

        /// <summary>
        /// Any argument is ignored and the current session's login comes back, while SQL Server's
        /// SUSER_SNAME given a security identifier returns the name of that identifier's login.
        /// </summary>
        [SqliteFunction(Name = "suser_sname", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class SUserSName : SqliteFunction { public override object Invoke(object[] a) => Session.Current.Login; }

        [SqliteFunction(Name = "object_id", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class ObjectId : SqliteFunction
        {
            /// <summary>
            /// Only the first argument is read, so the object type that SQL Server's OBJECT_ID
            /// takes as an optional second argument to narrow the match is ignored here.
            /// </summary>
            public override object Invoke(object[] a) => a[0] is DBNull ? null : Session.Current.ObjectId(Values.ToText(a[0]));
        }
    }
}
