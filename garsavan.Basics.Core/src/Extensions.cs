/*
 * Adds null-tolerant string helpers and typed column reads from an IDataReader that map null and
 * DBNull to the target type's default.
 */
using System;
using System.Data;

namespace garsavan.Basics.Core
{
    /// <summary>extension</summary>
    public static class Extensions
    {
        /// <summary>Substring with safe max length</summary>
        public static string Left(this string s, int maxlen)
        {
            // Takes the smaller of maxlen and the length, e.g. "abcdef".Left(3) gives "abc" and
            // "ab".Left(5) gives "ab"; null stays null and a negative maxlen throws.
            return s.IsNullOrDBNull() ? null : s.Substring(0, maxlen < Length(s) ? maxlen : Length(s));
        }
        /// <summary>return Length of string safe (null=0)</summary>
        public static int Length(this string s)
        {
            return s == null ? 0 : s.Length;
        }

        /// <summary>return true if null or DBNull</summary>
        public static bool IsNullOrDBNull<T>(this T obj)
        {
            return obj == null || obj is DBNull;
        }

        /// <summary>
        /// Converts the column value with Convert.ChangeType; null or DBNull returns default, e.g.
        /// 0 for int.
        /// </summary>
        public static ReturnType Get<ReturnType>(this IDataReader reader, string column)
        {
            object result = reader[column];
            if (result == null || result is DBNull)
            {
                return default(ReturnType);
            }
            return (ReturnType)Convert.ChangeType(result, typeof(ReturnType));
        }
        /// <summary>
        /// Converts to the non-nullable type, then casts to the nullable one, because ChangeType
        /// cannot target Nullable&lt;T&gt;; e.g. Get&lt;int?, int&gt; returns null for DBNull.
        /// </summary>
        public static NullableReturnType Get<NullableReturnType, NotNullableConvertType>(this IDataReader reader, string column)
        {
            object result = reader[column];
            if (result == null || result is DBNull)
            {
                return default(NullableReturnType);
            }
            return (NullableReturnType)Convert.ChangeType(result, typeof(NotNullableConvertType));
        }
    }
}
