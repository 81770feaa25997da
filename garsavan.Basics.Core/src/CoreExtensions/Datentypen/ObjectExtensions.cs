using System;
using System.Collections.Generic;

namespace garsavan.Basics.Core.CoreExtensions.Datentypen
{
    public static class ObjectExtensions
    {
        /// <summary>null and DBNull give default(T); int? and the like convert to their underlying type</summary>
        public static T To<T>(this object value)
        {
            if (value.IsNullOrDBNull())
                return default(T);
            if (value is T t)
                return t;
            return (T)Convert.ChangeType(value, typeof(T).GetUnderlyingType());
        }

        /// <summary>A boolean as the Sage database stores it: -1 for true, 0 for false</summary>
        public static short ToDBBoolean(this bool value) => (short)(value ? -1 : 0);

        /// <summary>Like ToDictionary, but a key that comes twice is named in the exception</summary>
        public static Dictionary<TKey, TSource> ToDictionaryWithDuplicateCheck<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var result = new Dictionary<TKey, TSource>();
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (result.ContainsKey(key))
                    throw new ArgumentException("Doppelter Schlüssel: " + key);
                result.Add(key, item);
            }
            return result;
        }
    }
}
