/*
 * Recognises the alias strings that rule JSON may use for value types and filter operators, so
 * ExpressionParser can test a rule's Type and Operator, and a join's Join, in switch guards. Each
 * predicate builds a small list of accepted spellings and checks it with Enumerable.Contains and
 * the shared Comparer, which ignores case. No spelling appears in two lists, so a string matches
 * at most one predicate. The nullable predicates need the trailing question mark, so "int?"
 * matches IsNullableInt and not IsInt.
 */
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Expressions
{
    /// <summary>
    /// Each method takes the raw alias and returns true when it equals one of the listed spellings,
    /// ignoring case. A null alias returns false, because the Comparer treats null as equal only to
    /// null.
    /// </summary>
    public class Check
    {
        /// <summary>
        /// One stateless comparer instance is shared by all predicates.
        /// </summary>
        private static Comparer comparer = new Comparer();

        public static bool IsString(string s)
        {
            // Char, varchar and str all count as string, and the parser's default branch keeps
            // Value unconverted for such rules.
            return new List<string>() { "string", "char", "varchar", "str" }.Contains(s, comparer);
        }

        public static bool IsBool(string s)
        {
            return new List<string>() { "boolean", "bool" }.Contains(s, comparer);
        }

        public static bool IsDecimal(string s)
        {
            return new List<string>() { "decimal", "numeric", "dec" }.Contains(s, comparer);
        }

        public static bool IsNullableDecimal(string s)
        {
            // Example: "DEC?" lowercases to "dec?" and matches here, while "dec" alone matches
            // IsDecimal instead.
            return new List<string>() { "decimal?", "numeric?", "dec?" }.Contains(s, comparer);
        }

        public static bool IsInt(string s)
        {
            return new List<string>() { "integer", "int", "int32" }.Contains(s, comparer);
        }

        public static bool IsNullableInt(string s)
        {
            return new List<string>() { "integer?", "int?", "int32?" }.Contains(s, comparer);
        }

        public static bool IsShort(string s)
        {
            return new List<string>() { "short", "smallint", "int16" }.Contains(s, comparer);
        }

        public static bool IsNullableShort(string s)
        {
            return new List<string>() { "short?", "smallint?", "int16?" }.Contains(s, comparer);
        }

        public static bool IsLong(string s)
        {
            return new List<string>() { "long", "bigint", "int64" }.Contains(s, comparer);
        }

        public static bool IsNullableLong(string s)
        {
            return new List<string>() { "long?", "bigint?", "int64?" }.Contains(s, comparer);
        }

        public static bool IsDate(string s)
        {
            return new List<string>() { "date" }.Contains(s, comparer);
        }

        public static bool IsNullableDate(string s)
        {
            return new List<string>() { "date?" }.Contains(s, comparer);
        }

        public static bool IsAnd(string s)
        {
            // Expr's & and | operators store "&&" and "||" as the join, and IsAnd and IsOr accept
            // those spellings.
            return new List<string>() { "and", "&", "&&" }.Contains(s, comparer);
        }

        public static bool IsOr(string s)
        {
            return new List<string>() { "or", "|", "||" }.Contains(s, comparer);
        }

        public static bool IsEqual(string s)
        {
            // A single "=" is accepted alongside "==", so SQL-style operators work as well.
            return new List<string>() { "equal", "eq", "==", "=" }.Contains(s, comparer);
        }

        public static bool IsNotEqual(string s)
        {
            return new List<string>() { "notequal", "ne", "!=", "<>" }.Contains(s, comparer);
        }

        public static bool IsGreaterThan(string s)
        {
            return new List<string>() { "greaterthan", "gt", ">" }.Contains(s, comparer);
        }

        public static bool IsGreaterEqual(string s)
        {
            return new List<string>() { "greaterorequal", "ge", ">=" }.Contains(s, comparer);
        }

        public static bool IsLessEqual(string s)
        {
            return new List<string>() { "lessorequal", "le", "<=" }.Contains(s, comparer);
        }

        public static bool IsLessThan(string s)
        {
            return new List<string>() { "lessthan", "lt", "<" }.Contains(s, comparer);
        }

        public static bool IsIn(string s)
        {
            return new List<string>() { "in" }.Contains(s, comparer);
        }

        public static bool IsStartsWith(string s)
        {
            return new List<string>() { "startswith", "startwith" }.Contains(s, comparer);
        }

        public static bool IsEndsWith(string s)
        {
            return new List<string>() { "endswith", "endwith" }.Contains(s, comparer);
        }

        public static bool IsContains(string s)
        {
            // Here "like" is just another name for contains, not a pattern match: the parser turns
            // it into a substring test.
            return new List<string>() { "contains", "contain", "like" }.Contains(s, comparer);
        }
    }

    /// <summary>
    /// Compares lowercased copies of both strings, so ToLower applies the current culture's casing
    /// rules.
    /// </summary>
    internal class Comparer : EqualityComparer<string>
    {
        public override bool Equals(string x, string y)
        {
            if (x == null && y == null) return true;
            if (x == null || y == null) return false;
            return x.ToLower() == y.ToLower();
        }

        public override int GetHashCode(string obj)
        {
            if (obj == null) return 0;
            return obj.GetHashCode();
        }
    }
}
