/*
 * Runs a schema of type T against an instance. A fresh T is created on each call, and its
 * ValidateSchema result becomes the returned result. Any non-null ValidateCustom result is merged
 * into it, which also sets its Valid flag.
 */
using garsavan.Basics.Sage.Helpers.SageValidation.Schemas.Base;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Helpers.SageValidation
{
    public class Validator
    {
        public LookupCache LookupCache { get; set; }

        public Validator()
        {
        }


        public ValidationResult Validate<T>(object instance, Mandant mandant) where T : BaseSchema, new()
        {
            var schema = new T();
            var result = new ValidationResult(schema);
            // A null instance returns at once with a single error, and neither schema stage runs.
            if (instance == null)
            {
                result.AddItem(ValidationResultMessage.NewError("Die übergebene Instanz war null!"));
                return result;
            }

            result = schema.ValidateSchema(instance, mandant, this);
            var validateCustom = schema.ValidateCustom(instance);
            if (validateCustom != null)
            {
                result.AddResult(validateCustom);
            }

            return result;
        }
    }
}
