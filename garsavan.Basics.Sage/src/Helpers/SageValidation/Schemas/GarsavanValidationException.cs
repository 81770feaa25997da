/*
 * Wraps a ValidationResult in an exception whose Message adds the number of result messages and
 * their summary lines to the base message.
 */
using System;
using garsavan.Basics.Core.CoreExtensions.Datentypen;

namespace garsavan.Basics.Sage.Helpers.SageValidation.Schemas
{
    public class GarsavanValidationException : Exception
    {

        public ValidationResult ValidationResult { get; }


        public override string Message
        {
            get
            {
                // N0 formats the count with group separators, for example 1200 as 1,200 under an
                // English culture; Trim removes the trailing line break left when the summary is
                // empty.
                return
                    $"{base.Message}\r\n\r\nDetails ({this.ValidationResult.ValidationResultMessages.Count:N0}):\r\n{this.ValidationResult.GetSummaryDescription()}"
                        .Trim();
            }
        }

        public string SummaryDescription => ValidationResult.GetSummaryDescription();


        public GarsavanValidationException(ValidationResult validationResult)
        {
            ValidationResult = validationResult;
        }
    }
}
