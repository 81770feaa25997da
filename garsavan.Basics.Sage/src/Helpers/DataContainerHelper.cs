/*
 * Copies single named values between a Sage DataContainer and the DCM properties of a Beleg, in
 * either direction. Both methods handle only Int32, String, Int16 and Decimal, and each of these
 * maps to its own typed collection in DcmProperties. Any other type returns false. Neither method
 * throws: every exception is logged and reported as false, so the return value is the only sign of
 * a failure.
 */
using garsavan.Logging;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using System;
using System.Linq;

namespace garsavan.Basics.Sage.Helpers
{
    public static class DataContainerHelper
    {
        /// <summary>
        /// Diese Methode kann einen Wert aus einem Datacontainerfeld holen und in einem Belegproperty rein schreiben (ein Feld)
        /// </summary>
        /// <typeparam name="T">int, string, short, decimal</typeparam>
        /// <param name="field">der Schlüssel des Feldes im Datacontainer</param>
        /// <param name="beleg">Das Beleg was gerade aktiv ist (entweder maMessage.GetBuffer<Beleg>() oder this.ActiveBeleg</param>
        /// <param name="datacontainer">maMessage.GetBuffer<DataContainer></param>
        /// <returns></returns>
        public static bool FillBelegFromContainer<T>(string field, Beleg beleg, Sagede.Core.Data.DataContainer datacontainer)
        {
            try
            {
                // The type argument picks the target collection, not the type of the stored value.
                // Calling with decimal writes to DecimalValues even if the container holds a
                // string, which ConversionHelper must then convert. A failed conversion ends in
                // the catch block.
                TypeCode typeCode = Type.GetTypeCode(typeof(T));
                // A missing field returns false before anything is written, so the Beleg keeps its
                // previous value.
                if (!datacontainer.ContainsField(field)) return false;
                var kvp = datacontainer.FieldEntries.FirstOrDefault(x => x.Key == field);
                // When no entry matches, FirstOrDefault yields a pair whose Key is null, and this
                // check catches that case.
                if (kvp.Key != null)
                {
                    switch (typeCode)
                    {
                        case TypeCode.Int32:
                            beleg.DcmProperties.IntegerValues[field] = ConversionHelper.ToInt32(kvp.Value);
                            return true;
                        case TypeCode.String:
                            beleg.DcmProperties.StringValues[field] = ConversionHelper.ToString(kvp.Value);
                            return true;
                        case TypeCode.Int16:
                            beleg.DcmProperties.ShortValues[field] = ConversionHelper.ToInt16(kvp.Value);
                            return true;
                        case TypeCode.Decimal:
                            beleg.DcmProperties.DecimalValues[field] = ConversionHelper.ToDecimal(kvp.Value);
                            return true;
                        // Types such as long, bool or DateTime end here, and nothing is written.
                        default:
                            return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Error($"Fehler in {nameof(FillBelegFromContainer)}", ex, nameof(FillBelegFromContainer));
                return false;
            }

        }

        /// <summary>
        /// Diese Methode kann einen Wert aus dem Beleg holen und in einen Datacontainer reinschreiben (ein Feld)
        /// </summary>
        /// <param name="field"></param>
        /// <param name="beleg"></param>
        /// <param name="datacontainer"></param>
        /// <returns></returns>
        public static bool FillContainerFromBeleg(string field, Beleg beleg, Sagede.Core.Data.DataContainer datacontainer)
        {
            try
            {
                // A parameter not defined on the Beleg returns false without touching the
                // container.
                if(beleg.DcmProperties.ExistParameter(field))
                {
                    // Here the type comes from the parameter's own declaration, unlike
                    // FillBelegFromContainer, so the caller passes no type argument and the value
                    // is read from the matching collection.
                    switch (beleg.DcmProperties.GetParameterType(field))
                    {
                        case TypeCode.Int32:
                            // Fill stores the value under the same key name, so the container
                            // field and the Beleg parameter share one name in both directions.
                            datacontainer.Fill(field, beleg.DcmProperties.IntegerValues[field]);
                            return true;
                        case TypeCode.String:
                            datacontainer.Fill(field, beleg.DcmProperties.StringValues[field]);
                            return true;
                        case TypeCode.Int16:
                            datacontainer.Fill(field, beleg.DcmProperties.ShortValues[field]);
                            return true;
                        case TypeCode.Decimal:
                            datacontainer.Fill(field, beleg.DcmProperties.DecimalValues[field]);
                            return true;
                        // Parameters declared with any other type are not written to the
                        // container.
                        default:
                            return false;
                    }
                }
                else
                {
                    return false;
                }

            }
            catch (Exception ex)
            {
                Log.Error($"Fehler in {nameof(FillContainerFromBeleg)}", ex, nameof(FillContainerFromBeleg));
                return false;
            }
        }
    }
}
