/*
 * Reads and writes named parameters whose values are stored as strings, converting with Convert
 * and a culture that defaults to the invariant one. Lookup goes through TryGetItem, and a missing
 * name is logged and raised as an exception in both directions. GetParameter returns default(T)
 * for a null or empty value and otherwise converts the string to T. SetParameter formats the value
 * back to a string with the same culture.
 */
using System;
using System.Globalization;
using Sagede.Shared.RealTimeData.Common;

namespace garsavan.Basics.Sage.Extensions
{
    public static class NamedParametersExtensions
    {
        public static T GetParameter<T>(this NamedParameters namedParameters, string parameterName, bool nullablesupport = false)
            where T :  IConvertible
        {
            return GetParameter<T>(namedParameters, parameterName, CultureInfo.InvariantCulture, nullablesupport);
        }
        public static T GetParameter<T>(this NamedParameters namedParameters, string parameterName, CultureInfo cultureInfo, bool nullablesupport = false) 
            where T : IConvertible
        {
            var parameter = namedParameters.TryGetItem(parameterName);
            if (parameter == null)
            {
                var ex = new Exception($"Parameter {parameterName} existiert nicht!");
                garsavan.Logging.Log.Error("NamedParametersExtensions.GetParameter Fehler", ex);
                throw ex;
            }
            // Null or empty gives default(T), e.g. 0 for int; a whitespace-only value is not
            // caught here and goes on to ChangeType.
            if (string.IsNullOrEmpty(parameter.Value))
                return default;

            if (nullablesupport)
            {
                Type targetType = typeof(T);
                // GetUnderlyingType returns null for a non-Nullable T, which sends the value to
                // the plain conversion below.
                Type underlyingType = Nullable.GetUnderlyingType(targetType);
                if (underlyingType != null) 
                {
                    if (!string.IsNullOrWhiteSpace(parameter.Value))
                        return (T)Convert.ChangeType(parameter.Value, underlyingType, cultureInfo); 

                    return default;
                }
                return (T)Convert.ChangeType(parameter.Value, typeof(T), cultureInfo);
            }              
            return (T)Convert.ChangeType(parameter.Value, typeof(T), cultureInfo);
        }
        public static void SetParameter<T>(this NamedParameters namedParameters, string parameterName, T value) where T : IConvertible
        {            
            SetParameter(namedParameters, parameterName, value, CultureInfo.InvariantCulture);            
        }
        public static void SetParameter<T>(this NamedParameters namedParameters, string parameterName, T value, CultureInfo cultureInfo) where T : IConvertible
        {
            var parameter = namedParameters.TryGetItem(parameterName);
            if (parameter == null)
            {
                var ex = new Exception($"Parameter {parameterName} existiert nicht!");
                garsavan.Logging.Log.Error("NamedParametersExtensions.SetParameter Fehler", ex);
                throw ex;
            }
            // The culture decides the text: 1.5 becomes "1.5" with the invariant culture but "1,5"
            // with de-DE.
            parameter.Value = Convert.ToString(value, cultureInfo);
        }
    }
}
