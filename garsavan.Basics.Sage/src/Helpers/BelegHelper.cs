/*
 * Copies one value between a Beleg's DCM parameters and its user-defined fields, in either
 * direction. Each method looks up the user field by name and switches on its declared type. It
 * writes only when the other side's type code fits that type: short and logical fields go with
 * Int16, long with Int32, double with Decimal, and string with String. Both methods return true
 * only after a write, and log and swallow any exception, returning false.
 */
using Sagede.Core.Tools;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using System;
using System.Linq;
using garsavan.Logging;

namespace garsavan.Basics.Sage.Helpers
{
    /// <summary>
    /// Sammlung von Hilfsfunktionen für den Beleg, wenn ein Datenfeld von/auf eine Datenfeld gespeichert werden soll
    /// </summary>
    public static class BelegHelper
    {
        /// <summary>
        /// Kopiert einen Wert von der Dcm des Belegs in das UserField des Belegs
        /// </summary>
        /// <param name="dcmproperty">Name der DCM-Eigenschaft</param>
        /// <param name="userfield">Name des Feldes</param>
        /// <param name="beleg">Referenz auf den aktuell gültigen Wawi-Beleg</param>
        public static bool BelegDcmPropertyToBelegUserField(string dcmproperty, string userfield, Beleg beleg)
        {
            try
            {
                // Kopiert den Wert des DcmParameters in ein UserField (beide vom identischen Typ)
                if (beleg.DcmProperties.ExistParameter(dcmproperty))
                {
                    // The DCM side's type comes from the parameter's own metadata, so whether a
                    // copy happens depends on how that parameter was declared, not on the value it
                    // holds.
                    var type = beleg.DcmProperties.GetParameterType(dcmproperty);
                    // The name comparison is exact and case-sensitive; if no field matches,
                    // control skips the switch and ends at the final return false.
                    var currentField = beleg.UserProperties.FirstOrDefault(x => x.Name == userfield);
                    if (currentField != null)
                    {
                        switch (currentField.Typ)
                        {
                            case UserDefinedFieldType.Unknown:
                                return false;
                            // Logical fields share the Int16 path, so a logical field paired with
                            // a short DCM parameter receives the short value unchanged.
                            case UserDefinedFieldType.UsShortInt:
                            case UserDefinedFieldType.UsLogical:
                                if (type == TypeCode.Int16)
                                {
                                    currentField.Value = beleg.DcmProperties.ShortValues[dcmproperty];
                                    return true;
                                }
                                // On a type mismatch the break leaves the switch without writing,
                                // and the method returns false.
                                break;
                            case UserDefinedFieldType.UsLongInt:
                                if (type == TypeCode.Int32)
                                {
                                    currentField.Value = beleg.DcmProperties.IntegerValues[dcmproperty];
                                    return true;
                                }
                                break;
                            case UserDefinedFieldType.UsDouble:
                                // A double user field pairs only with a Decimal parameter; a
                                // parameter reporting any other type code, such as Double, is not
                                // copied.
                                if (type == TypeCode.Decimal)
                                {
                                    currentField.Value = beleg.DcmProperties.DecimalValues[dcmproperty];
                                    return true;
                                }
                                break;
                            // Date-time fields return false without touching either side.
                            case UserDefinedFieldType.UsDateTime:
                                return false;
                            case UserDefinedFieldType.UsString:
                                if (type == TypeCode.String)
                                {
                                    currentField.Value = beleg.DcmProperties.StringValues[dcmproperty];
                                    return true;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a caller cannot tell a failure from
                // a mismatch.
                Log.Error("Fehler in BelegDcmPropertyToBelegUserField", ex);
            }
            return false;
        }

        /// <summary>
        /// Kopiert einen Wert vom UserField des Belegs in die Dcm des Belegs
        /// </summary>
        /// <typeparam name="T">Typ des DCM-Feldes</typeparam>
        /// <param name="userfield">Name des Userfeldes</param>
        /// <param name="dcmproperty">Name der DCM-Eigenschaft</param>
        /// <param name="beleg">Referenz auf den aktuell gültigen Wawi-Beleg</param>
        public static bool BelegUserFieldToDcmProperty<T>(string userfield, string dcmproperty, Beleg beleg)
        {
            try
            {
                // Contains is checked first, and then the same name is looked up again with
                // FirstOrDefault to get the field object.
                if (beleg.UserProperties.Contains(userfield))
                {
                    // In this direction the target type comes from the generic argument, not from
                    // the DCM metadata. For a long field, calling with T as int writes
                    // IntegerValues, while calling with T as long yields TypeCode.Int64 and
                    // returns false.
                    var type = System.Type.GetTypeCode(typeof(T));
                    var currentField = beleg.UserProperties.FirstOrDefault(x => x.Name == userfield);
                    if (currentField != null)
                    {
                        switch (currentField.Typ)
                        {
                            case UserDefinedFieldType.Unknown:
                                return false;
                            case UserDefinedFieldType.UsShortInt:
                            case UserDefinedFieldType.UsLogical:
                                if (type == TypeCode.Int16)
                                {
                                    // If the stored value cannot be converted, any exception
                                    // thrown here is caught below and the method returns false.
                                    beleg.DcmProperties.ShortValues[dcmproperty] = currentField.Value.ToInt16();
                                    return true;
                                }
                                break;
                            case UserDefinedFieldType.UsLongInt:
                                if (type == TypeCode.Int32)
                                {
                                    beleg.DcmProperties.IntegerValues[dcmproperty] = currentField.Value.ToInt32();
                                    return true;
                                }
                                break;
                            case UserDefinedFieldType.UsDouble:
                                if (type == TypeCode.Decimal)
                                {
                                    // The user field value is converted to decimal before it is
                                    // stored in DecimalValues.
                                    beleg.DcmProperties.DecimalValues[dcmproperty] = currentField.Value.ToDecimal();
                                    return true;
                                }

                                break;
                            case UserDefinedFieldType.UsDateTime:
                                return false;
                            case UserDefinedFieldType.UsString:
                                if (type == TypeCode.String)
                                {
                                    // String values go through ConversionHelper rather than a
                                    // direct cast of the field value.
                                    beleg.DcmProperties.StringValues[dcmproperty] = ConversionHelper.ToString(currentField.Value);
                                    return true;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Fehler in BelegUserFieldToDcmProperty", ex);
            }

            // This line is reached for a missing field, an unknown or date-time type, a type
            // mismatch, or a caught exception.
            return false;
        }
    }
}
