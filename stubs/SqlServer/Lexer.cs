// Stands in for SQL Server: splits T-SQL text into tokens and statements (no full parser).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    public enum Kind { Word, Ident, String, Number, Variable, Op, Punct }

    public class Token
    {
        public Kind Kind;
        public string Text;   // as written
        public string Value;  // identifier name / string contents / word upper-cased
        public int Line;
        public Token(Kind kind, string text, string value, int line) { Kind = kind; Text = text; Value = value; Line = line; }
        public bool Is(string word) => Kind == Kind.Word && Value == word;
        public bool IsP(string p) => (Kind == Kind.Punct || Kind == Kind.Op) && Text == p;
        /// <summary>A name: word or quoted identifier.</summary>
        public bool IsName => Kind == Kind.Word || Kind == Kind.Ident;
        public string Name => Kind == Kind.Word ? Text : Value;
        public override string ToString() => Text;
    }

    public static class Lexer
    {
        public static List<Token> Tokenize(string sql)
        {
            var list = new List<Token>();
            int i = 0, line = 1, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (c == '\n') { line++; i++; continue; }
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-') { while (i < n && sql[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? n : end + 2;
                    line += sql.Substring(i, end - i).Count(ch => ch == '\n');
                    i = end;
                    continue;
                }
                int start = i;
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < n && sql[i + 1] == '\'') { sb.Append('\''); i += 2; continue; }
                            break;
                        }
                        if (sql[i] == '\n') line++;
                        sb.Append(sql[i++]);
                    }
                    i++;
                    list.Add(new Token(Kind.String, sql.Substring(start, Math.Min(i, n) - start), sb.ToString(), line));
                    continue;
                }
                // A double-quoted run always becomes an identifier here; SQL Server reads it as a
                // string literal when QUOTED_IDENTIFIER is OFF.
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    var sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == close)
                        {
                            if (i + 1 < n && sql[i + 1] == close) { sb.Append(close); i += 2; continue; }
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    i++;
                    list.Add(new Token(Kind.Ident, sql.Substring(start, Math.Min(i, n) - start), sb.ToString(), line));
                    continue;
                }
                // A money literal such as $12.50 is not read as one constant, as SQL Server reads
                // it: the $ falls through to a one-character Op token and 12.50 becomes a separate
                // Number.
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                    {
                        i += 2;
                        while (i < n && Uri.IsHexDigit(sql[i])) i++;
                    }
                    else
                    {
                        while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                        if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || sql[i + 1] == '-' || sql[i + 1] == '+'))
                        {
                            i += 2;
                            while (i < n && char.IsDigit(sql[i])) i++;
                        }
                    }
                    var num = sql.Substring(start, i - start);
                    list.Add(new Token(Kind.Number, num, num, line));
                    continue;
                }
                if (c == '@' || c == '#' || char.IsLetter(c) || c == '_')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    var word = sql.Substring(start, i - start);
                    list.Add(c == '@' ? new Token(Kind.Variable, word, word.ToUpperInvariant(), line) : new Token(Kind.Word, word, word.ToUpperInvariant(), line));
                    continue;
                }
                string[] ops = { "<>", "!=", ">=", "<=", "!<", "!>", "||", "+=", "-=", "*=", "/=", "::" };
                var op = ops.FirstOrDefault(o => string.CompareOrdinal(sql, i, o, 0, 2) == 0);
                if (op != null) { list.Add(new Token(Kind.Op, op, op, line)); i += 2; continue; }
                list.Add(new Token("(),;.".IndexOf(c) >= 0 ? Kind.Punct : Kind.Op, c.ToString(), c.ToString(), line));
                i++;
            }
            return list;
        }

        private static readonly HashSet<string> Starters = new HashSet<string>
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "USE", "EXEC", "EXECUTE", "BACKUP", "RESTORE",
            "DBCC", "DECLARE", "SET", "IF", "ELSE", "BEGIN", "END", "KILL", "PRINT", "WHILE", "RETURN", "TRUNCATE", "COMMIT",
            "ROLLBACK", "RAISERROR", "GRANT", "DENY", "REVOKE", "CHECKPOINT", "WAITFOR", "MERGE", "SAVE", "GOTO", "THROW"
        };

        /// <summary>
        /// Splits a token list into statements: at ';' and at a statement keyword that cannot
        /// continue the current statement (T-SQL needs no separators).
        /// </summary>
        public static List<List<Token>> Split(List<Token> tokens)
        {
            var result = new List<List<Token>>();
            var current = new List<Token>();
            int depth = 0, caseDepth = 0;
            bool absorbedSet = false, absorbedSelect = false;
            Action flush = () =>
            {
                if (current.Count > 0) result.Add(current);
                current = new List<Token>();
                absorbedSet = absorbedSelect = false;
                caseDepth = 0;
            };
            for (int i = 0; i < tokens.Count; i++)
            {
                var t = tokens[i];
                if (t.IsP("(")) depth++;
                if (t.IsP(")")) depth--;
                if (depth == 0 && t.IsP(";")) { flush(); continue; }
                if (t.Is("CASE")) caseDepth++;
                else if (t.Is("END") && caseDepth > 0) { caseDepth--; current.Add(t); continue; }
                if (depth == 0 && t.Kind == Kind.Word && Starters.Contains(t.Value) && current.Count > 0 && !(i > 0 && tokens[i - 1].IsP(".")))
                {
                    var first = current[0].Value;
                    var prev = current[current.Count - 1];
                    bool keep = false;
                    if ((t.Value == "ROLLBACK" && prev.Is("WITH")) || (t.Value == "ELSE" && caseDepth > 0)) keep = true;
                    else if (t.Value == "SELECT" && (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT"))) keep = true;
                    else if ((t.Value == "SELECT" || t.Value == "EXEC" || t.Value == "EXECUTE") && first == "INSERT" && !absorbedSelect && !current.Any(x => x.Is("VALUES")))
                    { keep = true; absorbedSelect = true; }
                    else if (t.Value == "SELECT" && first == "CREATE" && prev.Is("AS") && !absorbedSelect) { keep = true; absorbedSelect = true; }
                    else if (t.Value == "SET" && (first == "UPDATE" || first == "ALTER") && !absorbedSet) { keep = true; absorbedSet = true; }
                    else if (first == "BEGIN" && current.Count == 1 && (t.Value == "TRAN" || t.Value == "TRANSACTION")) keep = true;
                    else if ((first == "COMMIT" || first == "ROLLBACK") && current.Count == 1) keep = false;
                    else if (first == "DECLARE" && t.Value == "SELECT" && prev.Is("FOR")) keep = true;
                    if (!keep) flush();
                }
                current.Add(t);
                bool tran = i + 1 < tokens.Count && (tokens[i + 1].Is("TRAN") || tokens[i + 1].Is("TRANSACTION"));
                if ((t.Is("BEGIN") && !tran && depth == 0) || (t.Is("ELSE") && depth == 0 && caseDepth == 0) || (t.Is("END") && current.Count == 1)) flush();
            }
            flush();
            return result;
        }
    }
}
