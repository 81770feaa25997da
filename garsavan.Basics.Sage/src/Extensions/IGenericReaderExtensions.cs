using System;
using Sagede.OfficeLine.Data;

namespace garsavan.Basics.Sage.Extensions
{
    public static class IGenericReaderExtensions
    {
        /// <summary>
        /// Gibt den Wert für eine Spalte zurück. Normale Datenbankwerte werden direkt zurückgegeben. NULL und DBNull werden in das Standartobjekt des Typen umzuwandeln.
        /// </summary>
        /// <typeparam name="TReturnType"></typeparam>
        /// <param name="reader"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public static TReturnType Get<TReturnType>(this IGenericReader reader, string column)
        {
            var value = reader[column];
            // Convert.ChangeType cannot target Nullable types; use the two-type overload for
            // those.
            return (value == null || value is DBNull) ? default(TReturnType) : (TReturnType)Convert.ChangeType(value, typeof(TReturnType));
        }

        /// <summary>
        /// Gibt den Wert für eine Spalte zurück. Normale Datenbankwerte werden direkt zurückgegeben. Im Falle eines NULL oder DBNull wird null zurückgegeben.
        /// </summary>
        /// <typeparam name="TNullableReturnType"></typeparam>
        /// <param name="reader"></param>
        /// <param name="column"></param>
        /// <returns></returns>
        public static TNullableReturnType Get<TNullableReturnType, TNotNullableConvertType>(this IGenericReader reader, string column)
        {
            var value = reader[column];
            // Converts to the underlying non-nullable type, then casts to the nullable type, e.g.
            // Get<int?, int>.
            return (value == null || value is DBNull) ? default(TNullableReturnType) : (TNullableReturnType)Convert.ChangeType(value, typeof(TNotNullableConvertType));
        }
    }
}
