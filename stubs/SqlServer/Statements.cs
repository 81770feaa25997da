// Stands in for SQL Server: executes T-SQL statements (control flow, variables, DDL, DML,
// EXEC of the system procedures the callers use) on SQLite.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    public partial class Session
    {
        public void RunBatch(string sql, Dictionary<string, Var> vars)
        {
            var saved = Vars;
            Vars = vars ?? new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
            m_return = false;
            try
            {
                var statements = Lexer.Split(Lexer.Tokenize(sql ?? ""));
                int i = 0;
                while (i < statements.Count && !m_return) Node(statements, ref i, true);
            }
            finally { Vars = saved; }
        }

        /// <summary>Runs (or, with run false, skips) one statement or block starting at index i.</summary>
        private void Node(List<List<Token>> list, ref int i, bool run)
        {
            var st = list[i++];
            var first = st[0];
            if (first.Is("IF") || first.Is("WHILE"))
            {
                int bodyAt = i;
                bool cond = run && Truth(st, 1);
                if (first.Is("WHILE"))
                {
                    int guard = 0;
                    // Each WHILE loop stops after 100000 iterations here, even while its condition
                    // is still true; SQL Server sets no such cap.
                    while (cond && !m_return && guard++ < 100000)
                    {
                        i = bodyAt;
                        Node(list, ref i, true);
                        cond = Truth(st, 1);
                    }
                    i = bodyAt;
                    Node(list, ref i, false);
                    return;
                }
                Node(list, ref i, run && cond);
                if (i < list.Count && list[i][0].Is("ELSE"))
                {
                    i++;
                    Node(list, ref i, run && !cond);
                }
                return;
            }
            if (first.Is("BEGIN") && st.Count == 1)
            {
                while (i < list.Count && !(list[i][0].Is("END") && list[i].Count == 1)) Node(list, ref i, run);
                i++;
                return;
            }
            if (!run || m_return) return;
            Command = st[0].Value;
            try { Statement(st); }
            catch (SqliteException e) { Continue(Map(e)); }
            catch (SqlError e) { Continue(e); }
        }

        /// <summary>Errors that end only their statement are reported and the batch goes on; the others end the batch.</summary>
        private void Continue(SqlError e)
        {
            // Only these error numbers end the batch. In SQL Server, RAISERROR at severity 11 to
            // 18 (number 50000 here) lets the batch go on, but here it ends it. THROW always ends
            // the batch in SQL Server, but here a THROW whose number is not in this list only ends
            // its statement.
            if (new[] { 102, 137, 207, 208, 911, 927, 2812, 50000 }.Contains(e.Number)) throw e;
            Console.Error.WriteLine($"session {Spid}: error {e.Number}: {e.Message} (last SQLite text: {m_lastSql})");
            for (var x = e; x != null; x = x.Next) w.Message(true, x.Number, x.Class, x.Message, Environment.MachineName);
            Done(TokenWriter.DoneError, 0, 0);
        }

        private bool Truth(List<Token> st, int from)
        {
            var v = Eval(st, from, st.Count, "SELECT CASE WHEN ({0}) THEN 1 ELSE 0 END");
            return v != null && Values.ToLong(v) == 1;
        }

        /// <summary>Evaluates a T-SQL expression through SQLite.</summary>
        public object Eval(List<Token> t, int from, int to, string shape = "SELECT {0}")
        {
            var tr = new Translator(this);
            var sql = string.Format(shape, tr.Range(t, from, to));
            using (var cmd = Cmd(sql, tr))
            {
                var v = cmd.ExecuteScalar();
                return v is DBNull ? null : v;
            }
        }

        private SqliteCommand Cmd(string sql, Translator tr)
        {
            var cmd = Conn().CreateCommand();
            cmd.CommandText = m_lastSql = sql;
            foreach (var name in tr.UsedVariables)
                cmd.Parameters.Add(new SqliteParameter(name, Values.ToSqlite(Vars[name].Value)));
            return cmd;
        }

        private void Done(ushort status, ushort cmd, long count)
        {
            w.Done(m_rpc ? (byte)0xFF : (byte)0xFD, (ushort)(status | TokenWriter.DoneMore), cmd, count);
        }

        public void Send(ResultSet rs)
        {
            w.Results(rs);
            RowCount = rs.Rows.Count;
            Done(TokenWriter.DoneCount, 0xC1, rs.Rows.Count);
        }

        public void Info(string text, int number = 0) => w.Message(false, number, 0, text, Environment.MachineName);

        private static string Word(List<Token> st, int i) => i < st.Count && st[i].Kind == Kind.Word ? st[i].Value : "";

        private void Statement(List<Token> st)
        {
            switch (st[0].Value)
            {
                case "USE": Use(st[1].Name); return;
                case "DECLARE": Declare(st); return;
                case "SET": Set(st); return;
                case "SELECT": Select(st); return;
                case "INSERT": Insert(st); return;
                case "UPDATE":
                    if (Word(st, 1) == "STATISTICS") { Raw("ANALYZE " + Resolve(Names(st, 2))); return; }
                    Dml(st, 0xC5);
                    return;
                case "DELETE":
                    if (Word(st, 1) != "FROM") st.Insert(1, new Token(Kind.Word, "FROM", "FROM", 0));
                    Dml(st, 0xC4);
                    return;
                case "TRUNCATE": Dml(new List<Token> { new Token(Kind.Word, "DELETE", "DELETE", 0), new Token(Kind.Word, "FROM", "FROM", 0) }.Concat(st.Skip(2)).ToList(), 0xC4); return;
                case "CREATE": Create(st); return;
                case "ALTER": Alter(st); return;
                case "DROP": Drop(st); return;
                case "EXEC": case "EXECUTE": Exec(st, 1); return;
                case "BACKUP": new Backup(this, srv).Run(st); return;
                case "RESTORE": new Backup(this, srv).Restore(st); return;
                case "DBCC": Dbcc(st); return;
                case "KILL": KillSession(st); return;
                case "PRINT": Info(Values.ToText(Eval(st, 1, st.Count)) ?? ""); return;
                case "RETURN": m_return = true; return;
                case "BEGIN":
                    // SQL Server counts nested BEGIN TRANSACTION in @@TRANCOUNT and commits only
                    // at the outermost COMMIT. Here a nested BEGIN does nothing, so the first
                    // COMMIT or ROLLBACK ends the whole transaction.
                    if (!InTransaction) { Raw("BEGIN"); InTransaction = true; }
                    return;
                case "COMMIT": case "ROLLBACK":
                    // With no open transaction, COMMIT and ROLLBACK are silently ignored here; SQL
                    // Server raises an error that has no matching BEGIN TRANSACTION.
                    if (InTransaction) Raw(st[0].Value == "COMMIT" ? "COMMIT" : "ROLLBACK");
                    InTransaction = false;
                    return;
                case "RAISERROR": case "THROW": Raise(st); return;
                case "WAITFOR":
                    // Only WAITFOR DELAY waits here. WAITFOR TIME returns at once, while SQL
                    // Server waits until that time of day.
                    if (Word(st, 1) == "DELAY") System.Threading.Thread.Sleep(TimeSpan.Parse(Values.ToText(Eval(st, 2, st.Count)), CultureInfo.InvariantCulture));
                    return;
                // These statements are accepted and do nothing here. SQL Server changes
                // permissions for GRANT, DENY and REVOKE, and flushes pages for CHECKPOINT.
                case "GRANT": case "DENY": case "REVOKE": case "CHECKPOINT": return;
                case "END": case "ELSE": return;
            }
            throw new SqlError(102, $"Incorrect syntax near '{st[0].Text}'.", 15);
        }

        private List<string> Names(List<Token> st, int i) => Names(st, ref i);

        /// <summary>Reads a multi-part name (a.b.c, a..c) at i and moves i past it.</summary>
        private static List<string> Names(List<Token> st, ref int i)
        {
            var parts = new List<string>();
            if (i >= st.Count || !st[i].IsName) return parts;
            parts.Add(st[i++].Name);
            while (i < st.Count && st[i].IsP("."))
            {
                i++;
                if (i < st.Count && st[i].IsP(".")) parts.Add("");
                else if (i < st.Count && st[i].IsName) parts.Add(st[i++].Name);
            }
            return parts;
        }

        public void Use(string name)
        {
            var db = srv.Require(name);
            if (db.State == 1) throw new SqlError(927, $"Database '{db.Name}' cannot be opened. It is in the middle of a restore.", 14);
            if (db.UserAccess == "SINGLE_USER" && OtherSessionsIn(db.Name).Any())
                throw new SqlError(924, $"Database '{db.Name}' is already open and can only have one user at a time.", 14);
            var old = Database;
            Database = db.Name;
            // SQL Server keeps an open transaction across USE. Here the session stops treating
            // itself as in a transaction, and nothing is committed or rolled back.
            if (InTransaction) InTransaction = false;
            w.EnvChange(1, db.Name, old);
            Info($"Changed database context to '{db.Name}'.", 5701);
        }

        public IEnumerable<Session> OtherSessionsIn(string db)
        {
            lock (srv.Sessions) return srv.Sessions.Where(x => x != this && x.Database.Equals(db, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        private void Declare(List<Token> st)
        {
            foreach (var (a, b) in Translator.Args(st, 1, st.Count))
            {
                int eq = Enumerable.Range(a, b - a).FirstOrDefault(x => st[x].IsP("="));
                int typeEnd = eq > 0 ? eq : b;
                int typeStart = a + 1 < typeEnd && st[a + 1].Is("AS") ? a + 2 : a + 1;
                var v = new Var { Type = Translator.TypeText(st, typeStart, typeEnd).ToLowerInvariant() };
                // SQL Server supports table variables and cursors; here they are rejected with
                // error 102.
                if (v.Type.StartsWith("table") || v.Type.StartsWith("cursor")) throw new SqlError(102, "Table variables and cursors are not supported by this server.", 15);
                Vars[st[a].Value] = v;
                if (eq > 0) v.Value = Typed(Eval(st, eq + 1, b), v.Type);
            }
        }

        /// <summary>A value converted to the declared type of a variable.</summary>
        private static object Typed(object v, string type)
        {
            if (v == null || type == null) return v;
            var c = Values.TypeOf("", type);
            if (c == null) return v;
            switch (c.Type)
            {
                case SqlType.NVarChar: return Values.ToText(v);
                case SqlType.DateTime: return Values.ToDateTime(v);
                case SqlType.Int: case SqlType.BigInt: case SqlType.SmallInt: case SqlType.TinyInt: case SqlType.Bit: return Values.ToLong(v);
                default: return v;
            }
        }

        private void Set(List<Token> st)
        {
            if (st.Count < 2 || st[1].Kind != Kind.Variable) return; // SET options (NOCOUNT, ANSI_NULLS, ...) keep their defaults here
            if (!Vars.TryGetValue(st[1].Value, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{st[1].Text}\".", 15);
            v.Value = Typed(Eval(st, 3, st.Count), v.Type);
        }

        private void Select(List<Token> st)
        {
            if (st.Count > 2 && st[1].Kind == Kind.Variable && st[2].IsP("=")) { AssignSelect(st); return; }
            int depth = 0;
            for (int i = 1; i < st.Count; i++)
            {
                if (st[i].IsP("(")) depth++;
                else if (st[i].IsP(")")) depth--;
                else if (depth == 0 && st[i].Is("INTO"))
                {
                    int from = i + 1;
                    while (from < st.Count && !st[from].Is("FROM")) from++;
                    var target = Resolve(Names(st, i + 1));
                    var rest = st.Take(i).Concat(st.Skip(from)).ToList();
                    var tr0 = new Translator(this);
                    var select0 = tr0.Translate(rest);
                    using (var cmd = Cmd($"CREATE {(target.StartsWith("temp.") ? "TEMP " : "")}TABLE {target.Replace("temp.", "")} AS {select0}", tr0)) cmd.ExecuteNonQuery();
                    RowCount = Convert.ToInt64(Server.Scalar(Conn(), "SELECT count(*) FROM " + target));
                    Done(TokenWriter.DoneCount, 0xC1, RowCount);
                    return;
                }
            }
            var tr = new Translator(this);
            var sql = tr.Translate(st, true);
            using (var cmd = Cmd(sql, tr))
            using (var r = cmd.ExecuteReader())
                Result(Read(r, ViewTypes(sql)));
        }

        /// <summary>The T-SQL types of the expression columns of the views a query reads (kept by CREATE VIEW).</summary>
        public Dictionary<string, string> ViewTypes(string sql)
        {
            var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var cmd = Conn().CreateCommand())
            {
                cmd.CommandText = "SELECT name, sql FROM sqlite_master WHERE type = 'view' AND sql LIKE '%/*types:%'";
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                        if (sql.IndexOf("\"" + r.GetString(0) + "\"", StringComparison.OrdinalIgnoreCase) >= 0 || sql.IndexOf(" " + r.GetString(0) + " ", StringComparison.OrdinalIgnoreCase) >= 0)
                            foreach (var pair in System.Text.RegularExpressions.Regex.Match(r.GetString(1), @"/\*types:([^*]*)\*/").Groups[1].Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                                types[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
            }
            return types;
        }

        /// <summary>SELECT @a = expr, ... [FROM ...]: the last row sets the variables; "@v = @v + x" accumulates over all rows.</summary>
        private void AssignSelect(List<Token> st)
        {
            int end = 1, depth = 0;
            for (; end < st.Count; end++)
            {
                if (st[end].IsP("(")) depth++;
                else if (st[end].IsP(")")) depth--;
                else if (depth == 0 && st[end].Is("FROM")) break;
            }
            var items = Translator.Args(st, 1, end);
            var tr = new Translator(this);
            var exprs = new List<string>();
            var accumulate = new List<bool>();
            foreach (var (a, b) in items)
            {
                // Only "@v = @v + x" is recognised as accumulation, and it always joins the values
                // as text. With an int variable, 1 + 1 gives "11" here rather than 2 as in SQL
                // Server, and the result skips conversion to the declared type.
                bool acc = b - a > 4 && st[a + 2].Kind == Kind.Variable && st[a + 2].Value == st[a].Value && st[a + 3].IsP("+");
                accumulate.Add(acc);
                exprs.Add(tr.Range(st, acc ? a + 4 : a + 2, b));
            }
            var sql = "SELECT " + string.Join(", ", exprs) + (end < st.Count ? " " + tr.Range(st, end, st.Count) : "");
            int rows = 0;
            using (var cmd = Cmd(sql, tr))
            using (var r = cmd.ExecuteReader())
                while (r.Read())
                {
                    rows++;
                    for (int k = 0; k < items.Count; k++)
                    {
                        var v = Vars[st[items[k].Item1].Value];
                        var value = r.IsDBNull(k) ? null : r.GetValue(k);
                        v.Value = accumulate[k] ? (v.Value == null || value == null ? null : Values.ToText(v.Value) + Values.ToText(value)) : Typed(value, v.Type);
                    }
                }
            RowCount = rows;
        }

        private void Insert(List<Token> st)
        {
            int at = st.Count > 1 && st[1].Is("INTO") ? 2 : 1;
            if (at == 1) st.Insert(1, new Token(Kind.Word, "INTO", "INTO", 0));
            int exec = st.FindIndex(t => t.Is("EXEC") || t.Is("EXECUTE"));
            if (exec < 0) { Dml(st, 0xC3); return; }
            // INSERT INTO t [(cols)] EXEC ...: the procedure's rows go into the table.
            var saved = w;
            w = new TokenWriter();
            var captured = new List<ResultSet>();
            m_capture = captured;
            try { Exec(st, exec + 1); }
            finally { w = saved; m_capture = null; }
            var tr = new Translator(this);
            var head = tr.Range(st, 0, exec);
            long count = 0;
            foreach (var rs in captured)
                foreach (var row in rs.Rows)
                {
                    using (var cmd = Conn().CreateCommand())
                    {
                        cmd.CommandText = head + " VALUES (" + string.Join(", ", row.Select((_, k) => "@c" + k)) + ")";
                        for (int k = 0; k < row.Length; k++) cmd.Parameters.Add(new SqliteParameter("@c" + k, Values.ToSqlite(row[k])));
                        count += cmd.ExecuteNonQuery();
                    }
                }
            RowCount = count;
            Done(TokenWriter.DoneCount, 0xC3, count);
        }

        private List<ResultSet> m_capture;

        private void Dml(List<Token> st, ushort cmdType)
        {
            var tr = new Translator(this);
            var sql = tr.Translate(st);
            using (var cmd = Cmd(sql, tr))
                RowCount = cmd.ExecuteNonQuery();
            if (cmdType == 0xC3 && RowCount > 0) LastIdentity = Server.Scalar(Conn(), "SELECT last_insert_rowid()");
            Done(TokenWriter.DoneCount, cmdType, RowCount);
        }

        /// <summary>Reads a SQLite result into a result set typed as SQL Server would type it.</summary>
        public static ResultSet Read(SqliteDataReader r, Dictionary<string, string> viewTypes = null)
        {
            var rs = new ResultSet();
            var declared = new List<Column>();
            for (int i = 0; i < r.FieldCount; i++)
            {
                var name = r.GetName(i);
                string hint = null;
                int marker = name.IndexOf(Translator.Marker);
                if (marker >= 0) { hint = name.Substring(marker + 1); name = name.Substring(0, marker); }
                string decl = null;
                try { decl = r.GetDataTypeName(i); } catch { }
                if (string.IsNullOrEmpty(hint) && viewTypes != null) viewTypes.TryGetValue(name, out hint);
                declared.Add(Values.TypeOf(name, string.IsNullOrEmpty(hint) ? decl : hint));
                rs.Columns.Add(new Column(name, SqlType.Int));
            }
            while (r.Read())
            {
                var row = new object[r.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    if (r.IsDBNull(i)) continue;
                    try { row[i] = r.GetValue(i); }
                    catch { row[i] = r.GetString(i); }
                }
                rs.Rows.Add(row);
            }
            for (int i = 0; i < rs.Columns.Count; i++)
            {
                var c = declared[i];
                if (c != null && (c.Type != SqlType.NVarChar || rs.Rows.All(row => !(row[i] is byte[]))) && !(c.Type == SqlType.Int && rs.Rows.Any(row => row[i] is string)))
                {
                    rs.Columns[i] = c;
                    continue;
                }
                rs.Columns[i] = Infer(rs.Columns[i].Name, rs.Rows.Select(row => row[i]).Where(v => v != null).ToList());
            }
            return rs;
        }

        private static Column Infer(string name, List<object> values)
        {
            if (values.Count == 0) return new Column(name, SqlType.Int);
            if (values.All(v => v is long || v is int || v is short || v is byte))
                return new Column(name, values.All(v => Convert.ToInt64(v) >= int.MinValue && Convert.ToInt64(v) <= int.MaxValue) ? SqlType.Int : SqlType.BigInt);
            if (values.All(v => v is bool)) return new Column(name, SqlType.Bit);
            if (values.All(v => v is DateTime)) return new Column(name, SqlType.DateTime);
            if (values.All(v => v is Guid)) return new Column(name, SqlType.Guid);
            if (values.All(v => v is decimal)) return new Column(name, SqlType.Decimal, 38, 10);
            if (values.All(v => v is double || v is float || v is long)) return new Column(name, SqlType.Float);
            if (values.All(v => v is byte[])) return new Column(name, SqlType.VarBinary);
            if (values.All(v => v is string s && DateTime.TryParseExact(s, new[] { Values.DateFormat, "yyyy-MM-dd HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out _)))
                return new Column(name, SqlType.DateTime);
            return new Column(name, SqlType.NVarChar);
        }

        private void Raise(List<Token> st)
        {
            int open = st.FindIndex(t => t.IsP("("));
            var args = open < 0 ? Translator.Args(st, 1, st.Count) : Translator.Args(st, open + 1, Translator.Match(st, open));
            var values = args.Select(a => Eval(st, a.Item1, a.Item2)).ToList();
            if (st[0].Is("THROW")) throw new SqlError((int)Values.ToLong(values[0]), Values.ToText(values[1]));
            var text = Values.ToText(values[0]);
            var severity = values.Count > 1 ? (int)Values.ToLong(values[1]) : 16;
            if (severity <= 10) Info(text, 50000);
            else throw new SqlError(50000, text, (byte)severity);
        }

        private void KillSession(List<Token> st)
        {
            var id = (int)Values.ToLong(Eval(st, 1, st.Count));
            if (id == Spid) throw new SqlError(6104, "Cannot use KILL to kill your own process.");
            Session target;
            lock (srv.Sessions) target = srv.Sessions.FirstOrDefault(x => x.Spid == id);
            if (target == null) throw new SqlError(6106, $"Process ID {id} is not an active process ID.");
            target.Kill();
        }

        // ---- EXEC ----

        private void Exec(List<Token> st, int at)
        {
            if (at < st.Count && st[at].IsP("("))
            {
                int close = Translator.Match(st, at);
                var sql = Values.ToText(Eval(st, at + 1, close));
                var saved = Vars;
                try { RunBatch(sql, null); }
                finally { Vars = saved; }
                return;
            }
            if (at < st.Count && st[at].Kind == Kind.Variable && !(at + 1 < st.Count && st[at + 1].IsP("=")))
            {
                var sql = Values.ToText(Vars.TryGetValue(st[at].Value, out var v) ? v.Value : null);
                var saved = Vars;
                try { RunBatch(sql, null); }
                finally { Vars = saved; }
                return;
            }
            int i = at;
            var names = Names(st, ref i);
            // Only the last part of a multi-part name is used. The server, database and schema
            // parts are ignored here, while SQL Server resolves the procedure in the named
            // database and schema.
            var proc = names.Last().ToLowerInvariant();
            var args = new List<(string, object)>();
            foreach (var (a, b) in Translator.Args(st, i, st.Count))
            {
                int end = b;
                if (st[end - 1].Is("OUTPUT") || st[end - 1].Is("OUT")) end--;
                if (end - a >= 3 && st[a].Kind == Kind.Variable && st[a + 1].IsP("=")) args.Add((st[a].Value, Eval(st, a + 2, end)));
                else args.Add((null, Eval(st, a, end)));
            }
            Func<int, string, object> arg = (k, name) => args.FirstOrDefault(x => string.Equals(x.Item1, name, StringComparison.OrdinalIgnoreCase)).Item2 ?? (k < args.Count && args[k].Item1 == null ? args[k].Item2 : null);
            switch (proc)
            {
                case "sp_executesql":
                    {
                        var vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
                        foreach (var (pname, ptype) in ParseDeclarations(Values.ToText(arg(1, "@params"))))
                            vars[pname] = new Var { Type = ptype, Value = args.FirstOrDefault(x => string.Equals(x.Item1, pname, StringComparison.OrdinalIgnoreCase)).Item2 };
                        var saved = Vars;
                        try { RunBatch(Values.ToText(arg(0, "@stmt")), vars); }
                        finally { Vars = saved; }
                        return;
                    }
                case "xp_fileexist":
                    {
                        var path = Server.MapPath(Values.ToText(arg(0, "@filename")));
                        var parent = string.IsNullOrEmpty(path) ? null : Path.GetDirectoryName(path);
                        var rs = new ResultSet().Add("File Exists", SqlType.Int).Add("File is a Directory", SqlType.Int).Add("Parent Directory Exists", SqlType.Int);
                        rs.Rows.Add(new object[] { File.Exists(path ?? "") ? 1 : 0, Directory.Exists(path ?? "") ? 1 : 0, parent != null && Directory.Exists(parent) ? 1 : 0 });
                        Result(rs);
                        return;
                    }
                case "sp_spaceused": SpaceUsed(); return;
                case "sp_delete_backuphistory": Catalog.DeleteHistory(Values.ToDateTime(arg(0, "@oldest_date"))); return;
                case "sp_addlinkedserver":
                    using (var m = srv.Master())
                        Server.Exec(m, "INSERT INTO sys_servers VALUES ((SELECT ifnull(max(server_id), 0) + 1 FROM sys_servers), @p0, 1)", Values.ToText(arg(0, "@server")));
                    return;
                case "sp_dropserver":
                    using (var m = srv.Master())
                        if (Server.Exec(m, "DELETE FROM sys_servers WHERE name = @p0 AND is_linked = 1", Values.ToText(arg(0, "@server"))) == 0)
                            throw new SqlError(15015, $"The server '{arg(0, "@server")}' does not exist. Use sp_helpserver to show available servers.");
                    return;
            }
            // Only the procedures matched in the switch above run here; any other name, including
            // system procedures that SQL Server has, gives error 2812.
            throw new SqlError(2812, $"Could not find stored procedure '{string.Join(".", names.Where(n => n.Length > 0))}'.");
        }

        /// <summary>Sends a result set, or hands it to INSERT ... EXEC.</summary>
        public void Result(ResultSet rs)
        {
            if (m_capture != null) { m_capture.Add(rs); return; }
            Send(rs);
        }

        private void SpaceUsed()
        {
            var db = srv.Require(Database);
            double data = new FileInfo(db.DataPath).Length / 1048576.0, log = File.Exists(db.LogPath) ? new FileInfo(db.LogPath).Length / 1048576.0 : 0;
            long pages = Convert.ToInt64(Server.Scalar(Conn(), "PRAGMA page_count")), free = Convert.ToInt64(Server.Scalar(Conn(), "PRAGMA freelist_count"));
            long pageSize = Convert.ToInt64(Server.Scalar(Conn(), "PRAGMA page_size"));
            var inv = CultureInfo.CurrentCulture;
            var rs = new ResultSet().Add("database_name", SqlType.NVarChar).Add("database_size", SqlType.NVarChar).Add("unallocated space", SqlType.NVarChar);
            rs.Rows.Add(new object[] { db.Name, (data + log).ToString("0.00", inv) + " MB", (free * pageSize / 1048576.0).ToString("0.00", inv) + " MB" });
            Result(rs);
            var used = new ResultSet().Add("reserved", SqlType.NVarChar).Add("data", SqlType.NVarChar).Add("index_size", SqlType.NVarChar).Add("unused", SqlType.NVarChar);
            used.Rows.Add(new object[] { pages * pageSize / 1024 + " KB", (pages - free) * pageSize / 1024 + " KB", "0 KB", free * pageSize / 1024 + " KB" });
            Result(used);
        }

        private void Dbcc(List<Token> st)
        {
            var what = Word(st, 1);
            int open = st.FindIndex(t => t.IsP("("));
            var args = open < 0 ? new List<(int, int)>() : Translator.Args(st, open + 1, Translator.Match(st, open));
            Func<string> dbArg = () =>
            {
                if (args.Count == 0) return Database;
                var v = st[args[0].Item1].Kind == Kind.Number ? null : Eval(st, args[0].Item1, args[0].Item2);
                if (v == null && st[args[0].Item1].Kind == Kind.Number)
                {
                    using (var m = srv.Master()) return (string)Server.Scalar(m, "SELECT name FROM sys_databases WHERE database_id = @p0", long.Parse(st[args[0].Item1].Text));
                }
                return Values.ToText(v);
            };
            switch (what)
            {
                case "CHECKDB":
                    {
                        var db = srv.Require(dbArg());
                        using (var c = srv.Open(db.DataPath))
                        {
                            var problems = Server.Rows(c, "PRAGMA integrity_check").Select(r => Values.ToText(r[0])).Where(x => x != "ok").ToList();
                            if (problems.Count > 0)
                                throw new SqlError(8939, $"CHECKDB found {problems.Count} consistency errors in database '{db.Name}': {string.Join("; ", problems)}");
                        }
                        if (!st.Any(t => t.Is("NO_INFOMSGS")))
                            Info($"CHECKDB found 0 allocation errors and 0 consistency errors in database '{db.Name}'.", 8989);
                        return;
                    }
                case "SHRINKDATABASE":
                case "SHRINKFILE":
                    {
                        var db = srv.Require(what == "SHRINKDATABASE" ? dbArg() : Database);
                        if (InTransaction) throw new SqlError(3023, "Regarding shrink: the operation cannot be performed within a user transaction.");
                        using (var c = srv.Open(db.DataPath)) Server.Exec(c, "VACUUM");
                        var rs = new ResultSet().Add("DbId", SqlType.SmallInt).Add("FileId", SqlType.Int).Add("CurrentSize", SqlType.Int).Add("MinimumSize", SqlType.Int).Add("UsedPages", SqlType.Int).Add("EstimatedPages", SqlType.Int);
                        long pages = new FileInfo(db.DataPath).Length / 8192;
                        // FileId is fixed at 1 and MinimumSize at 128. UsedPages and
                        // EstimatedPages repeat the current size in 8 KB pages. SQL Server reports
                        // the real figures for each file.
                        rs.Rows.Add(new object[] { db.Id, 1, pages, 128, pages, pages });
                        Result(rs);
                        return;
                    }
            }
            // Other DBCC commands (FREEPROCCACHE, DROPCLEANBUFFERS, ...) have nothing to do here.
            Info("DBCC execution completed. If DBCC printed error messages, contact your system administrator.", 2528);
        }
    }
}
