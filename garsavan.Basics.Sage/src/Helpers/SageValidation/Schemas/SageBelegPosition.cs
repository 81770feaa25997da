/*
 * Validates BelegPosition objects. In ValidateSchema, a fixed list of string SchemaProperty
 * entries is checked through BaseSchema. ValidateCustom then adds required-field rules that depend
 * on the position type and the presence of a parent Beleg. Validator.Validate calls ValidateSchema
 * first and then merges the ValidateCustom result into it. ValidateSchema stores the Mandant and
 * Validator it receives on the instance. Unlike SageArtikel, ValidateCustom never returns null, so
 * a result is always merged, even an empty one for instances of other types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Basics.Sage.Helpers.SageValidation.Schemas.Base;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Tools;

namespace garsavan.Basics.Sage.Helpers.SageValidation.Schemas
{
    public class SageBelegPosition : BaseSchema
    {
        /// <summary>
        /// Assigned only by ValidateSchema, so it stays null until that has run once.
        /// </summary>
        public Validator Validator { get; private set; }

        /// <summary>
        /// Each entry pairs a name taken with nameof from BelegPosition, which follows renames of
        /// that property, with a second string name. Several of these differ, e.g.
        /// BasisMengeneinheit with MengeBasiseinheit and Positionsnummer with Position. Both
        /// boolean arguments are false in every entry.
        /// </summary>
        public override HashSet<SchemaProperty> SchemaProperties { get; set; } = new HashSet<SchemaProperty>()
        {
            new SchemaProperty(typeof(string), nameof(BelegPosition.Artikelgruppe), nameof(BelegPosition.Artikelgruppe),
                false, false, 15),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Artikelnummer), nameof(BelegPosition.Artikelnummer),
                false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.BasisMengeneinheit),
                "MengeBasiseinheit", false, false, 5),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Bezeichnung1), nameof(BelegPosition.Bezeichnung1),
                false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Bezeichnung2), nameof(BelegPosition.Bezeichnung2),
                false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.EKBestellnummer), "Bestellnummer",
                false, false, 31),
            new SchemaProperty(typeof(string), nameof(BelegPosition.EKProjektnummer), "Projektnummer",
                false, false, 31),
            new SchemaProperty(typeof(string), nameof(BelegPosition.EKReferenzbezeichnung1),
                "Referenzbezeichnung1", false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.EKReferenzbezeichnung2),
                "Referenzbezeichnung2", false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.HandelsmengeBerechnung),
                "MengeVKBerechnung", false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.HandelsmengeDimensionen),
                "MengeVKDimensionen", false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Hauptartikelgruppe),
                nameof(BelegPosition.Hauptartikelgruppe), false, false, 15),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Kostenstelle), nameof(BelegPosition.Kostenstelle),
                false, false, 20),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Kostentraeger), nameof(BelegPosition.Kostentraeger),
                false, false, 20),
            new SchemaProperty(typeof(string), nameof(BelegPosition.MengeEKBerechnung), nameof(BelegPosition.MengeEKBerechnung),
                false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.MengeEKDimensionen), nameof(BelegPosition.MengeEKDimensionen),
                false, false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Mengeneinheit), nameof(BelegPosition.Mengeneinheit),
                false, false, 5),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Positionsnummer), "Position", false,
                false, 50),
            new SchemaProperty(typeof(string), nameof(BelegPosition.RessourcenReferenz), "RessourcenRef",
                false, false, 20),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Sachkonto), nameof(BelegPosition.Sachkonto), false, false,
                20),
            new SchemaProperty(typeof(string), nameof(BelegPosition.Vaterartikelgruppe), nameof(BelegPosition.Vaterartikelgruppe),
                false, false, 15),
            new SchemaProperty(typeof(string), nameof(BelegPosition.VKGrundpreisMengeneinheit),
                "MengeGPEinheit", false, false, 5),
            new SchemaProperty(typeof(string), nameof(BelegPosition.VKKalkulation), "Kalkulation", false,
                false, 20),
            new SchemaProperty(typeof(string), nameof(BelegPosition.VKProduktkonfiguratorHandle),
                "PKonfigID", false, false, 20),
            new SchemaProperty(typeof(string), nameof(BelegPosition.VKSachkontoWarenbestand),
                "SachkontoWB", false, false, 20),
            new SchemaProperty(typeof(string), nameof(BelegPosition.VKSachkontoWareneinsatz),
                "SachkontoWZ", false, false, 20),
            new SchemaProperty(typeof(string), nameof(BelegPosition.VKVerpackungsMengeneinheit),
                "MengeVPEinheit", false, false, 5),
        };


        public override ValidationResult ValidateSchema(object instance, Sagede.OfficeLine.Engine.Mandant mandant, Validator validator, bool withoutAttributes = false)
        {
            Mandant = mandant;
            Validator = validator;

            if (instance is BelegPosition pos)
            {
                // A BelegPosition always runs the base check with withoutAttributes true, ignoring
                // the caller's value, which defaults to false here; any other instance goes to the
                // base without that argument.
                return base.ValidateSchema(pos, Mandant, validator, true);
            }

            return base.ValidateSchema(instance, Mandant, validator);
        }

        public override ValidationResult ValidateCustom(object instance)
        {
            // Non-BelegPosition input gets this empty result back. When merged by AddResult, its
            // Valid, which starts false, is still copied over.
            var result = new ValidationResult(this);
            if (instance is BelegPosition pos)
            {
                ValidateCustomForSageBelegPosition(pos, ref result);
            }

            return result;
        }

        /// <summary>
        /// The result is passed by ref, but the method only adds items to it and never replaces the
        /// reference.
        /// </summary>
        private void ValidateCustomForSageBelegPosition(BelegPosition pos, ref ValidationResult result)
        {
            // A position without a Parent is skipped entirely, so it gets no custom errors.
            Beleg beleg = pos.Parent;
            if (beleg == null) return;

            // Only positions of type ArtikelAusLager or ArtikelOhneStueckliste get the
            // required-field checks; any other Positionstyp returns with no messages.
            var _positionsartenArtikel = new Positionstyp[] {Positionstyp.ArtikelAusLager, Positionstyp.ArtikelOhneStueckliste};
            
            if (!_positionsartenArtikel.Contains(pos.Positionstyp))
            {
                return;
            }
            
            // The two checks run independently, so a position that lacks both Artikelnummer and
            // Mengeneinheit gets two errors. Each one is built by GetRequiredErrorMessage from the
            // property name.
            if (pos.Artikelnummer.IsNullOrWhitespace())
            {
                result.AddItem(ValidationResultMessage.NewError(GetRequiredErrorMessage(nameof(pos.Artikelnummer))));
            }

            
            if (pos.Mengeneinheit.IsNullOrWhitespace())
            {
                result.AddItem(ValidationResultMessage.NewError(GetRequiredErrorMessage(nameof(pos.Mengeneinheit))));
            }

        }
    }
}
