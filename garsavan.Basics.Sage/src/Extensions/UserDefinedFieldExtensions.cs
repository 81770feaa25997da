using System;
using System.Linq;
using Sagede.OfficeLine.Data.Entities;
using Sagede.OfficeLine.Engine;
using Sagede.Core.Tools;
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Logging;


namespace garsavan.Basics.Sage.Extensions
{
    /// <summary>
    /// Typed access to user-defined fields, where names may be given with or without the "USER_"
    /// prefix and lookup ignores case.
    /// </summary>
    public static class UserDefinedFieldExtensions
    {
        /// <summary>
        /// Versucht einen Wert aus der UserDefinedFieldCollection zu ermitteln.
        /// Stimmt der Typ des gefundenen Wertes nicht mit dem übergabe wert überein,
        /// wird <c>false</c> zurückgegeben.
        /// Namen können mit oder ohne den Präfix "USER_" angegeben werden.
        /// </summary>
        /// <typeparam name="T">Erwarteter Zieltyp, muss mit dem Userfield Typ übereinstimmen.</typeparam>
        /// <param name="userfields">Die Auflistung (z. B. DokumentPos_UserFields).</param>
        /// <param name="fieldName">Name des Feldes, z. B. "USER_RABATTTEXT" oder "RABATTTEXT".</param>
        /// <param name="resultValue">Vorhandener Wert, wenn der Typ passt.</param>
        /// <returns><c>true</c> wenn der Wert gefunden und typkompatibel ist; andernfalls <c>false</c>.</returns>
        public static bool TryGetValue<T>(this UserDefinedFieldCollection userfields, string fieldName, out T resultValue)
        {
            resultValue = default;

            try 
            { 
                // Normalisierter Name (toleriert optionales "USER_")
                string fieldNameFull = fieldName.StartsWith("USER_", StringComparison.OrdinalIgnoreCase)
                    ? fieldName
                    : "USER_" + fieldName;

                // Userfield suchen
                var userField = userfields.FirstOrDefault(x => string.Equals(x.Name, fieldNameFull, StringComparison.OrdinalIgnoreCase));
                if (userField is null)
                    return false;

                // Generischen Zieltyp auf Basistype (TypeCode) reduzieren
                TypeCode targetTypeCode = typeof(T).GetUnderlyingTypeCode();
                // Falls back to the type code of T itself when the helper yields Empty.
                if (targetTypeCode == TypeCode.Empty)
                    targetTypeCode = Type.GetTypeCode(typeof(T));

                var valueObj = userField.Value;

                // Behandlung von DBNull/null für nullable Ziele
                if (valueObj is null || valueObj == DBNull.Value)
                {
                    // A null field value is only accepted for a nullable T, and then only if T
                    // fits the field type.
                    if (!typeof(T).IsNullable())
                        return false;

                    return IsUserfieldTypeValid(targetTypeCode, userField.Typ);
                }

                // The stored value is first converted to the field's own type and then to T's type
                // code, so an Int16 field read as int widens the short.
                switch (userField.Typ)
                {
                    case UserDefinedFieldType.Bool:
                    resultValue = (T)Convert.ChangeType(valueObj.ToBoolean(), targetTypeCode);
                    break;

                    case UserDefinedFieldType.Int16:
                    resultValue = (T)Convert.ChangeType(valueObj.ToInt16(), targetTypeCode);
                    break;

                    case UserDefinedFieldType.Int32:
                    resultValue = (T)Convert.ChangeType(valueObj.ToInt32(), targetTypeCode);
                    break;

                    case UserDefinedFieldType.Decimal:
                    resultValue = (T)Convert.ChangeType(valueObj.ToDecimal(), targetTypeCode);
                    break;

                    case UserDefinedFieldType.DateTime:
                    resultValue = (T)Convert.ChangeType(valueObj.ToDateTime(), targetTypeCode);
                    break;

                    case UserDefinedFieldType.String:
                    resultValue = (T)Convert.ChangeType(ConversionHelper.ToString(valueObj), targetTypeCode);
                    break;

                    // Unknown field types leave resultValue at default yet still return true.
                    default: break;
                }
                // No IsUserfieldTypeValid check runs for non-null values; an impossible conversion
                // throws and ends in the catch with false.
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("UserDefinedFieldExtensions.TryGetValue Fehler", ex);
                return false;
            }
        }

        /// <summary>
        /// Setzt einen Wert in der Auflistung für Userfelder.
        /// Erlaubt Setzen, wenn der Sage Userfield Typ (Bool, Int16, Int32, Decimal, DateTime, String)
        /// mit der <typeparamref name="T"/> verträglich ist und Null nur zulässig ist, wenn der Userfield nullable ist.
        /// </summary>
        /// <typeparam name="T">Zieltyp des Wertes.</typeparam>
        /// <param name="userfields">Die Auflistung.</param>
        /// <param name="fieldName">Ziel- Name des Feldes (mit oder ohne "USER_").</param>
        /// <param name="value">Zu setzender Wert.</param>
        /// <returns><c>true</c> bei Erfolg; andernfalls <c>false</c>.</returns>
        public static bool TrySetValue<T>(this UserDefinedFieldCollection userfields, string fieldName, T value)
        {
            try
            {
                // Normalisierter Name (toleriert optionales "USER_")
                string fieldNameFull = fieldName.StartsWith("USER_", StringComparison.OrdinalIgnoreCase)
                    ? fieldName
                    : "USER_" + fieldName;

                var userField = userfields.FirstOrDefault(x => string.Equals(x.Name, fieldNameFull, StringComparison.OrdinalIgnoreCase));
                if (userField is null)
                    return false;

                // Basis-TypeCode bestimmen (Nullable<T> -> zugrunde liegender Typ)
                TypeCode targetTypeCode = typeof(T).GetUnderlyingTypeCode();

                // Fallback, falls GetUnderlyingTypeCode() 'Empty' etc. liefert
                if (targetTypeCode == TypeCode.Empty)
                    targetTypeCode = Type.GetTypeCode(typeof(T));

                // Null nur zulässig, wenn der Userfield nullable ist
                if (value is null && !userField.IsNullable)
                    return false;

                // Typkompatibilität prüfen
                if (!IsUserfieldTypeValid(targetTypeCode, userField.Typ))
                    return false;

                // Bool ist i. d. R. als Int16 (0/-1) abgelegt
                if (targetTypeCode == TypeCode.Boolean)
                {
                    // Booleans are written as a short, -1 for true and 0 for false.
                    var b = (bool)Convert.ChangeType(value, targetTypeCode);
                    userField.Value = (short)(b ? -1 : 0);
                }
                else
                {
                    // Other values are stored as given, without conversion to the field's type, so
                    // a uint for an Int16 field is stored as uint.
                    userField.Value = value;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error("UserDefinedFieldExtensions.TrySetValue Fehler", ex);
                return false;
            }
        }

        /// <summary>
        /// Versucht einen benutzerdefinierten Wert aus einer UserDefinedFieldValueCollection zu ermitteln.
        /// Gibt <c>false</c> zurück, wenn der Typ des Wertes nicht mit <typeparamref name="T"/> übereinstimmt.
        /// Namen können mit oder ohne Präfix "USER_" übergeben werden.
        /// Hinweis: Boolean wird von Sage als Int16 gespeichert (DataType = short). Dieser Fall wird robust gemappt.
        /// </summary>
        /// <typeparam name="T">Erwarteter Zieltyp (muss zum Sage-DataType passen).</typeparam>
        /// <param name="userfields">Die Auflistung (z. B. VorgangPos.UserDefinedFields).</param>
        /// <param name="fieldName">Name des Feldes, z. B. "USER_RABATTTEXT" oder "RABATTTEXT".</param>
        /// <param name="resultValue">Vorhandener Wert, wenn der Typ passt.</param>
        /// <returns><c>true</c>, wenn der Wert gefunden und typkompatibel ist; andernfalls <c>false</c>.</returns>
        public static bool TryGetValue<T>(this UserDefinedFieldValueCollection userfields, string fieldName, out T resultValue)
        {
            resultValue = default; 
            try
            {
                object valueobj = null;

                // Normalisierter Name (toleriert optionales "USER_")
                string fieldNameFull = fieldName.StartsWith("USER_", StringComparison.OrdinalIgnoreCase)
                 ? fieldName
                 : "USER_" + fieldName;

                // Userfield suchen
                var userField = userfields.FirstOrDefault(x => string.Equals(x.Name, fieldNameFull, StringComparison.OrdinalIgnoreCase));
                if (userField == null)
                    return false;
 
                // Typvergleich über Basistyp (unterstützt Nullable<T> und structs)
                Type expectedBase = userField.DataType.GetUnderlyingType();
                Type requestedBase = typeof(T).GetUnderlyingType();              
                //Sage speichert boolsche werte als <code>short</code>
                if (expectedBase == typeof(short) && requestedBase == typeof(bool))
                {
                    if (userField.Value == null || userField.Value == DBNull.Value)
                    {                      
                        if (!typeof(T).IsNullable()) 
                        { 
                            valueobj = false;
                            resultValue = (T)valueobj;
                            // For a non-nullable bool the value is set to false but the call
                            // reports false, since no value was stored.
                            return false;
                        }
                        valueobj = null;
                        resultValue = (T)valueobj;
                        return true;
                    }
                    valueobj = userField.Value.ToBoolean();
                    resultValue = (T)valueobj;
                    return true;
                }
                // Wenn ein anderer Typ angefordert wird als der, der im Userfield hinterlegt ist, dann sind wir hier raus:
                if (requestedBase != expectedBase)
                    return false;

                // Nullhandling bei structs und nullables beachten
                if (userField.Value != DBNull.Value && userField.Value != null)
                        valueobj = userField.Value;
                
                // A null value unboxed into a non-nullable struct T throws and ends in the catch
                // with false.
                resultValue = (T)valueobj;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("UserDefinedFieldExtensions.TryGetValue Fehler", ex);
                return false;
            }          
        }

        /// <summary>
        /// Setzt einen benutzerdefinierten Wert in der Auflistung für Userfelder.
        /// </summary>
        /// <typeparam name="T">Typ des Wertes.</typeparam>
        /// <param name="userfields">Die Auflistung UserDefinedFieldValueCollection.</param>
        /// <param name="fieldName">Ziel- Name des Feldes (mit oder ohne "USER_").</param>
        /// <param name="value">Zu setzender Wert.</param>
        /// <returns><c>true</c> bei Erfolg; andernfalls <c>false</c>.</returns>
        public static bool TrySetValue<T>(this UserDefinedFieldValueCollection userfields, string fieldName, T value)
        {
            try
            {
                // Normalisierter Name (toleriert optionales "USER_")
                string fieldNameFull = fieldName.StartsWith("USER_", StringComparison.OrdinalIgnoreCase)
                    ? fieldName
                    : "USER_" + fieldName;

                var userField = userfields.FirstOrDefault(x => string.Equals(x.Name, fieldNameFull, StringComparison.OrdinalIgnoreCase));
                if (userField is null)
                    return false;

                // Unlike the other overload, no type or null check is made before writing.
                userField.Value = value;
                return true;
            }
            catch (Exception ex)
            {
                Log.Error("UserDefinedFieldExtensions.TrySetValue Fehler", ex);
                return false;
            }
        }

        #region Private Methoden 
        /// <summary>
        /// Prüft, ob der TypeCode (<paramref name="typeCode"/>) mit dem Datentyp 
        /// des Userfields (<paramref name="ufTyp"/>) verträglich ist.
        /// </summary>
        /// <param name="typeCode">Der TypeCode des Wertes.</param>
        /// <param name="ufTyp">Der erwartete Datentyp des Benutzerdefinierten Feldes.</param>
        /// <returns>
        /// <see langword="true"/>, wenn der Typ des Wertes mit dem erwarteten Datentyp übereinstimmt; 
        /// andernfalls <see langword="false"/>.
        /// </returns>

        private static bool IsUserfieldTypeValid(TypeCode typeCode, UserDefinedFieldType ufTyp)
        {

            switch (ufTyp)
            {
                case UserDefinedFieldType.Bool:
                return typeCode == TypeCode.Boolean;

                case UserDefinedFieldType.Int16:
                return typeCode == TypeCode.Int16 || typeCode == TypeCode.UInt16 || typeCode == TypeCode.Int32|| typeCode == TypeCode.UInt32;

                case UserDefinedFieldType.Int32:
                return typeCode == TypeCode.Int32 || typeCode == TypeCode.UInt32;

                case UserDefinedFieldType.Decimal:
                return typeCode == TypeCode.Decimal || typeCode == TypeCode.Double || typeCode == TypeCode.Single;

                case UserDefinedFieldType.DateTime:
                return typeCode == TypeCode.DateTime;

                case UserDefinedFieldType.String:
                return typeCode == TypeCode.String || typeCode == TypeCode.Char;

                default:
                return false;
            }
        }
        #endregion
    }
}
