using System.Linq;

namespace garsavan.Basics.Core.CoreExtensions.Datentypen
{
    public static class StringExtensions
    {
        /// <summary>Substring with safe max length (plain call, the extension is Extensions.Left)</summary>
        public static string Left(string s, int maxlen)
        {
            return s.Left(maxlen);
        }

        public static bool IsNullOrWhitespace(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        public static bool IsNotNullOrWhitespace(this string s)
        {
            return !string.IsNullOrWhiteSpace(s);
        }

        /// <summary>Equal ignoring case, as SQL Server compares names</summary>
        public static bool Is(this string s, string other)
        {
            return string.Equals(s, other, System.StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Keeps letters, digits and the allowed characters, e.g. "a b_c" with "_" gives "ab_c"</summary>
        public static string RemoveSpecialCharacters(this string s, string allowed = "")
        {
            return new string(s.Where(c => char.IsLetterOrDigit(c) || allowed.IndexOf(c) >= 0).ToArray());
        }

        /// <summary>SQL string literal, quotes doubled; null gives NULL</summary>
        public static string ToSql(this string s)
        {
            return s == null ? "NULL" : "'" + s.Replace("'", "''") + "'";
        }
    }
}
