/*
 * Validates ArtikelItem entities in two stages. ValidateSchema checks them against the two
 * SchemaProperty entries through BaseSchema, and ValidateCustom adds a range check on
 * Chargenpflicht. Before delegating, ValidateSchema stores the Mandant and Validator it receives
 * on the instance. Validator.Validate calls the two stages in that order and merges a custom
 * result only when it is not null.
 */
using System.Collections.Generic;
using garsavan.Basics.Sage.Helpers.SageValidation.Schemas.Base;
using Sagede.OfficeLine.Data.Entities.Main;

namespace garsavan.Basics.Sage.Helpers.SageValidation.Schemas
{
    public class SageArtikel : BaseSchema
    {
        public Validator Validator { get; private set; }

        public override HashSet<SchemaProperty> SchemaProperties { get; set; }
            = new HashSet<SchemaProperty>()
            {
                new SchemaProperty(typeof(string), "Artikelnummer", true, true, 31)
                {
                    CustomIsRequiredDbMessage = "Die Artikelnummer muss immer gefüllt sein!"
                },
                new SchemaProperty(typeof(short), "Chargenpflicht", true, true, 3)
            };

        public override ValidationResult ValidateCustom(object instance)
        {
            var result = new ValidationResult(this);
            if (instance is ArtikelItem artikel)
            {
                return ValidateCustomForArtikelEntity(artikel);
            }

            // Any instance that is not an ArtikelItem yields null, and Validator.Validate then
            // merges nothing.
            return null;
        }

        private void ValidateStammdatenLager(ArtikelItem artikel, ref ValidationResult result)
        {
            // A null Chargenpflicht passes. A value outside 0 to 3, such as 4 or -1, adds one
            // error.
            if (artikel.Chargenpflicht.HasValue)
            {
                if (artikel.Chargenpflicht.Value < 0 || artikel.Chargenpflicht.Value > 3)
                {
                    result.AddItem(ValidationResultMessage.NewError(
                        $"Der Wert {artikel.Chargenpflicht.Value} für die Eigenschaft 'Chargenpflicht' ist nicht zulässig."));
                }
            }
        }

        public override ValidationResult ValidateSchema(object instance, Sagede.OfficeLine.Engine.Mandant mandant, Validator validator,
            bool withoutAttributes)
        {
            Mandant = mandant;
            Validator = validator;

            if (instance is ArtikelItem artikel)
            {
                // For an ArtikelItem the base check always runs with withoutAttributes true,
                // whatever the caller passed; other types call the base without that argument.
                return base.ValidateSchema(artikel, Mandant, validator, true);
            }

            return base.ValidateSchema(instance, Mandant, validator);
        }

        private ValidationResult ValidateCustomForArtikelEntity(ArtikelItem artikelentity)
        {
            var result = new ValidationResult(this);
            ValidateStammdatenLager(artikelentity, ref result);
            return result;
        }
    }
}
