/*
 * Collects the messages of one validation run. Error and warning details are kept in separate
 * lists as pairs of a reflected PropertyInfo and its SchemaProperty. HasError and HasWarnings look
 * only at ValidationResultMessages, so messages added without a detail pair still count. AddResult
 * folds another result into this one by appending its lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using garsavan.Basics.Sage.Helpers.SageValidation.Schemas;
using garsavan.Basics.Sage.Helpers.SageValidation.Schemas.Base;

namespace garsavan.Basics.Sage.Helpers.SageValidation
{
    public class ValidationResult
    {
        /// <summary>
        /// Starts false and changes only through the public setter or when AddResult copies it from
        /// another result.
        /// </summary>
        public bool Valid { get; set; } = false;

        public BaseSchema ParentSchema { get; set; }
        
        /// <summary>
        /// Prüft ob Fehler exitieren.
        /// </summary>
        public bool HasError => ValidationResultMessages.Any(x => x.MessageType == ValidationResultMessageType.Error);

        /// <summary>
        /// Prüft ob Warnungen exitieren.
        /// </summary>
        public bool HasWarnings => ValidationResultMessages.Any(x => x.MessageType == ValidationResultMessageType.Warning);


        /// <summary>
        /// Alle Fehlermeldungen.
        /// </summary>
        public List<ValidationResultMessage> ValidationResultMessages { get; set; } = new List<ValidationResultMessage>();

        /// <summary>
        /// Detail-Informationen der Fehler.
        /// </summary>
        public List<KeyValuePair<PropertyInfo, SchemaProperty>> ValidationErrorItems { get; set; } =
            new List<KeyValuePair<PropertyInfo, SchemaProperty>>();

        /// <summary>
        /// Detail-Informationen der Warnungen.
        /// </summary>
        public List<KeyValuePair<PropertyInfo, SchemaProperty>> ValidationWarningItems { get; set; } =
            new List<KeyValuePair<PropertyInfo, SchemaProperty>>();


        public ValidationResult(BaseSchema parentschema)
        {
            ParentSchema = parentschema;
        }


        public void AddItem(ValidationResultMessage message, KeyValuePair<PropertyInfo, SchemaProperty> item)
        {
            // Only Error and Warning have a detail list. Any other type throws
            // ArgumentOutOfRangeException, and by then the message itself has already been added.
            AddItem(message);

            switch (message.MessageType)
            {
                case ValidationResultMessageType.Error:
                    ValidationErrorItems.Add(item);
                    break;
                case ValidationResultMessageType.Warning:
                    ValidationWarningItems.Add(item);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        public void AddItem(ValidationResultMessage message)
        {
            ValidationResultMessages.Add(message);
        }

        public string GetSummaryDescription()
        {
            // Gives one line per message: two messages give "Error: X" and "Warning: Y", joined by
            // Environment.NewLine. No messages give an empty string.
            return string.Join(System.Environment.NewLine, ValidationResultMessages
                .Select(x => $"{x.MessageType}: {x.Message}"));
        }

        public void AddResult(ValidationResult validateCustom)
        {
            ValidationErrorItems.AddRange(validateCustom.ValidationErrorItems);
            ValidationResultMessages.AddRange(validateCustom.ValidationResultMessages);
            ValidationWarningItems.AddRange(validateCustom.ValidationWarningItems);

            // Valid is overwritten, not combined. Merging a result whose Valid is false into one
            // whose Valid is true leaves false, and the reverse leaves true.
            Valid = validateCustom.Valid;
        }
    }
}
