// Stands in for SQL Server: rewrites T-SQL expressions and DML into SQLite SQL (token rewriting,
// not a full parser): names, TOP, functions, CAST/CONVERT, string '+', system variables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SqlServerStandIn
{
    public class Translator
    {
        public const char Marker = '\u0001';
        private readonly Session s;
        public readonly HashSet<string> UsedVariables = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private static readonly Dictionary<string, string> Renamed = new Dictionary<string, string>
        {
            { "ISNULL", "ifnull" }, { "LEFT", "t_left" }, { "RIGHT", "t_right" }, { "SUBSTRING", "substr" }, { "LEN", "t_len" },
            { "SYSDATETIME", "getdate" }, { "NCHAR", "char" },
        };
        private static readonly HashSet<string> StringFunctions = new HashSet<string>
        { "CHAR", "NCHAR", "SUBSTRING", "LEFT", "RIGHT", "REPLACE", "UPPER", "LOWER", "LTRIM", "RTRIM", "QUOTENAME", "DB_NAME", "SUSER_SNAME" };
        private static readonly HashSet<string> ListEnd = new HashSet<string>
        { "FROM", "INTO", "WHERE", "GROUP", "HAVING", "ORDER", "UNION", "EXCEPT", "INTERSECT", "OPTION", "FOR" };

        public Translator(Session session) { s = session; }

        public static int Match(List<Token> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsP("(")) depth++;
                else if (t[i].IsP(")") && --depth == 0) return i;
            }
            throw new SqlError(102, "Incorrect syntax near '('.");
        }

        /// <summary>Splits [from, to) at commas outside parentheses.</summary>
        public static List<(int, int)> Args(List<Token> t, int from, int to)
        {
            var list = new List<(int, int)>();
            int depth = 0, start = from;
            for (int i = from; i < to; i++)
            {
                if (t[i].IsP("(")) depth++;
                else if (t[i].IsP(")")) depth--;
                else if (depth == 0 && t[i].IsP(",")) { list.Add((start, i)); start = i + 1; }
            }
            if (to > start) list.Add((start, to));
            return list;
        }

        public string Translate(List<Token> t, bool resultNames = false) => Range(t, 0, t.Count, resultNames);

        public string Range(List<Token> t, int from, int to, bool resultNames = false)
        {
            var o = new List<string>();
            var plus = new List<int>();
            bool stringy = false;
            string limit = null;
            for (int i = from; i < to; i++)
            {
                var k = t[i];
                if (k.Is("SELECT"))
                {
                    o.Add("SELECT");
                    int j = i + 1;
                    if (j < to && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) o.Add(t[j++].Text);
                    if (j < to && t[j].Is("TOP"))
                    {
                        if (t[j + 1].IsP("(")) { int close = Match(t, j + 1); limit = Range(t, j + 2, close); j = close + 1; }
                        else { limit = t[j + 1].Text; j += 2; }
                        // TOP n PERCENT becomes a plain LIMIT n in this stub, so TOP 10 PERCENT
                        // returns at most 10 rows. SQL Server instead returns that percentage of
                        // the rows.
                        if (j < to && t[j].Is("PERCENT")) j++;
                    }
                    j = SelectList(t, j, to, o, resultNames);
                    resultNames = false;
                    i = j - 1;
                    continue;
                }
                if (k.Kind == Kind.String) { o.Add(Literal(k.Value)); continue; }
                if (k.Kind == Kind.Number)
                {
                    o.Add(k.Text.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? "X'" + k.Text.Substring(2) + (k.Text.Length % 2 == 1 ? "0" : "") + "'" : k.Text);
                    continue;
                }
                if (k.Kind == Kind.Variable) { o.Add(Variable(k)); continue; }
                if (k.IsP("("))
                {
                    int close = Match(t, i);
                    o.Add("(" + Range(t, i + 1, close) + ")");
                    i = close;
                    continue;
                }
                if (k.IsP("+"))
                {
                    plus.Add(o.Count);
                    o.Add("+");
                    if (StringEvidence(t, i - 1) || (i + 1 < to && StringEvidence(t, i + 1))) stringy = true;
                    continue;
                }
                if (k.IsP("!<")) { o.Add(">="); continue; }
                if (k.IsP("!>")) { o.Add("<="); continue; }
                // These table hints are dropped here and change no locking, unlike SQL Server,
                // which applies them.
                if (k.Is("WITH") && i + 2 < to && t[i + 1].IsP("(") && (t[i + 2].Is("NOLOCK") || t[i + 2].Is("READUNCOMMITTED") || t[i + 2].Is("ROWLOCK") || t[i + 2].Is("UPDLOCK")))
                {
                    i = Match(t, i + 1);
                    continue;
                }
                // COLLATE and the collation name after it are dropped, so the named collation has
                // no effect here, unlike in SQL Server.
                if (k.Is("COLLATE") && i + 1 < to) { i++; continue; }
                if (k.Is("CURRENT_TIMESTAMP")) { o.Add("getdate()"); continue; }
                if (k.IsName)
                {
                    var parts = new List<string> { k.Name };
                    bool quoted = k.Kind == Kind.Ident;
                    int j = i + 1;
                    while (j + 1 < to && t[j].IsP("."))
                    {
                        if (t[j + 1].IsP(".")) { parts.Add(""); j++; continue; }
                        if (!t[j + 1].IsName) break;
                        parts.Add(t[j + 1].Name);
                        j += 2;
                    }
                    if (parts.Count == 1 && k.Kind == Kind.Word && j < to && t[j].IsP("("))
                    {
                        i = Function(t, i, o);
                        continue;
                    }
                    i = j - 1;
                    if (parts.Count == 1 && !quoted && !k.Text.StartsWith("#") && k.Value != "SYSOBJECTS") { o.Add(k.Text); continue; }
                    o.Add(s.Resolve(parts));
                    continue;
                }
                o.Add(k.Text);
            }
            if (stringy) foreach (var p in plus) o[p] = "||";
            if (limit != null) o.Add("LIMIT " + limit);
            return string.Join(" ", o);
        }

        public static string Literal(string v) => "'" + v.Replace("'", "''") + "'";

        private string Variable(Token k)
        {
            switch (k.Value)
            {
                case "@@ROWCOUNT": return s.RowCount.ToString(CultureInfo.InvariantCulture);
                case "@@IDENTITY": return s.LastIdentity == null ? "NULL" : s.LastIdentity.ToString();
                case "@@SPID": return s.Spid.ToString(CultureInfo.InvariantCulture);
                case "@@VERSION": return Literal(Server.VersionText);
                case "@@SERVERNAME": return Literal(Environment.MachineName);
                // @@TRANCOUNT is only ever 0 or 1 in this stub, while SQL Server counts each
                // nested BEGIN TRANSACTION.
                case "@@TRANCOUNT": return s.InTransaction ? "1" : "0";
                // These are fixed at 0 here. SQL Server gives the error number of the last
                // statement for @@ERROR, a negative status after a failed fetch for
                // @@FETCH_STATUS, and the stored procedure nesting level for @@NESTLEVEL.
                case "@@ERROR": case "@@FETCH_STATUS": case "@@NESTLEVEL": return "0";
                // @@LANGUAGE is fixed in this stub, while SQL Server returns the session's
                // language, which SET LANGUAGE changes.
                case "@@LANGUAGE": return "'us_english'";
            }
            if (k.Value.StartsWith("@@")) throw new SqlError(137, $"Must declare the scalar variable \"{k.Text}\".", 15);
            if (!s.Vars.ContainsKey(k.Value)) throw new SqlError(137, $"Must declare the scalar variable \"{k.Text}\".", 15);
            UsedVariables.Add(k.Value);
            return k.Text;
        }

        private bool StringEvidence(List<Token> t, int i)
        {
            if (i < 0 || i >= t.Count) return false;
            var k = t[i];
            if (k.Kind == Kind.String) return true;
            if (k.Kind == Kind.Variable && s.Vars.TryGetValue(k.Value, out var v)) return v.Value is string || (v.Type ?? "").Contains("char");
            if (k.Kind == Kind.Word && StringFunctions.Contains(k.Value) && i + 1 < t.Count && t[i + 1].IsP("(")) return true;
            if (k.IsP(")"))
            {
                int depth = 0;
                for (int j = i; j >= 0; j--)
                {
                    if (t[j].IsP(")")) depth++;
                    else if (t[j].IsP("(") && --depth == 0) return j > 0 && t[j - 1].Kind == Kind.Word && StringFunctions.Contains(t[j - 1].Value);
                }
            }
            return false;
        }

        private int Function(List<Token> t, int i, List<string> o)
        {
            var name = t[i].Value;
            int open = i + 1, close = Match(t, open);
            var args = Args(t, open + 1, close);
            switch (name)
            {
                case "CAST":
                    {
                        int asAt = Enumerable.Range(open + 1, close - open - 1).Last(x => t[x].Is("AS"));
                        o.Add(Cast(Range(t, open + 1, asAt), TypeText(t, asAt + 1, close)));
                        return close;
                    }
                case "CONVERT":
                case "TRY_CONVERT":
                    o.Add(Cast(Range(t, args[1].Item1, args[1].Item2), TypeText(t, args[0].Item1, args[0].Item2)));
                    return close;
                case "DATEADD": case "DATEDIFF":
                    o.Add(name.ToLowerInvariant() + "(" + Literal(t[args[0].Item1].Name.ToLowerInvariant()) + ", "
                        + string.Join(", ", args.Skip(1).Select(a => Range(t, a.Item1, a.Item2))) + ")");
                    return close;
                case "GETDATE": case "GETUTCDATE": case "SYSDATETIME":
                    {
                        var call = (name == "GETUTCDATE" ? "getutcdate" : "getdate") + "()";
                        if (close + 2 < t.Count && (t[close + 1].IsP("-") || t[close + 1].IsP("+")) && t[close + 2].Kind == Kind.Number)
                        {
                            o.Add($"dateadd('day', {t[close + 1].Text}{t[close + 2].Text}, {call})");
                            return close + 2;
                        }
                        o.Add(call);
                        return close;
                    }
                case "SCOPE_IDENTITY":
                    o.Add(s.LastIdentity == null ? "NULL" : s.LastIdentity.ToString());
                    return close;
                case "COUNT_BIG": o.Add("count(" + Range(t, open + 1, close) + ")"); return close;
            }
            o.Add((Renamed.TryGetValue(name, out var renamed) ? renamed : t[i].Text) + "(" + Range(t, open + 1, close) + ")");
            return close;
        }

        /// <summary>CAST in SQLite; a sized character type also cuts the text to its length.</summary>
        private static string Cast(string expr, string type)
        {
            var cast = $"CAST({expr} AS {SqliteType(type)})";
            var m = System.Text.RegularExpressions.Regex.Match(type, @"^n?(var)?char\((\d+)\)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return m.Success ? $"substr({cast}, 1, {m.Groups[2].Value})" : cast;
        }

        public static string TypeText(List<Token> t, int from, int to) =>
            string.Concat(Enumerable.Range(from, to - from).Select(x => t[x].Kind == Kind.Ident ? t[x].Value : t[x].Text));

        /// <summary>The SQLite type a T-SQL type name is cast to.</summary>
        public static string SqliteType(string tsql)
        {
            var c = Values.TypeOf("", tsql);
            switch (c?.Type)
            {
                case SqlType.Int: case SqlType.BigInt: case SqlType.SmallInt: case SqlType.TinyInt: case SqlType.Bit: return "INTEGER";
                case SqlType.Decimal: return c.Scale == 0 ? "INTEGER" : "REAL";
                case SqlType.Money: case SqlType.Float: case SqlType.Real: return "REAL";
                case SqlType.VarBinary: return "BLOB";
                default: return "TEXT";
            }
        }

        /// <summary>
        /// Translates a select list, naming each column as SQL Server would ("Name = expr", "expr Name")
        /// and, in the list of the result (mark), marking the type its expression has in T-SQL
        /// (name + Marker + type), so results carry T-SQL types.
        /// </summary>
        private int SelectList(List<Token> t, int from, int to, List<string> o, bool mark)
        {
            int end = SelectListEnd(t, from, to);
            var items = new List<string>();
            foreach (var (a0, b) in Args(t, from, end))
            {
                var (a, exprEnd, alias) = Item(t, a0, b);
                var expr = Range(t, a, exprEnd);
                bool column = exprEnd - a == 1 && t[a].IsName || exprEnd - a >= 3 && t[exprEnd - 2].IsP(".") && t[exprEnd - 1].IsName || t[exprEnd - 1].IsP("*");
                var type = mark ? HintType(t, a, exprEnd, column ? -1 : end) : null;
                if (!mark || column && type == null) items.Add(alias == null ? expr : expr + " AS \"" + alias.Replace("\"", "\"\"") + "\"");
                else items.Add(expr + " AS \"" + (alias ?? "").Replace("\"", "\"\"") + Marker + type + "\"");
            }
            o.Add(string.Join(", ", items));
            return end;
        }

        /// <summary>Where a select list starting at from ends (its FROM, WHERE, ... or to).</summary>
        private static int SelectListEnd(List<Token> t, int from, int to)
        {
            int end = from, depth = 0;
            for (; end < to; end++)
            {
                if (t[end].IsP("(")) depth++;
                else if (t[end].IsP(")")) depth--;
                else if (depth == 0 && t[end].Kind == Kind.Word && ListEnd.Contains(t[end].Value)) break;
            }
            return end;
        }

        /// <summary>A select list item [a, b): its expression's start and end and the name given to it ("Name = expr", "expr [AS] Name"), or null.</summary>
        private static (int, int, string) Item(List<Token> t, int a, int b)
        {
            if (b - a >= 3 && t[b - 2].Is("AS") && t[b - 1].IsName) return (a, b - 2, t[b - 1].Name);
            if (b - a >= 2 && (t[b - 1].Kind == Kind.Ident || (t[b - 1].Kind == Kind.Word && !IsKeywordEnd(t[b - 1]))) && !t[b - 2].IsP(".") && !(t[b - 2].Kind == Kind.Op))
                return (a, b - 1, t[b - 1].Name);
            if (b - a >= 3 && t[a].IsName && t[a + 1].IsP("=") && t[a].Kind != Kind.Variable) return (a + 2, b, t[a].Name);
            return (a, b, null);
        }

        private static bool IsKeywordEnd(Token k) => k.Is("END") || k.Is("NULL") || k.Is("DESC") || k.Is("ASC");

        /// <summary>The T-SQL type of expression [a, b) of a select whose FROM clause starts at from (-1: none), or null.</summary>
        private string HintType(List<Token> t, int a, int b, int from = -1)
        {
            if (b - a == 1 && t[a].IsName || b - a == 3 && t[a].IsName && t[a + 1].IsP(".") && t[a + 2].IsName) return ColumnType(t, a, b, from);
            if (b - a == 1 && t[a].Kind == Kind.Variable)
            {
                if (t[a].Value == "@@SPID") return "smallint";
                if (t[a].Value == "@@VERSION" || t[a].Value == "@@SERVERNAME") return "nvarchar";
                if (t[a].Value.StartsWith("@@")) return "int";
                return s.Vars.TryGetValue(t[a].Value, out var v) ? v.Type : null;
            }
            if (b - a == 1 && t[a].Kind == Kind.String) return "nvarchar";
            if (b - a < 3 || t[a].Kind != Kind.Word || !t[a + 1].IsP("(") || Match(t, a + 1) != b - 1) return null;
            switch (t[a].Value)
            {
                case "CAST":
                    {
                        int asAt = Enumerable.Range(a + 2, b - a - 3).Last(x => t[x].Is("AS"));
                        return TypeText(t, asAt + 1, b - 1);
                    }
                case "CONVERT": return TypeText(t, a + 2, Args(t, a + 2, b - 1)[0].Item2);
                case "DB_ID": return "int";
                case "COUNT": case "IS_SRVROLEMEMBER": case "DATEDIFF": case "CHARINDEX": case "LEN": case "OBJECT_ID": return "int";
                case "COUNT_BIG": return "bigint";
                case "SCOPE_IDENTITY": return "decimal(38,0)";
                case "GETDATE": case "GETUTCDATE": case "DATEADD": case "SYSDATETIME": return "datetime";
                case "NEWID": return "uniqueidentifier";
                case "ISNULL": case "COALESCE": return HintType(t, a + 2, Args(t, a + 2, b - 1)[0].Item2, from);
                case "MAX": case "MIN": return HintType(t, a + 2, b - 1, from);
                case "SUM": case "AVG":
                    {
                        // SQL Server sums small integers as int, decimals as decimal(38, scale); AVG keeps 6 decimals at least.
                        var type = HintType(t, a + 2, b - 1, from)?.ToLowerInvariant();
                        var m = System.Text.RegularExpressions.Regex.Match(type ?? "", @"^(decimal|numeric)(\((\d+)(,(\d+))?\))?$");
                        if (m.Success)
                        {
                            int scale = m.Groups[5].Success ? int.Parse(m.Groups[5].Value) : 0;
                            return "decimal(38," + (t[a].Value == "AVG" ? Math.Max(scale, 6) : scale) + ")";
                        }
                        return type == "tinyint" || type == "smallint" ? "int" : type == "real" ? "float" : type == "smallmoney" ? "money" : type;
                    }
                case "ABS": return null;
                default: return StringFunctions.Contains(t[a].Value) ? "nvarchar" : null;
            }
        }

        /// <summary>The words that may follow a table in a FROM clause beside those that end it (ListEnd).</summary>
        private static readonly HashSet<string> NotAlias = new HashSet<string> { "LEFT", "RIGHT", "INNER", "OUTER", "FULL", "CROSS", "JOIN", "ON", "WITH" };

        /// <summary>
        /// The T-SQL type of a column reference [a, b) ("Column" or "Source.Column") in the select whose FROM clause
        /// starts at from: the declared type of a table's or view's column, or the type of a derived table's item.
        /// </summary>
        private string ColumnType(List<Token> t, int a, int b, int from)
        {
            if (from < 0 || from >= t.Count || !t[from].Is("FROM")) return null;
            string qualifier = b - a == 3 ? t[a].Name : null, column = t[b - 1].Name;
            int depth = 0;
            bool source = true;
            for (int i = from + 1; i < t.Count; i++)
            {
                if (depth == 0 && (t[i].IsP(")") || t[i].Kind == Kind.Word && ListEnd.Contains(t[i].Value))) break;
                if (source)
                {
                    source = false;
                    string type = null, alias;
                    if (t[i].IsP("("))
                    {
                        int close = Match(t, i), at = close + 1 < t.Count && t[close + 1].Is("AS") ? close + 2 : close + 1;
                        alias = at < t.Count && t[at].IsName ? t[at].Name : null;
                        if ((qualifier == null || qualifier.Equals(alias, StringComparison.OrdinalIgnoreCase)) && t[i + 1].Is("SELECT"))
                        {
                            int list = i + 2, end = SelectListEnd(t, list, close);
                            foreach (var (a0, b0) in Args(t, list, end))
                            {
                                var (x, y, name) = Item(t, a0, b0);
                                if (column.Equals(name ?? t[y - 1].Name, StringComparison.OrdinalIgnoreCase)) { type = HintType(t, x, y, end); break; }
                            }
                        }
                        i = close;
                    }
                    else
                    {
                        int j = i;
                        while (j + 2 < t.Count && t[j + 1].IsP(".") && t[j + 2].IsName) j += 2;
                        var table = t[j].Name;
                        int at = j + 1 < t.Count && t[j + 1].Is("AS") ? j + 2 : j + 1;
                        alias = at < t.Count && (t[at].Kind == Kind.Ident || t[at].Kind == Kind.Word && !NotAlias.Contains(t[at].Value) && !ListEnd.Contains(t[at].Value)) ? t[at].Name : table;
                        if (qualifier == null || qualifier.Equals(alias, StringComparison.OrdinalIgnoreCase) || qualifier.Equals(table, StringComparison.OrdinalIgnoreCase))
                        {
                            type = Server.Scalar(s.Conn(), "SELECT type FROM pragma_table_info(@p0) WHERE name = @p1 COLLATE NOCASE", table, column) as string;
                            if (string.IsNullOrEmpty(type)) s.ViewTypes("\"" + table + "\"").TryGetValue(column, out type);
                        }
                        i = j;
                    }
                    if (!string.IsNullOrEmpty(type)) return type;
                    continue;
                }
                if (t[i].IsP("(")) depth++;
                else if (t[i].IsP(")")) depth--;
                else if (depth == 0 && (t[i].Is("JOIN") || t[i].IsP(","))) source = true;
            }
            return null;
        }
    }
}
