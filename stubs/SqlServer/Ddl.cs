// Stands in for SQL Server: CREATE / ALTER / DROP of databases, tables, indexes and views,
// translated to SQLite files and SQLite DDL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SqlServerStandIn
{
    public partial class Session
    {
        private void Create(List<Token> st)
        {
            int i = 1;
            while (i < st.Count && (st[i].Is("UNIQUE") || st[i].Is("CLUSTERED") || st[i].Is("NONCLUSTERED") || st[i].Is("OR"))) i++;
            switch (Word(st, i))
            {
                case "DATABASE": CreateDatabase(st); return;
                case "TABLE": CreateTable(st, i + 1); return;
                case "INDEX": CreateIndex(st, i + 1); return;
                case "VIEW":
                    {
                        // The select list named as SQL Server names it ("Name = expr"); the T-SQL types of
                        // its expression columns, which SQLite keeps none of, go into a comment in the view.
                        var tr = new Translator(this);
                        var types = new List<string>();
                        var sql = System.Text.RegularExpressions.Regex.Replace(tr.Translate(st, true), "\"([^\"\u0001]*)\u0001([^\"]*)\"",
                            m => { types.Add(m.Groups[1].Value + "=" + m.Groups[2].Value); return "\"" + m.Groups[1].Value + "\""; });
                        sql = new System.Text.RegularExpressions.Regex(" AS SELECT ").Replace(sql, " AS SELECT /*types:" + string.Join(";", types) + ";*/ ", 1);
                        using (var cmd = Cmd(sql, tr)) cmd.ExecuteNonQuery();
                        return;
                    }
                case "CREDENTIAL":
                    using (var m = srv.Master())
                        Server.Exec(m, "INSERT INTO sys_credentials VALUES ((SELECT ifnull(max(credential_id), 0) + 1 FROM sys_credentials), @p0, @p1)",
                            st[i + 1].Name, Eval(st, st.FindIndex(t => t.Is("IDENTITY")) + 2, st.FindIndex(t => t.Is("IDENTITY")) + 3));
                    return;
            }
            // Logins, users, schemas, statistics, procedures: nothing the stand-in keeps.
        }

        private void CreateDatabase(List<Token> st)
        {
            var name = st[2].Name;
            lock (srv)
            {
                if (srv.Find(name) != null) throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
                var files = Translator.Args(st, 3, st.Count);
                string dataPath = null, logPath = null, logical = name, logLogical = name + "_log";
                bool inLog = false;
                for (int k = 3; k < st.Count; k++)
                {
                    if (st[k].Is("LOG")) inLog = true;
                    if ((st[k].Is("FILENAME") || st[k].Is("NAME")) && st[k + 1].IsP("="))
                    {
                        var value = st[k + 2].Kind == Kind.String ? st[k + 2].Value : st[k + 2].Name;
                        if (st[k].Is("NAME")) { if (inLog) logLogical = value; else logical = value; }
                        else if (inLog) logPath = Server.MapPath(value);
                        else dataPath = Server.MapPath(value);
                    }
                }
                dataPath = dataPath ?? Path.Combine(srv.DataFolder, name + ".mdf");
                logPath = logPath ?? Path.Combine(srv.DataFolder, name + "_log.ldf");
                if (File.Exists(dataPath))
                    throw new SqlError(5170, $"Cannot create file '{dataPath}' because it already exists. Change the file path or the file name, and retry the operation.", 16,
                        new SqlError(1802, "CREATE DATABASE failed. Some file names listed could not be created. Check related errors."));
                int id;
                using (var m = srv.Master()) id = (int)Values.ToLong(Server.Scalar(m, "SELECT max(database_id) + 1 FROM sys_databases"));
                srv.AddDatabase(name, id, dataPath, logPath, logical, logLogical);
            }
        }

        private void CreateTable(List<Token> st, int at)
        {
            var names = Names(st, at);
            int open = st.FindIndex(at, t => t.IsP("("));
            int close = Translator.Match(st, open);
            bool temp = names.Last().StartsWith("#");
            var target = temp ? Q(names.Last()) : Resolve(names);
            var columns = new List<string>();
            var constraints = new List<string>();
            string identity = null;
            var fixes = new List<string>(); // values SQL Server sets itself on each insert and update
            var tr = new Translator(this);
            foreach (var (a, b) in Translator.Args(st, open + 1, close))
            {
                int k = a;
                if (st[k].Is("CONSTRAINT")) k += 2;
                if (st[k].Is("PRIMARY") || st[k].Is("UNIQUE"))
                {
                    int p = st.FindIndex(k, t => t.IsP("("));
                    var cols = Translator.Args(st, p + 1, Translator.Match(st, p)).Select(c => Q(st[c.Item1].Name)).ToList();
                    if (!(cols.Count == 1 && cols[0] == identity))
                        constraints.Add((st[k].Is("PRIMARY") ? "PRIMARY KEY" : "UNIQUE") + " (" + string.Join(", ", cols) + ")");
                    continue;
                }
                // Foreign keys, CHECK constraints and inline INDEX definitions are dropped here,
                // so SQLite enforces none of them, unlike SQL Server.
                if (st[k].Is("FOREIGN") || st[k].Is("CHECK") || st[k].Is("INDEX")) continue;
                // column: name type [(size)] options
                var column = Q(st[a].Name);
                int typeEnd = a + 2;
                if (typeEnd < b && st[typeEnd].IsP(".")) typeEnd += 2;
                if (typeEnd < b && st[typeEnd].IsP("(")) typeEnd = Translator.Match(st, typeEnd) + 1;
                var type = Translator.TypeText(st, a + 1, typeEnd).ToLowerInvariant().Replace("(max)", "").Replace("dbo.", "");
                var parts = new List<string>();
                bool isIdentity = false, text = Translator.SqliteType(type) == "TEXT";
                for (int x = typeEnd; x < b; x++)
                {
                    var t = st[x];
                    // The IDENTITY seed and increment are skipped and the column becomes an
                    // AUTOINCREMENT rowid, so values start at 1 and step by 1 whatever seed and
                    // increment are given, unlike SQL Server.
                    if (t.Is("IDENTITY")) { isIdentity = true; if (x + 1 < b && st[x + 1].IsP("(")) x = Translator.Match(st, x + 1); }
                    else if (t.Is("NOT") && st[x + 1].Is("NULL")) { parts.Add("NOT NULL"); x++; }
                    else if (t.Is("DEFAULT"))
                    {
                        int end = x + 1;
                        if (st[end].IsP("(")) end = Translator.Match(st, end) + 1; else end++;
                        parts.Add("DEFAULT (" + tr.Range(st, x + 1, end) + ")");
                        x = end - 1;
                    }
                    else if (t.Is("PRIMARY")) { constraints.Add("PRIMARY KEY (" + column + ")"); x++; }
                    else if (t.Is("UNIQUE")) parts.Add("UNIQUE");
                    else if (t.Is("COLLATE")) x++;
                    else if (t.Is("CONSTRAINT")) x++;
                    else if (t.IsP("(")) x = Translator.Match(st, x);
                }
                // rowversion here is 8 random bytes on each insert and update, while SQL Server
                // takes the next value of a database-wide increasing counter, so these values are
                // not ordered.
                if (type == "timestamp" || type == "rowversion")
                {
                    parts.Add("DEFAULT (randomblob(8))");
                    fixes.Add(column + " = randomblob(8)");
                }
                if (type == "bit") fixes.Add($"{column} = CASE upper({column}) WHEN 'TRUE' THEN 1 WHEN 'FALSE' THEN 0 ELSE {column} END");
                if (isIdentity)
                {
                    identity = column;
                    columns.Add(column + " INTEGER PRIMARY KEY AUTOINCREMENT");
                    constraints.RemoveAll(c => c == "PRIMARY KEY (" + column + ")");
                    continue;
                }
                columns.Add(column + " " + type + (text ? " COLLATE NOCASE" : "") + (parts.Count > 0 ? " " + string.Join(" ", parts) : ""));
            }
            var sql = $"CREATE {(temp ? "TEMP " : "")}TABLE {target} ({string.Join(", ", columns.Concat(constraints))})";
            using (var cmd = Cmd(sql, tr)) cmd.ExecuteNonQuery();
            var table = Q(names.Last());
            foreach (var when in fixes.Count > 0 ? new[] { "INSERT", "UPDATE" } : new string[0])
                Raw($"CREATE TRIGGER {SchemaOf(target)}{Q(names.Last() + "#" + when)} AFTER {when} ON {table} BEGIN UPDATE {table} SET {string.Join(", ", fixes)} WHERE rowid = NEW.rowid; END");
        }

        /// <summary>The SQLite schema prefix ("alias." or "temp.") of a resolved name; "" for the main one.</summary>
        private static string SchemaOf(string target) => target.Contains(".") && !target.StartsWith("\"") ? target.Substring(0, target.IndexOf('.') + 1) : "";

        private void CreateIndex(List<Token> st, int at)
        {
            var name = Q(st[at].Name);
            int on = st.FindIndex(at, t => t.Is("ON"));
            var table = Names(st, on + 1);
            int open = st.FindIndex(on, t => t.IsP("("));
            var cols = Translator.Args(st, open + 1, Translator.Match(st, open)).Select(c => Q(st[c.Item1].Name) + (c.Item2 - c.Item1 > 1 && st[c.Item2 - 1].Is("DESC") ? " DESC" : ""));
            var unique = st.Take(at).Any(t => t.Is("UNIQUE")) ? "UNIQUE " : "";
            var target = Resolve(table);
            var schema = SchemaOf(target);
            // The name check spans every index in the schema here, while SQL Server only requires
            // index names to be unique per table.
            if (Server.Scalar(Conn(), $"SELECT 1 FROM {(schema == "" ? "" : schema)}sqlite_master WHERE type = 'index' AND name = @p0 COLLATE NOCASE", st[at].Name) != null)
                throw new SqlError(1913, $"The operation failed because an index or statistics with name '{st[at].Name}' already exists on table '{table.Last()}'.");
            Raw($"CREATE {unique}INDEX {schema}{name} ON {Q(table.Last())} ({string.Join(", ", cols)})");
        }

        private void Alter(List<Token> st)
        {
            switch (Word(st, 1))
            {
                case "DATABASE": AlterDatabase(st); return;
                case "INDEX":
                    {
                        int on = st.FindIndex(t => t.Is("ON"));
                        var table = Names(st, on + 1);
                        var target = st[2].Is("ALL") ? Resolve(table) : Q(st[2].Name);
                        // Only REBUILD and REORGANIZE do anything here; DISABLE and other ALTER
                        // INDEX options leave the index in use, unlike SQL Server.
                        if (st.Any(t => t.Is("REBUILD") || t.Is("REORGANIZE"))) Raw("REINDEX " + target);
                        return;
                    }
                case "TABLE":
                    {
                        int i = 2;
                        var names = Names(st, ref i);
                        var table = Resolve(names);
                        if (Word(st, i) == "ADD" && i + 1 < st.Count && st[i + 1].IsName && !st[i + 1].Is("CONSTRAINT") && !st[i + 1].Is("PRIMARY") && !st[i + 1].Is("FOREIGN"))
                        {
                            foreach (var (a, b) in Translator.Args(st, i + 1, st.Count))
                            {
                                var type = Translator.TypeText(st, a + 1, b).ToLowerInvariant().Replace("(max)", "").Replace("notnull", " NOT NULL").Replace("null", "");
                                Raw($"ALTER TABLE {table} ADD COLUMN {Q(st[a].Name)} {type}");
                            }
                        }
                        else if (Word(st, i) == "DROP" && Word(st, i + 1) == "COLUMN")
                            foreach (var (a, b) in Translator.Args(st, i + 2, st.Count)) Raw($"ALTER TABLE {table} DROP COLUMN {Q(st[a].Name)}");
                        // Constraints (defaults, keys, checks) and column type changes stay as they are in SQLite.
                        return;
                    }
                case "CREDENTIAL":
                    using (var m = srv.Master())
                        Server.Exec(m, "UPDATE sys_credentials SET credential_identity = @p1 WHERE name = @p0", st[2].Name, Eval(st, st.FindIndex(t => t.Is("IDENTITY")) + 2, st.FindIndex(t => t.Is("IDENTITY")) + 3));
                    return;
            }
        }

        private void AlterDatabase(List<Token> st)
        {
            var name = st[2].Kind == Kind.Word && st[2].Is("CURRENT") ? Database : st[2].Name;
            var db = srv.Require(name);
            int set = st.FindIndex(t => t.Is("SET"));
            if (set < 0) return;
            var option = Word(st, set + 1);
            using (var m = srv.Master())
            {
                switch (option)
                {
                    case "SINGLE_USER": case "MULTI_USER": case "RESTRICTED_USER":
                        if (db.State == 1) throw new SqlError(5011, $"User does not have permission to alter database '{db.Name}', the database does not exist, or the database is not in a state that allows access checks.", 14,
                            new SqlError(5069, "ALTER DATABASE statement failed."));
                        if (option == "SINGLE_USER")
                        {
                            var others = OtherSessionsIn(db.Name).ToList();
                            if (others.Count > 0 && !st.Any(t => t.Is("ROLLBACK")))
                                throw new SqlError(5064, $"Changes to the state or options of database '{db.Name}' cannot be made at this time. The database is in single-user mode, and a user is currently connected to it.", 16,
                                    new SqlError(5069, "ALTER DATABASE statement failed."));
                            foreach (var other in others) other.Kill();
                        }
                        Server.Exec(m, "UPDATE sys_databases SET user_access = @p1, user_access_desc = @p2 WHERE name = @p0", db.Name, option == "SINGLE_USER" ? 1 : option == "MULTI_USER" ? 0 : 2, option);
                        return;
                    case "RECOVERY":
                        {
                            var model = Word(st, set + 2);
                            Server.Exec(m, "UPDATE sys_databases SET recovery_model = @p1, recovery_model_desc = @p2, last_log_lsn = CASE WHEN @p2 = 'SIMPLE' THEN NULL ELSE last_log_lsn END WHERE name = @p0",
                                db.Name, model == "FULL" ? 1 : model == "BULK_LOGGED" ? 2 : 3, model);
                            return;
                        }
                    case "OFFLINE": case "ONLINE":
                        // Other sessions are killed whether or not WITH ROLLBACK is given, while
                        // SQL Server without a termination clause waits for them to disconnect.
                        foreach (var other in OtherSessionsIn(db.Name)) other.Kill();
                        srv.SetState(db.Name, option == "ONLINE" ? 0 : 6);
                        return;
                    case "READ_ONLY": case "READ_WRITE":
                        Server.Exec(m, "UPDATE sys_databases SET is_read_only = @p1 WHERE name = @p0", db.Name, option == "READ_ONLY");
                        return;
                }
            }
            // Other options (ANSI settings, compatibility, auto-close, ...) do not change how SQLite works.
        }

        private void Drop(List<Token> st)
        {
            int i = 2;
            bool ifExists = Word(st, 2) == "IF" && Word(st, 3) == "EXISTS";
            if (ifExists) i = 4;
            switch (Word(st, 1))
            {
                case "DATABASE":
                    foreach (var (a, b) in Translator.Args(st, i, st.Count)) DropDatabase(st[a].Name, ifExists);
                    return;
                case "TABLE":
                case "VIEW":
                    foreach (var (a, b) in Translator.Args(st, i, st.Count))
                    {
                        var names = Names(st, a);
                        var target = Resolve(names);
                        var kind = Word(st, 1);
                        if (!ifExists && Server.Scalar(Conn(), $"SELECT 1 FROM {(target.StartsWith("temp.") ? "sqlite_temp_master" : "sqlite_master")} WHERE name = @p0 COLLATE NOCASE", names.Last()) == null
                            && !target.Contains("\".\""))
                            throw new SqlError(3701, $"Cannot drop the {kind.ToLowerInvariant()} '{names.Last()}', because it does not exist or you do not have permission.", 11);
                        Raw($"DROP {kind} IF EXISTS {target}");
                    }
                    return;
                case "INDEX":
                    // The ON table part is ignored, only the first name is dropped, and a missing
                    // index raises no error here, while SQL Server raises one without IF EXISTS.
                    Raw($"DROP INDEX IF EXISTS {Q(st[i].Name)}");
                    return;
            }
        }

        private void DropDatabase(string name, bool ifExists)
        {
            lock (srv)
            {
                var db = srv.Find(name);
                if (db == null)
                {
                    if (ifExists) return;
                    throw new SqlError(3701, $"Cannot drop the database '{name}', because it does not exist or you do not have permission.", 11);
                }
                if (db.Id <= 4) throw new SqlError(3708, $"Cannot drop the database '{db.Name}' because it is a system database.");
                if (Database.Equals(db.Name, StringComparison.OrdinalIgnoreCase) || OtherSessionsIn(db.Name).Any())
                    throw new SqlError(3702, $"Cannot drop database \"{db.Name}\" because it is currently in use.");
                using (var m = srv.Master())
                {
                    Server.Exec(m, "DELETE FROM sys_master_files WHERE database_id = @p0", db.Id);
                    Server.Exec(m, "DELETE FROM sys_databases WHERE database_id = @p0", db.Id);
                }
                srv.Bump();
                if (m_attached.Contains(db.Name)) CloseConnection();
                File.Delete(db.DataPath);
                if (db.LogPath != null) File.Delete(db.LogPath);
            }
        }
    }
}
