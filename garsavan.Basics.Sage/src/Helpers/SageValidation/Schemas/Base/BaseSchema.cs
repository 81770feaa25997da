/*
 * Checks an object against a set of schema entries by reflection. ValidateSchema gathers the
 * object's candidate properties and pairs each one with the schema entry whose DotNetProperty
 * equals its name. It then runs ValidateProperty once per pair. That method stops at the first
 * failing check, in this order: required, null for a non-nullable type, type match, string
 * emptiness, string length. All messages collect in one ValidationResult. Subclasses supply
 * SchemaProperties and ValidateCustom, and ValidateSchema stores the passed Mandant on the
 * instance before validating.
 */
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using Sagede.OfficeLine.Engine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace garsavan.Basics.Sage.Helpers.SageValidation.Schemas.Base
{
    public abstract class BaseSchema : IValidationSchema
    {
        /// <summary>
        /// These entries drive all matching: a property is validated only if some entry names it in
        /// DotNetProperty.
        /// </summary>
        public abstract HashSet<SchemaProperty> SchemaProperties { get; set; }

        public Mandant Mandant { get; set; }

        /// <summary>
        /// With withoutAttributes false, only properties marked with GarsavanValidatorAttribute are
        /// checked; with true, every public property is. Schema entries with no matching property
        /// are skipped without a message.
        /// </summary>
        public virtual ValidationResult ValidateSchema(object instance, Mandant mandant,
            Validator validator, bool withoutAttributes = false)
        {
            // Stored on the instance and overwritten by each call, so it always holds the company
            // of the latest validation.
            Mandant = mandant;
            ValidationResult result = new ValidationResult(this);

            List<PropertyInfo> instanceProperties = new List<PropertyInfo>();
            if (withoutAttributes)
            {
                instanceProperties = GetTypeProperties(instance);
            }
            else
            {
                instanceProperties = GetValidatorProperties(instance);
            }

            // This happens, for example, when no property carries GarsavanValidatorAttribute and
            // withoutAttributes is false. In that case a single error is returned and the schema
            // is not checked at all.
            if (instanceProperties == null || instanceProperties.Count == 0)
            {
                result.AddItem(ValidationResultMessage.NewError("Es wurden keine Properties zum Validieren gefunden! " +
                    "Siehe GarsavanValidatorAttribute"));

                return result;
            }

            var propsFiltered = instanceProperties.Where(x => SchemaProperties.Any(t => t.DotNetProperty == x.Name));

            var mapped = SchemaProperties.Where(x => propsFiltered.Any(t => t.Name == x.DotNetProperty));

            // Builds a map with the PropertyInfo found by name as key and its schema entry as
            // value. Both sides are filtered by name, so every key has a property and every entry
            // has a match.
            var mappedKeyValue = mapped
                .ToDictionaryWithDuplicateCheck(x => propsFiltered.FirstOrDefault(i => i.Name == x.DotNetProperty));

            foreach (var mapping in mappedKeyValue)
            {
                ValidateProperty(ref result, mapping, instance);
            }

            return result;
        }

        private List<PropertyInfo> GetTypeProperties(object instance)
        {
            return instance.GetType().GetProperties().ToList();
        }

        internal List<PropertyInfo> GetProperties(object instance)
        {
            return instance.GetType().GetProperties().ToList();
        }

        internal PropertyInfo GetProperty(object instance, string name)
        {
            return instance.GetType().GetProperty(name);
        }

        internal PropertyInfo GetValidatorProperty(object instance, string name)
        {
            var validatorProperties = GetValidatorProperties(instance);

            return validatorProperties.FirstOrDefault(x => x.Name == name);
        }

        internal List<PropertyInfo> GetValidatorProperties(object instance)
        {
            return instance.GetType().GetProperties().Where(prop =>
                            Attribute.IsDefined(prop, typeof(GarsavanValidatorAttribute))).ToList();
        }

        /// <summary>
        /// Each failing check adds exactly one message, tied to this mapping, and returns. So a
        /// property yields at most one message per run.
        /// </summary>
        internal void ValidateProperty(ref ValidationResult result,
            KeyValuePair<PropertyInfo, SchemaProperty> mappedKeyValue, object instance)
        {
            var instanceProp = mappedKeyValue.Key;
            var schemaProp = mappedKeyValue.Value;
            var instancePropValue = instanceProp.GetValue(instance);

            #region Pflichtfeld Check

            // The DB rule is tested before the UI rule. A field marked as required in both
            // therefore gets only the DB custom message.
            if (schemaProp.IsRequiredDB && instancePropValue == null)
            {
                string msg = GetRequiredErrorMessage(instanceProp);

                if (!string.IsNullOrEmpty(schemaProp.CustomIsRequiredDbMessage))
                {
                    msg += $": {schemaProp.CustomIsRequiredDbMessage}";
                }

                result.AddItem(ValidationResultMessage.NewError(msg), mappedKeyValue);
                return;
            }

            if (schemaProp.IsRequiredUI && instancePropValue == null)
            {
                string msg = GetRequiredErrorMessage(instanceProp);

                if (!string.IsNullOrEmpty(schemaProp.CustomIsRequiredUiMessage))
                {
                    msg += $": {schemaProp.CustomIsRequiredUiMessage}";
                }

                result.AddItem(ValidationResultMessage.NewError(msg), mappedKeyValue);
                return;
            }

            // Nullable.GetUnderlyingType returns null for reference types too. A null string
            // against a string schema type is therefore reported here, even when the field is not
            // required.
            if (instancePropValue == null &&
                Nullable.GetUnderlyingType(schemaProp.DataType) == null)
            {
                string msg = GetNotNullaleErrorMessage(instanceProp);

                if (!string.IsNullOrEmpty(schemaProp.CustomPropNullMessage))
                {
                    msg += $": {schemaProp.CustomPropNullMessage}";
                }

                result.AddItem(ValidationResultMessage.NewError(msg), mappedKeyValue);
                return;
            }

            #endregion
            #region Types check

            // Both types pass through GetUnderlyingType before they are compared. Any mismatch is
            // reported together with the runtime type of the current value.
            var schemaPropType = schemaProp.DataType.GetUnderlyingType();
            var instancePropType = instanceProp.PropertyType.GetUnderlyingType();

            if (schemaPropType != instancePropType ||
                !schemaPropType.IsAssignableFrom(instancePropType))
            {
                result.AddItem(ValidationResultMessage.NewError(GetDifferentTypesErrorMessage(instanceProp, instancePropValue)), mappedKeyValue);
                return;
            }
            #endregion
            #region length check

            // Required strings must also be non-empty, so "" fails. That message always appends
            // the DB custom text, even for UI-only required fields.
            if (schemaProp.DataType == typeof(string))
            {
                if (schemaProp.IsRequiredDB || schemaProp.IsRequiredUI)
                {
                    if (string.IsNullOrEmpty((string)instancePropValue))
                    {
                        string msg = GetRequiredErrorMessage(instanceProp);

                        if (!string.IsNullOrEmpty(schemaProp.CustomIsRequiredDbMessage))
                        {
                            msg += $": {schemaProp.CustomIsRequiredDbMessage}";
                        }

                        result.AddItem(ValidationResultMessage.NewError(msg), mappedKeyValue);
                        return;
                    }
                }

                // A MaxLength of 0 or less turns the check off. With MaxLength 10, a value of 12
                // characters fails and its length is given in the message.
                if (schemaProp.MaxLength > 0 &&
                    ((string)instancePropValue ?? "").Length > schemaProp.MaxLength)
                {
                    string msg = GetFieldLengthErrorMessage(instanceProp, schemaProp, (string)instancePropValue);
                    if (!string.IsNullOrEmpty(schemaProp.CustomLengthMessage))
                    {
                        msg += $": {schemaProp.CustomLengthMessage}";
                    }

                    result.AddItem(ValidationResultMessage.NewError(msg), mappedKeyValue);
                    return;
                }
            }
            #endregion
        }

        internal static string GetRequiredErrorMessage(PropertyInfo propinfo)
        {
            return $"'{propinfo.Name}' ist ein Pflichtfeld, der aktuelle Wert ist jedoch leer";
        }

        internal static string GetRequiredErrorMessage(string fieldOrPropertyName)
        {
            return $"'{fieldOrPropertyName}' ist ein Pflichtfeld, der aktuelle Wert ist jedoch leer";
        }

        internal static string GetNotNullaleErrorMessage(PropertyInfo propinfo)
        {
            return $"'{propinfo.Name}' ist nicht nullable, der aktuelle Wert ist jedoch null";
        }

        internal static string GetDifferentTypesErrorMessage(PropertyInfo propinfo, object value)
        {
            return $"'{propinfo.Name}' ist vom Typ {propinfo.PropertyType}, der aktuelle Wert ('{value}') ist allerdings vom Typ {value?.GetType()}";
        }

        internal static string GetFieldLengthErrorMessage(PropertyInfo propinfo, SchemaProperty schemaprop, string value)
        {
            return GetFieldLengthErrorMessage(propinfo.Name, schemaprop.MaxLength, value);
        }

        internal static string GetFieldLengthErrorMessage(string fieldOrPropertyName, int maxLength, string currentValue)
        {
            // N0 formats with the current culture's thousands separator, so 1000 prints as, for
            // example, "1,000" or "1.000".
            return $"'{fieldOrPropertyName}' ist beschränkt auf {maxLength:N0} Zeichen, der aktuelle Wert '{currentValue}' hat aber {currentValue.Length:N0} Zeichen";
        }

        /// <summary>
        /// This is a separate entry point for checks outside the schema; ValidateSchema does not
        /// call it.
        /// </summary>
        public abstract ValidationResult ValidateCustom(object instance);
    }
}
