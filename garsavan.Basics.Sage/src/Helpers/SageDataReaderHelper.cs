/*
 * Turns reader rows into objects of a caller-given type by matching column names to public
 * properties without regard to case. ExecuteReaderToList works on a prepared command, fills only
 * properties of a fixed set of simple types, and converts through ConversionHelper. The SqlQryTo
 * methods run a raw SQL string on a MainDevice, map every writable property, and convert through
 * TryConvertToTargetType. Each builds its column-to-property map once, from the first row, and
 * reuses it; unmatched columns and unmatched properties are left alone.
 */
namespace garsavan.Basics.Sage.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using Sagede.OfficeLine.Data;
    using Sagede.OfficeLine.Data.Devices.Main;
    using Sagede.OfficeLine.Pps.Tool;
    using Sagede.Core.Tools;


    public static class SageDataReaderHelper

    {
        /// <summary>
        /// T needs a public parameterless constructor because instances come from
        /// Activator.CreateInstance&lt;T&gt;. No generic constraint enforces this, so it is checked
        /// only at run time when the first row is read. An empty result returns an empty list.
        /// </summary>
        public static List<T> ExecuteReaderToList<T>(this IGenericCommand cmd)
        {
            
            List<T> lst = new List<T>();

            using (IGenericReader reader = cmd.ExecuteReader())
            {
                var first = true;
                // Keys are column names compared without case. Two columns whose names differ only
                // in case share one entry.
                var propertyDict = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                while (reader.Read())
                {
                    if (first)
                    {
                        first = false;
                        // Only readable and writable properties whose type is exactly one of these
                        // enter the map, so ConvertToSimpleType only ever sees these types. Enum
                        // or byte[] properties, for example, stay unset.
                        var allPropertyInfos = typeof(T).GetProperties().Where(x =>
                                                                      x.CanWrite && x.CanRead && new[]
                                                                      {
                                                                      typeof(string), 
                                                                      typeof(short), typeof(short?), 
                                                                      typeof(int), typeof(int?), 
                                                                      typeof(long), typeof(long?), 
                                                                      typeof(decimal), typeof(decimal?), 
                                                                      typeof(float), typeof(float?), 
                                                                      typeof(double), typeof(double?),  
                                                                      typeof(DateTime), typeof(DateTime?),  
                                                                      typeof(bool), typeof(bool?)  
                                                                      }.
                                                                      Contains(x.PropertyType)).
                                                                      ToList();

                        //Propertys und Spaltennamen, Abgleich
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            string columnName;
                            PropertyInfo prop;
                            // Column names are taken from the first row only; the map stores the
                            // name, and later rows read their values by that name.
                            if ((columnName = reader.GetName(i)) != null)
                                if ((prop = allPropertyInfos.FirstOrDefault(x => string.Equals(x.Name, columnName, StringComparison.InvariantCultureIgnoreCase))) != null)
                                    propertyDict[columnName] = prop;
                        }
                    }

                    //Neue Instanz anlegen und Inhalt abspeichern
                    var obj = Activator.CreateInstance<T>();
                    // Properties with no matching column keep whatever the constructor gave them.
                    foreach (var keyValuePair in propertyDict)
                    {
                        var propertyInfo = keyValuePair.Value;
                        var columnValue = reader.GetValue(keyValuePair.Key);
                        var toSet = ConvertToSimpleType(columnValue, propertyInfo.PropertyType);

                        propertyInfo.SetValue(obj, toSet);
                    }
                    lst.Add(obj);
                }
            }
            return lst;
        }

        /// <summary>
        /// Null or DBNull gives null only for Nullable&lt;&gt; targets. For string and non-nullable
        /// targets the value still goes to ConversionHelper, whose result is what gets set.
        /// </summary>
        private static object ConvertToSimpleType(this object value, System.Type typeToConvertTo) {
            if((value == null || value == DBNull.Value) && Nullable.GetUnderlyingType(typeToConvertTo) != null)
                return null;
            if(typeToConvertTo == typeof(string))
                return (ConversionHelper.ToString(value));
            else if(typeToConvertTo == typeof(short) || typeToConvertTo == typeof(short?))
                return (ConversionHelper.ToInt16(value));
            else if(typeToConvertTo == typeof(Int32) || typeToConvertTo == typeof(Int32?))
                return (ConversionHelper.ToInt32(value));
            else if(typeToConvertTo == typeof(Int64) || typeToConvertTo == typeof(Int64?)) {
                long l;
                // A boxed long is returned unchanged; anything else is formatted and parsed. A
                // decimal 12m gives "12" and then 12L, while text that does not parse falls back
                // to ConversionHelper.ToInt32 widened to long.
                switch(value) {
                    case Int64 _val: l = _val; return l;
                    default:
                        if(long.TryParse(string.Format("{0}", value), out l))
                            return l;
                        else return (long)Sagede.Core.Tools.ConversionHelper.ToInt32(value);
                }

            } else if(typeToConvertTo == typeof(decimal) || typeToConvertTo == typeof(decimal?))
                return (ConversionHelper.ToDecimal(value));
            else if(typeToConvertTo == typeof(float) || typeToConvertTo == typeof(float?))
                return (ConversionHelper.ToSingle(value));
            else if(typeToConvertTo == typeof(double) || typeToConvertTo == typeof(double?))
                return (ConversionHelper.ToDouble(value));
            else if(typeToConvertTo == typeof(DateTime) || typeToConvertTo == typeof(DateTime?))
                return ConversionHelper.ToDateTime(value);
            else if(typeToConvertTo == typeof(bool) || typeToConvertTo == typeof(bool?))
                return ConversionHelper.ToBoolean(value);

            // Reached only for types outside the branches above, and the property filter in
            // ExecuteReaderToList keeps those types out.
            return null;
        }

        /// <summary>
        /// Unlike ExecuteReaderToList, this maps every public writable instance property regardless
        /// of type and binds columns by ordinal. ToDictionary throws if two properties differ only
        /// in case.
        /// </summary>
        public static List<T> SqlQryToList<T>(this MainDevice mainDevice, string qry) where T : new() {
            List<T> lst = new List<T>();

            var fieldsDict = new Dictionary<int, PropertyInfo>();

            var propertyDict = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite).ToDictionary(x => x.Name, y => y, StringComparer.OrdinalIgnoreCase);

            var first = true;
            using(var reader = mainDevice.GenericConnection.ExecuteReader(qry)) {
                while(reader.Read()) {
                    if(first) {
                        first = false;
                        // Filled from the first row only; ordinals are unique, so Add cannot
                        // collide.
                        for(var i = 0; i < reader.FieldCount; i++) {
                            var columnName = reader.GetName(i);
                            if(propertyDict.ContainsKey(columnName))
                                fieldsDict.Add(i, propertyDict[columnName]);
                        }
                    }

                    var obj = (T)System.Activator.CreateInstance(typeof(T));
                    lst.Add(obj);

                    foreach(var keyValuePair in fieldsDict) {
                        var propertyInfo = keyValuePair.Value;
                        var columnValue = reader.GetValue(keyValuePair.Key);
                        // Converted for the property's declared type, so an int? property receives
                        // null for DBNull while an int property receives 0.
                        propertyInfo.SetValue(obj, TryConvertToTargetType(columnValue, propertyInfo.PropertyType));
                    }
                }
            }
            return lst;
        }

        /// <summary>
        /// Reads only the first row and ignores further rows. An empty result returns default(T),
        /// which is null for reference types.
        /// </summary>
        public static T SqlQryToObject<T>(this MainDevice mainDevice, string qry) where T : new() {
            var fieldsDict = new Dictionary<int, PropertyInfo>();

            var propertyDict = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite).ToDictionary(x => x.Name, y => y, StringComparer.OrdinalIgnoreCase);

            using(var reader = mainDevice.GenericConnection.ExecuteReader(qry)) {
                if(reader.Read()) {
                    for(var i = 0; i < reader.FieldCount; i++) {
                        var columnName = reader.GetName(i);
                        if(propertyDict.ContainsKey(columnName))
                            fieldsDict.Add(i, propertyDict[columnName]);
                    }

                    var obj = (T)System.Activator.CreateInstance(typeof(T));

                    foreach(var keyValuePair in fieldsDict) {
                        var propertyInfo = keyValuePair.Value;
                        var columnValue = reader.GetValue(keyValuePair.Key);
                        propertyInfo.SetValue(obj, TryConvertToTargetType(columnValue, propertyInfo.PropertyType));
                    }
                    return obj;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Uses the same mapping as the other overload, but the return value says whether a row
        /// existed. This lets a default T from an empty result be told apart from a real row.
        /// </summary>
        public static bool SqlQryToObject<T>(this MainDevice mainDevice, string qry, out T result) where T : new() {
            var fieldsDict = new Dictionary<int, PropertyInfo>();

            var propertyDict = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite).ToDictionary(x => x.Name, y => y, StringComparer.OrdinalIgnoreCase);

            using(var reader = mainDevice.GenericConnection.ExecuteReader(qry)) {
                if(reader.Read()) {
                    for(var i = 0; i < reader.FieldCount; i++) {
                        var columnName = reader.GetName(i);
                        if(propertyDict.ContainsKey(columnName))
                            fieldsDict.Add(i, propertyDict[columnName]);
                    }

                    var obj = (T)System.Activator.CreateInstance(typeof(T));

                    foreach(var keyValuePair in fieldsDict) {
                        var propertyInfo = keyValuePair.Value;
                        var columnValue = reader.GetValue(keyValuePair.Key);
                        propertyInfo.SetValue(obj, TryConvertToTargetType(columnValue, propertyInfo.PropertyType));
                    }
                    result = obj;
                    return true;
                }
            }
            result = default(T);
            return false;
        }

        /// <summary>
        /// Converts a raw column value to a property's type. A Nullable&lt;X&gt; target is handled
        /// as X, and valSetNull makes unset values (null or DBNull) come back as null instead of
        /// zero or the type's default.
        /// </summary>
        private static object TryConvertToTargetType(object val, Type targetType) {
            var targetType1 = Nullable.GetUnderlyingType(targetType) ?? targetType;
            var valTCode = System.Type.GetTypeCode(targetType1);

            // Non-string values become text through ToString in the current culture, and the
            // TryParse calls below also use the current culture, so numbers and dates round trip.
            // Example: decimal 3 gives "3" and then int 3; decimal 12.5 gives "12.5", where
            // int.TryParse fails and sets 0.
            var valAsString = val as string ?? val?.ToString() ?? string.Empty;
            bool valSet = val != null && val != DBNull.Value;
            // True for string and Nullable<> targets, which may receive null when the value is
            // unset.
            bool valSetNull = valTCode == TypeCode.String || (targetType.IsGenericType && targetType.GetGenericTypeDefinition() == typeof(Nullable<>));

            switch(valTCode) {
                case TypeCode.Empty:
                    return val;
                // Types such as Guid or byte[] report TypeCode.Object and get the value unchanged,
                // so the reader's value must already fit the property.
                case TypeCode.Object:
                    return val;
                case TypeCode.DBNull:
                    return System.DBNull.Value;
                case TypeCode.Boolean:
                    bool b_val;
                    // Every value type below follows this pattern. An exact type match is returned
                    // as is; otherwise a set value is parsed, with TryParse leaving the type's
                    // default on failure, and an unset value gives the default. The final
                    // expression yields null only for a Nullable<> target with an unset value,
                    // e.g. DBNull into bool? gives null, but into bool gives false.
                    switch(val) {
                        case bool _val: b_val = _val; return b_val;
                        default:
                            if(valSet)
                                bool.TryParse(valAsString, out b_val);
                            else b_val = default(bool);
                            return valSetNull ? valSet ? b_val as bool? : null : (bool?)b_val;
                    }
                case TypeCode.Char:
                    char ch_val;
                    switch(val) {
                        case char _val: ch_val = _val; return ch_val;
                        default:
                            if(valSet)
                                char.TryParse(valAsString, out ch_val);
                            else ch_val = default(char);
                            return valSetNull ? valSet ? ch_val as char? : null : (char?)ch_val;
                    }
                case TypeCode.SByte:
                    sbyte sb_val;
                    switch(val) {
                        case sbyte _val: sb_val = _val; return sb_val;
                        default:
                            if(valSet)
                                sbyte.TryParse(valAsString, out sb_val);
                            else sb_val = 0;
                            return valSetNull ? valSet ? sb_val as sbyte? : null : (sbyte?)sb_val;
                    }
                case TypeCode.Byte:
                    byte by_val;
                    switch(val) {
                        case byte _val: by_val = _val; return by_val;
                        default:
                            if(valSet)
                                byte.TryParse(valAsString, out by_val);
                            else by_val = 0;
                            return valSetNull ? valSet ? by_val as byte? : null : (byte?)by_val;
                    }
                case TypeCode.Int16:
                    short i16_val;
                    switch(val) {
                        case short _val: i16_val = _val; return i16_val;
                        default:
                            if(valSet)
                                short.TryParse(valAsString, out i16_val);
                            else i16_val = 0;
                            return valSetNull ? valSet ? i16_val as short? : null : (short?)i16_val;
                    }
                case TypeCode.UInt16:
                    ushort i16U_val;
                    switch(val) {
                        case ushort _val: i16U_val = _val; return i16U_val;
                        default:
                            if(valSet)
                                UInt16.TryParse(valAsString, out i16U_val);
                            else i16U_val = 0;
                            return valSetNull ? valSet ? i16U_val as ushort? : null : (ushort?)i16U_val;
                    }
                case TypeCode.Int32:
                    int i32_val;
                    switch(val) {
                        case int _val: i32_val = _val; return i32_val;
                        default:
                            if(valSet)
                                int.TryParse(valAsString, out i32_val);
                            else i32_val = 0;
                            return valSetNull ? valSet ? i32_val as int? : null : (int?)i32_val;
                    }
                case TypeCode.UInt32:
                    uint i32u_val;
                    switch(val) {
                        case uint _val: i32u_val = _val; return i32u_val;
                        default:
                            if(valSet)
                                UInt32.TryParse(valAsString, out i32u_val);
                            else i32u_val = 0;
                            return valSetNull ? valSet ? i32u_val as uint? : null : (uint?)i32u_val;
                    }
                case TypeCode.Int64:
                    long i64_val;
                    switch(val) {
                        case long _val: i64_val = _val; return i64_val;
                        default:
                            if(valSet)
                                long.TryParse(valAsString, out i64_val);
                            else i64_val = 0;
                            return valSetNull ? valSet ? i64_val as long? : null : (long?)i64_val;
                    }
                case TypeCode.UInt64:
                    ulong i64u_val;
                    switch(val) {
                        case ulong _val: i64u_val = _val; return i64u_val;
                        default:
                            if(valSet)
                                ulong.TryParse(valAsString, out i64u_val);
                            else i64u_val = 0;
                            return valSetNull ? valSet ? i64u_val as ulong? : null : (ulong?)i64u_val;
                    }
                // A double value goes through its text, e.g. 0.1 gives "0.1" and then 0.1f.
                case TypeCode.Single:
                    float sig_val;
                    switch(val) {
                        case float _val: sig_val = _val; return sig_val;
                        default:
                            if(valSet)
                                float.TryParse(valAsString, out sig_val);
                            else sig_val = 0;
                            return valSetNull ? valSet ? sig_val as float? : null : (float?)sig_val;
                    }
                case TypeCode.Double:
                    double doub_val;
                    switch(val) {
                        case double _val: doub_val = _val; return doub_val;
                        default:
                            if(valSet)
                                double.TryParse(valAsString, out doub_val);
                            else doub_val = 0;
                            return valSetNull ? valSet ? doub_val as double? : null : (double?)doub_val;
                    }
                case TypeCode.Decimal:
                    decimal dec_val;
                    switch(val) {
                        case decimal _val: dec_val = _val; return dec_val;
                        default:
                            if(valSet)
                                decimal.TryParse(valAsString, out dec_val);
                            else dec_val = 0;
                            return valSetNull ? valSet ? dec_val as decimal? : null : (decimal?)dec_val;
                    }
                case TypeCode.DateTime:
                    // A string that does not parse as a date in the current culture leaves
                    // DateTime.MinValue, the default.
                    System.DateTime dttm_val;
                    switch(val) {
                        case System.DateTime _val: dttm_val = _val; return dttm_val;
                        default:
                            if(valSet)
                                System.DateTime.TryParse(valAsString, out dttm_val);
                            else dttm_val = default(System.DateTime);
                            return valSetNull ? valSet ? dttm_val as System.DateTime? : null : (System.DateTime?)dttm_val;
                    }
                case TypeCode.String:
                    // Strings pass through, null and DBNull become null, and any other value
                    // becomes its ToString text, e.g. int 5 gives "5".
                    return val as string != null || val == null || val == DBNull.Value ? (val as string) : valAsString;
                default:
                    return targetType.IsValueType ? valSetNull ? null : (object)Activator.CreateInstance(targetType) : (object)val;
            }
        }
    }
}
