using System.Collections.Generic;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Helpers.SageValidation.Schemas.Base
{
    /// <summary>
    /// Interface for validation filter
    /// </summary>
    public interface IValidationSchema
    {
        /// <summary>
        /// A HashSet ignores duplicate properties according to SchemaProperty equality.
        /// </summary>
        HashSet<SchemaProperty> SchemaProperties { get; set; }

        /// <summary>
        /// Validates the instance.
        /// </summary>
        ValidationResult ValidateSchema(object instance, Mandant mandant, Validator validator, bool withoutAttributes);

        /// <summary>
        /// Takes only the instance, with no mandant or validator, unlike ValidateSchema.
        /// </summary>
        ValidationResult ValidateCustom(object instance);
    }
}
