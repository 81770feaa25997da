// Stands in for SQL Server: catalogue views computed from what is stored (SQLite schema of the
// current database, live sessions) and msdb history maintenance.
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public static class Catalog
    {
        private static readonly Dictionary<string, (string Columns, string Fill)> Views = new Dictionary<string, (string, string)>
        {
            { "sys_objects", ("object_id int, name nvarchar(128), schema_id int, type char(2), type_desc nvarchar(60)",
                "SELECT rowid + 1000, name, 1, CASE type WHEN 'table' THEN 'U' ELSE 'V' END, CASE type WHEN 'table' THEN 'USER_TABLE' ELSE 'VIEW' END FROM main.sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%'") },
            { "sys_tables", ("object_id int, name nvarchar(128), schema_id int, type char(2), type_desc nvarchar(60)",
                "SELECT rowid + 1000, name, 1, 'U', 'USER_TABLE' FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite_%'") },
            { "sys_sysobjects", ("name nvarchar(128) COLLATE NOCASE, id int, xtype char(2), type char(2), uid smallint",
                "SELECT name, rowid + 1000, CASE type WHEN 'table' THEN 'U' ELSE 'V' END, CASE type WHEN 'table' THEN 'U' ELSE 'V' END, 1 FROM main.sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%'") },
            { "sys_views", ("object_id int, name nvarchar(128), schema_id int, type char(2), type_desc nvarchar(60)",
                "SELECT rowid + 1000, name, 1, 'V', 'VIEW' FROM main.sqlite_master WHERE type = 'view'") },
            { "sys_schemas", ("schema_id int, name nvarchar(128), principal_id int", "SELECT 1, 'dbo', 1") },
            { "sys_indexes", ("object_id int, name nvarchar(128), index_id int, type tinyint, type_desc nvarchar(60), is_unique bit, is_primary_key bit",
                @"SELECT t.rowid + 1000, NULL, 0, 0, 'HEAP', 0, 0 FROM main.sqlite_master t WHERE t.type = 'table' AND t.name NOT LIKE 'sqlite_%'
                  UNION ALL SELECT t.rowid + 1000, i.name, i.rowid, 2, 'NONCLUSTERED', i.sql LIKE 'CREATE UNIQUE%', 0
                  FROM main.sqlite_master i JOIN main.sqlite_master t ON t.type = 'table' AND t.name = i.tbl_name WHERE i.type = 'index' AND i.sql IS NOT NULL") },
            { "sys_columns", ("object_id int, name nvarchar(128), column_id int, is_nullable bit, is_identity bit",
                @"SELECT m.rowid + 1000, p.name, p.cid + 1, p.""notnull"" = 0, p.pk = 1 AND upper(p.type) = 'INTEGER'
                  FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite_%'") },
            { "INFORMATION_SCHEMA_tables", ("TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME nvarchar(128) COLLATE NOCASE, TABLE_TYPE varchar(10)",
                "SELECT db_name(), 'dbo', name, CASE type WHEN 'table' THEN 'BASE TABLE' ELSE 'VIEW' END FROM main.sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite_%'") },
            { "INFORMATION_SCHEMA_columns", (@"TABLE_CATALOG nvarchar(128), TABLE_SCHEMA nvarchar(128), TABLE_NAME nvarchar(128) COLLATE NOCASE, COLUMN_NAME nvarchar(128) COLLATE NOCASE,
                ORDINAL_POSITION int, COLUMN_DEFAULT nvarchar(4000), IS_NULLABLE varchar(3), DATA_TYPE nvarchar(128)",
                @"SELECT db_name(), 'dbo', m.name, p.name, p.cid + 1, p.dflt_value, CASE p.""notnull"" WHEN 0 THEN 'YES' ELSE 'NO' END,
                  lower(CASE WHEN instr(p.type, '(') > 0 THEN substr(p.type, 1, instr(p.type, '(') - 1) WHEN upper(p.type) = 'INTEGER' THEN 'int' ELSE p.type END)
                  FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite_%'") },
            { "sys_dm_exec_requests", (@"session_id smallint, request_id int, start_time datetime, status nvarchar(30), command nvarchar(32), database_id smallint,
                blocking_session_id smallint, percent_complete real, estimated_completion_time bigint, total_elapsed_time int", null) },
        };

        /// <summary>(Re)fills the temp table a catalogue view is read from.</summary>
        public static void Refresh(Session s, string key)
        {
            var entry = Views.FirstOrDefault(v => v.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
            if (entry.Key == null)
            {
                // sys_database_files gets no temp table in this stub, although SQL Server lists
                // the current database's files in sys.database_files.
                if (key.Equals("sys_database_files", StringComparison.OrdinalIgnoreCase)) return;
                var shown = key.StartsWith("sys_") ? "sys." + key.Substring(4) : "INFORMATION_SCHEMA." + key.Substring(19);
                throw new SqlError(208, $"Invalid object name '{shown}'.");
            }
            var c = s.Conn();
            Server.Exec(c, $"DROP TABLE IF EXISTS temp.{key}");
            Server.Exec(c, $"CREATE TEMP TABLE {key} ({entry.Value.Columns})");
            if (entry.Value.Fill != null) { Server.Exec(c, $"INSERT INTO temp.{key} {entry.Value.Fill}"); return; }
            List<Session> sessions;
            lock (Server.Instance.Sessions) sessions = Server.Instance.Sessions.ToList();
            // sys.dm_exec_requests: the sessions running a request now.
            foreach (var x in sessions.Where(x => x.Command != "AWAITING COMMAND"))
            {
                double elapsed = (DateTime.Now - x.Start).TotalMilliseconds;
                // Status is always 'running' and blocking_session_id always 0 here, while SQL
                // Server also reports suspended and blocked requests.
                Server.Exec(c, $"INSERT INTO temp.{key} VALUES (@p0, 0, @p1, 'running', @p2, @p3, 0, @p4, @p5, @p6)", x.Spid, x.Start, x.Command,
                    Server.Instance.Find(x.Working ?? x.Database)?.Id, x.PercentComplete, x.PercentComplete > 0 ? (long)(elapsed * (100 - x.PercentComplete) / x.PercentComplete) : 0, (int)elapsed);
            }
        }

        /// <summary>sp_delete_backuphistory: removes backup and restore history older than the date.</summary>
        public static void DeleteHistory(DateTime oldest)
        {
            using (var msdb = Server.Instance.Open(Server.Instance.Require("msdb").DataPath))
            using (var tx = msdb.BeginTransaction())
            {
                var ids = "SELECT backup_set_id FROM backupset WHERE backup_finish_date < @p0";
                Server.Exec(msdb, "DELETE FROM restorefile WHERE restore_history_id IN (SELECT restore_history_id FROM restorehistory WHERE restore_date < @p0 OR backup_set_id IN (" + ids + "))", oldest);
                Server.Exec(msdb, "DELETE FROM restorefilegroup WHERE restore_history_id IN (SELECT restore_history_id FROM restorehistory WHERE restore_date < @p0 OR backup_set_id IN (" + ids + "))", oldest);
                Server.Exec(msdb, "DELETE FROM restorehistory WHERE restore_date < @p0 OR backup_set_id IN (" + ids + ")", oldest);
                Server.Exec(msdb, "DELETE FROM backupfile WHERE backup_set_id IN (" + ids + ")", oldest);
                Server.Exec(msdb, "DELETE FROM backupfilegroup WHERE backup_set_id IN (" + ids + ")", oldest);
                var media = "SELECT media_set_id FROM backupset WHERE backup_finish_date < @p0";
                Server.Exec(msdb, "CREATE TEMP TABLE old_media AS " + media, oldest);
                Server.Exec(msdb, "DELETE FROM backupset WHERE backup_finish_date < @p0", oldest);
                Server.Exec(msdb, "DELETE FROM backupmediafamily WHERE media_set_id IN (SELECT media_set_id FROM old_media) AND media_set_id NOT IN (SELECT media_set_id FROM backupset)");
                Server.Exec(msdb, "DELETE FROM backupmediaset WHERE media_set_id IN (SELECT media_set_id FROM old_media) AND media_set_id NOT IN (SELECT media_set_id FROM backupset)");
                tx.Commit();
            }
        }
    }
}
