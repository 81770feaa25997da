/*
 * Validates Sage Office Line documents (Beleg) and their VK/EK entity rows against a fixed list of
 * header field lengths plus custom checks. ValidateSchema stores the Mandant and Validator on the
 * instance and hands the object to the base schema. ValidateCustom then dispatches by runtime
 * type, and for a full Beleg runs these checks in order: Sage's own validation, the purchase/sales
 * code check, the Bearbeiter lookup, header checks, per-position schema validation and user-field
 * checks, all appending to one ValidationResult. ValidatePos needs the Validator, which only
 * ValidateSchema assigns, so the schema call has to come before the custom one on the same
 * instance. User-field checking also rewrites values of the wrong type on the document itself.
 */
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Sagede.OfficeLine.Wawi.BelegEngine;
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using Sagede.OfficeLine.Data.Entities.Main;
using garsavan.Basics.Sage.Helpers.SageValidation.Schemas.Base;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Wawi.BelegProxyEngine;
using Sagede.OfficeLine.Data.Entities;
using Sagede.OfficeLine.Wawi.Tools;
using Sagede.OfficeLine.Data.Entities.Devices.Main;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Data.Entities.Base;

namespace garsavan.Basics.Sage.Helpers.SageValidation.Schemas
{
    /// <summary>
    /// Instances keep state between calls (Mandant, Validator), so when one instance validates
    /// several documents, the custom checks use whatever the last ValidateSchema call stored.
    /// </summary>
    public class SageBeleg : BaseSchema
    {
        /// <summary>
        /// Assigned only in ValidateSchema. ValidatePos uses it to run the SageBelegPosition schema
        /// for each position, so it stays null until ValidateSchema has run on this instance.
        /// </summary>
        public Validator Validator { get; private set; }
        

        /// <summary>
        /// Arguments are the type, the .NET name, an optional SQL name when it differs (for example
        /// A0Konto maps to A0Empfaenger), the DB-required flag, the UI-required flag and the
        /// maximum length. Every entry is a string, none is DB-required, and only Bearbeiter is
        /// UI-required. The set is created per instance by the initializer and can be replaced
        /// through the setter.
        /// </summary>
        public override HashSet<SchemaProperty> SchemaProperties { get; set; } = new HashSet<SchemaProperty>
        {
            new SchemaProperty(typeof (string), "A0Anrede", false, false, 50),
            new SchemaProperty(typeof (string), "A0Ansprechpartner", false, false, 64),
            new SchemaProperty(typeof (string), "A0Konto", "A0Empfaenger", false, false, 20),
            new SchemaProperty(typeof (string), "A0Land", false, false, 3),
            new SchemaProperty(typeof (string), "A0Matchcode", false, false, 50),
            new SchemaProperty(typeof (string), "A0Name1", false, false, 50),
            new SchemaProperty(typeof (string), "A0Name2", false, false, 50),
            new SchemaProperty(typeof (string), "A0Ort", false, false, 40),
            new SchemaProperty(typeof (string), "A0Postleitzahl", "A0PLZ", false, false, 24),
            new SchemaProperty(typeof (string), "A0Strasse", false, false, 64),
            new SchemaProperty(typeof (string), "A0Zusatz", false, false, 64),
            new SchemaProperty(typeof (string), "A1Anrede", false, false, 50),
            new SchemaProperty(typeof (string), "A1Ansprechpartner", false, false, 64),
            new SchemaProperty(typeof (string), "A1Land", false, false, 3),
            new SchemaProperty(typeof (string), "A1Name1", false, false, 50),
            new SchemaProperty(typeof (string), "A1Name2", false, false, 50),
            new SchemaProperty(typeof (string), "A1Ort", false, false, 40),
            new SchemaProperty(typeof (string), "A1Postleitzahl", "A1PLZ", false, false, 24),
            new SchemaProperty(typeof (string), "A1Strasse", false, false, 64),
            new SchemaProperty(typeof (string), "A1Zusatz", false, false, 64),
            new SchemaProperty(typeof (string), "A2Anrede", false, false, 50),
            new SchemaProperty(typeof (string), "A2Land", false, false, 3),
            new SchemaProperty(typeof (string), "A2Name1", false, false, 50),
            new SchemaProperty(typeof (string), "A2Name2", false, false, 50),
            new SchemaProperty(typeof (string), "A2Ort", false, false, 40),
            new SchemaProperty(typeof (string), "A2Postleitzahl", "A2PLZ", false, false, 24),
            new SchemaProperty(typeof (string), "A2Strasse", false, false, 64),
            new SchemaProperty(typeof (string), "A2Zusatz", false, false, 64),
            new SchemaProperty(typeof (string), "A3Anrede", false, false, 50),
            new SchemaProperty(typeof (string), "A3Land", false, false, 3),
            new SchemaProperty(typeof (string), "A3Name1", false, false, 50),
            new SchemaProperty(typeof (string), "A3Name2", false, false, 50),
            new SchemaProperty(typeof (string), "A3Ort", false, false, 40),
            new SchemaProperty(typeof (string), "A3Postleitzahl", "A3PLZ", false, false, 24),
            new SchemaProperty(typeof (string), "A3Strasse", false, false, 64),
            new SchemaProperty(typeof (string), "A3Zusatz", false, false, 64),
            new SchemaProperty(typeof (string), "A4Anrede", false, false, 50),
            new SchemaProperty(typeof (string), "A4Land", false, false, 3),
            new SchemaProperty(typeof (string), "A4Name1", false, false, 50),
            new SchemaProperty(typeof (string), "A4Name2", false, false, 50),
            new SchemaProperty(typeof (string), "A4Ort", false, false, 40),
            new SchemaProperty(typeof (string), "A4Postleitzahl", "A4PLZ", false, false, 24),
            new SchemaProperty(typeof (string), "A4Strasse", false, false, 64),
            new SchemaProperty(typeof (string), "A4Zusatz", false, false, 64),
            new SchemaProperty(typeof (string), "Auswertungskennzeichen", false, false, 10),
            new SchemaProperty(typeof (string), "Bearbeiter", false, true, 128),
            new SchemaProperty(typeof (string), "EKFremdfertiger", "Fremdfertiger", false, false, 20),
            new SchemaProperty(typeof (string), "EKLieferschein", "Lieferschein", false, false, 20),
            new SchemaProperty(typeof (string), "EKRechnungsersteller", "RechnungVon", false, false, 20),
            new SchemaProperty(typeof (string), "EULand", false, false, 2),
            new SchemaProperty(typeof (string), "EUUStID", false, false, 15),
            new SchemaProperty(typeof (string), "Formularvariante", false, false, 10),
            new SchemaProperty(typeof (string), "Geschaeftsart", false, false, 10),
            new SchemaProperty(typeof (string), "Kennzeichen", "Belegkennzeichen", false, false, 3),
            new SchemaProperty(typeof (string), "Kostenstelle", false, false, 20),
            new SchemaProperty(typeof (string), "Kostentraeger", false, false, 20),
            new SchemaProperty(typeof (string), "Lieferbedingung", false, false, 10),
            new SchemaProperty(typeof (string), "Matchcode", false, false, 50),
            new SchemaProperty(typeof (string), "Rabatttext1", false, false, 40),
            new SchemaProperty(typeof (string), "Rabatttext2", false, false, 40),
            new SchemaProperty(typeof (string), "Rabatttext3", false, false, 40),
            new SchemaProperty(typeof (string), "Referenznummer", false, false, 50),
            new SchemaProperty(typeof (string), "Referenzzeichen", false, false, 80),
            new SchemaProperty(typeof (string), "SagePaymentCloudReference", false, false, 50),
            new SchemaProperty(typeof (string), "Sprache", false, false, 3),
            new SchemaProperty(typeof (string), "StatusBearbeiter", false, false, 128),
            new SchemaProperty(typeof (string), "VKAbladestelle", "Abladestelle", false, false, 5),
            new SchemaProperty(typeof (string), "VKBestellreferenz", "Bestellreferenz", false, false, 20),
            new SchemaProperty(typeof (string), "VKProduktkonfiguratorHandle", "PKonfigID", false, false, 20),
            new SchemaProperty(typeof (string), "VKProvisionsgruppe", "Provisionsgruppe", false, false, 10),
            new SchemaProperty(typeof (string), "VKRechnungsempfaenger", "Rechnungsempfaenger", false, false, 20),
            new SchemaProperty(typeof (string), "VKRechnungskreis", "Rechnungskreis", false, false, 10),
            new SchemaProperty(typeof (string), "VKTour", "Tour", false, false, 10),
            new SchemaProperty(typeof (string), "VKVertreter", "Vertreter", false, false, 10),
            new SchemaProperty(typeof (string), "VKWSBestellnummer", "WSBestellNr", false, false, 255),
            new SchemaProperty(typeof (string), "VKWSEmail", "WSEmail", false, false, 255),
            new SchemaProperty(typeof (string), "VKWSKundennummer", "WSKdNr", false, false, 255),
            new SchemaProperty(typeof (string), "VKWerkschluessel", "Werkschluessel", false, false, 3),
            new SchemaProperty(typeof (string), "Versand", false, false, 10),
            new SchemaProperty(typeof (string), "Verkehrszweig", false, false, 10),
            new SchemaProperty(typeof (string), "Wkz", "WKz", false, false, 3),
            new SchemaProperty(typeof (string), "WSBestellNrProduktportal", false, false, 255),
            new SchemaProperty(typeof (string), "WSProduktportal", false, false, 255),

        };

        /// <summary>
        /// Returns null for any instance that is not a Beleg, VKBelegeItem or EKBelegeItem, so
        /// callers must cope with a null result. Only a Beleg gets real checks; the two entity
        /// types receive an empty result.
        /// </summary>
        public override ValidationResult ValidateCustom(object instance)
        {
            if (instance is Beleg isagebeleg) // Custom-Validierung für Sage-VK und EK-Belege
            {
                return ValidateCustomForSageBeleg(isagebeleg);
            }
            if (instance is VKBelegeItem visageentity)
            {
                return ValidateCustomForSageBelegEntity(visageentity);
            }
            if (instance is EKBelegeItem eisageentity)
            {
                return ValidateCustomForSageBelegEntity(eisageentity);
            }
            return null;
        }

        /// <summary>
        /// The caller's withoutAttributes argument is not passed on. The three known types always
        /// go to the base with true, and any other object with false. Mandant and Validator are
        /// stored first so the later custom checks can reuse them.
        /// </summary>
        public override ValidationResult ValidateSchema(object instance, Mandant mandant, Validator validator, bool withoutAttributes = false)
        {
            Mandant = mandant;
            Validator = validator;
            if (instance is Beleg isagebeleg)
            {
                return base.ValidateSchema(isagebeleg, Mandant, validator, true);
            }
            if (instance is VKBelegeItem visageentity)
            {
                return base.ValidateSchema(visageentity, Mandant, validator, true);
            }
            if (instance is EKBelegeItem eisageentity)
            {
                return base.ValidateSchema(eisageentity, Mandant, validator, true);
            }
            return base.ValidateSchema(instance, Mandant, validator, false);
        }

        /// <summary>
        /// Adds no messages and returns an empty result, like the EKBelegeItem overload below.
        /// </summary>
        private ValidationResult ValidateCustomForSageBelegEntity(VKBelegeItem belegentity)
        {
            var result = new ValidationResult(this);
            return result;
        }

        private ValidationResult ValidateCustomForSageBelegEntity(EKBelegeItem belegentity)
        {
            var result = new ValidationResult(this);
            return result;
        }

        /// <summary>
        /// Runs the checks in a fixed order into one shared result, so messages appear in that
        /// order. ValidateUserfields runs last and may overwrite user-field values, so the earlier
        /// checks see the values as supplied.
        /// </summary>
        private ValidationResult ValidateCustomForSageBeleg(Beleg realsagebeleg)
        {
            var result = new ValidationResult(this);
            // The result is passed by ref, but no helper assigns a new object. Each one adds to
            // the same instance through AddItem, AddResult or ValidationResultMessages.
            ValidateDefaultSageValidation(realsagebeleg, ref result);
            ValidateBelegkennzeichen(realsagebeleg, ref result);
            ValidateBearbeiter(realsagebeleg, ref result);
            ValidateKopf(realsagebeleg, ref result);
            ValidatePos(realsagebeleg, ref result);
            ValidateUserfields(realsagebeleg, ref result);
            return result;
        }

        private void ValidateKopf(Beleg beleg, ref ValidationResult result)
        {
            
            // With the null-conditional, a null Kontogruppe compares as false. Only a non-null
            // value longer than 10 characters (for example 11) produces an error.
            if (beleg.Kontogruppe?.Length > 10)
            {
                result.AddItem(ValidationResultMessage.NewError(GetFieldLengthErrorMessage("Kontogruppe", 10, beleg.Kontogruppe)));
            }
        }

        private void ValidateUserfields(Beleg beleg, ref ValidationResult result)
        {
            // Belegkopf
            var kuf_qparams = new QueryParameterList();
            // Selects the class-field definitions for the header: 'EKBeleg' for Einkauf and
            // 'VKBeleg' for any other Erfassungsart.
            kuf_qparams.AddClauseParameter("Class", @$"{(beleg.Erfassungsart == EinkaufVerkauf.Einkauf ? "EK" : "VK")}Beleg");
            // A null list becomes an empty set. In that case every header user property is
            // reported below as missing from the database.
            var kufsset = Mandant.MainDevice.Entities.USysClassFields.GetList(kuf_qparams) ?? new USysClassFieldsSet();

            foreach (var userFieldBeleg in beleg.UserProperties)
            {
                // Field names are compared with the Is extension, and the first matching
                // definition supplies the default value used in the switch.
                var match = kufsset.FirstOrDefault(x => x.Field.Is(userFieldBeleg.Name));
                if (match != null)
                {
                    // A value that already has the CLR type of its declared Typ is kept. Otherwise
                    // it is replaced rather than converted: null when the property is nullable,
                    // else the definition's DefaultValue converted to that type. For example, an
                    // Int field holding the string "5" gets the default, not 5, and a Short field
                    // holding an int is replaced as well. Unknown types are left untouched.
                    switch (userFieldBeleg.Typ)
                    {
                        case UserDefinedFieldType.Unknown:
                            {
                                break;
                            }
                        case UserDefinedFieldType.Bool:
                            {
                                if (userFieldBeleg.Value is bool)
                                    break;
                                userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue.ToBoolean();
                                break;
                            }
                        case UserDefinedFieldType.Short:
                            {
                                if (userFieldBeleg.Value is short)
                                    break;
                                userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue.ToInt16();
                                break;
                            }
                        case UserDefinedFieldType.Int:
                            {
                                if (userFieldBeleg.Value is int)
                                    break;
                                userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue.ToInt32();
                                break;
                            }
                        case UserDefinedFieldType.Decimal:
                            {
                                if (userFieldBeleg.Value is decimal)
                                    break;
                                userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue.ToDecimal();
                                break;
                            }
                        case UserDefinedFieldType.DateTime:
                            {
                                if (userFieldBeleg.Value is DateTime)
                                    break;
                                // default(DateTime?) gives both branches of the conditional a
                                // common nullable type, which a bare null and a DateTime would not
                                // have.
                                userFieldBeleg.Value = userFieldBeleg.IsNullable ? default(DateTime?) : match.DefaultValue.ToDateTime();
                                break;
                            }
                        case UserDefinedFieldType.String:
                            {
                                // A non-string value is reset like the other types. A string value
                                // is kept and only its length is checked.
                                if (!(userFieldBeleg.Value is string val))
                                {
                                    userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue;
                                    break;
                                }
                                // A Size of 0 or less skips the check. With Size 10, a
                                // 12-character value adds an error, but the value itself is not
                                // shortened.
                                if (userFieldBeleg.Size > 0 && val.Length > userFieldBeleg.Size)
                                {
                                    result.AddItem(ValidationResultMessage.NewError(GetFieldLengthErrorMessage(@$"{userFieldBeleg.Name} (Belegkopf)", userFieldBeleg.Size, val)));
                                }
                                break;
                            }
                    }
                }
                else
                {
                    // An unknown user property is an error, whereas an unknown Bearbeiter only
                    // produces a warning.
                    result.AddItem(ValidationResultMessage.NewError($"Das im Beleg-Kopf angegebene Userfield '{userFieldBeleg.Name}' (Typ {userFieldBeleg.TypeForSql}) existiert nicht in der Datenbank"));
                }
            }
            // Belegpositionen
            kuf_qparams = new QueryParameterList();
            // Position field definitions come from 'EKBelegPosition' or 'VKBelegPosition', chosen
            // by Erfassungsart just like the header class.
            kuf_qparams.AddClauseParameter("Class", @$"{(beleg.Erfassungsart == EinkaufVerkauf.Einkauf ? "EK" : "VK")}BelegPosition");
            kufsset = Mandant.MainDevice.Entities.USysClassFields.GetList(kuf_qparams) ?? new USysClassFieldsSet();

            // Only Artikel and Beitrag positions have their user fields checked or reset.
            // ValidatePos still validates every position regardless of type.
            foreach (var position in beleg.Positionen.Where(z => new[] { Positionstyp.Artikel, Positionstyp.Beitrag }.Contains(z.Positionstyp)))
            {
                foreach (var userFieldBeleg in position.UserProperties)
                {
                    var match = kufsset.FirstOrDefault(x => x.Field.Is(userFieldBeleg.Name));
                    if (match != null)
                    {
                        // Same value handling as the header switch above; only the position's user
                        // properties and the message texts differ.
                        switch (userFieldBeleg.Typ)
                        {
                            case UserDefinedFieldType.Unknown:
                                {
                                    break;
                                }
                            case UserDefinedFieldType.Bool:
                                {
                                    if (userFieldBeleg.Value is bool)
                                        break;
                                    userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue.ToBoolean();
                                    break;
                                }
                            case UserDefinedFieldType.Short:
                                {
                                    if (userFieldBeleg.Value is short)
                                        break;
                                    userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue.ToInt16();
                                    break;
                                }
                            case UserDefinedFieldType.Int:
                                {
                                    if (userFieldBeleg.Value is int)
                                        break;
                                    userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue.ToInt32();
                                    break;
                                }
                            case UserDefinedFieldType.Decimal:
                                {
                                    if (userFieldBeleg.Value is decimal)
                                        break;
                                    userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue.ToDecimal();
                                    break;
                                }
                            case UserDefinedFieldType.DateTime:
                                {
                                    if (userFieldBeleg.Value is DateTime)
                                        break;
                                    userFieldBeleg.Value = userFieldBeleg.IsNullable ? default(DateTime?) : match.DefaultValue.ToDateTime();
                                    break;
                                }
                            case UserDefinedFieldType.String:
                                {
                                    if (!(userFieldBeleg.Value is string val))
                                    {
                                        userFieldBeleg.Value = userFieldBeleg.IsNullable ? null : (object)match.DefaultValue;
                                        break;
                                    }
                                    if (userFieldBeleg.Size > 0 && val.Length > userFieldBeleg.Size)
                                    {
                                        // The '(Belegposition)' suffix distinguishes these
                                        // messages from header ones with the same field name. No
                                        // position number is included, so two positions exceeding
                                        // the same field produce identical messages.
                                        result.AddItem(ValidationResultMessage.NewError(GetFieldLengthErrorMessage(@$"{userFieldBeleg.Name} (Belegposition)", userFieldBeleg.Size, val)));
                                    }
                                    break;
                                }
                        }
                    }
                    else
                    {
                        result.AddItem(ValidationResultMessage.NewError($"Das in der Belegposition angegebene Userfield '{userFieldBeleg.Name}' (Typ {userFieldBeleg.TypeForSql}) existiert nicht in der Datenbank"));
                    }
                }
            }
        }
        
        private void ValidatePos(Beleg beleg, ref ValidationResult result)
        {
            // Every position, of any type, goes through the SageBelegPosition schema with the
            // stored Mandant. AddResult merges each sub-result into this one.
            foreach (BelegPosition belegPosition in beleg.Positionen)
            {
                ValidationResult res = Validator.Validate<SageBelegPosition>(belegPosition, Mandant);
                result.AddResult(res);
            }
        }

        private void ValidateBearbeiter(Beleg beleg, ref ValidationResult result)
        {
            // An empty or whitespace Bearbeiter skips the lookup entirely, so it produces no
            // message here.
            if (beleg.Bearbeiter.IsNotNullOrWhitespace())
            {
                // Looks for a security user with a non-empty DBName whose UserName equals the
                // value. ToSql turns the name into the literal embedded in the WHERE text, and the
                // READUNCOMMITTED hint reads without taking shared locks.
                var ex = Mandant.MainDevice.Lookup.RowExists("*", "USysSecurityUser WITH(READUNCOMMITTED)",
                            $"LEN(DBName) > 0 AND UserName = {beleg.Bearbeiter.ToSql()}");
                if (!ex)
                {
                    // A missing user is reported as a warning rather than an error, and the text
                    // states that processing can continue.
                    result.AddItem(
                        ValidationResultMessage.NewWarning(
                            $"Der angegebene Bearbeiter '{beleg.Bearbeiter}' existiert nicht als Benutzer in USysSecurityUser; Fortfahren trotzdem möglich"));
                }
            }
        }

        private void ValidateDefaultSageValidation(Beleg beleg, ref ValidationResult result)
        {
            // Warnings and errors are copied only when Validate returns false. Warnings Sage
            // collects during a successful validation are not carried over.
            var vali = beleg.Validate(false);
            if (!vali)
            {
                // Each Sage item is prefixed so its origin stays visible among this schema's own
                // messages.
                foreach (ApplicationStateInfoItem item in beleg.Errors.Warnings)
                {
                    result.AddItem(ValidationResultMessage.NewWarning(
$"Sage-Beleg-Validation | Warning: {item.Description}"));
                }
                foreach (ApplicationStateInfoItem item in beleg.Errors.Errors)
                {
                    result.AddItem(ValidationResultMessage.NewError($"Sage-Beleg-Validation | Error: {item.Description}"));
                }
            }
        }

        private void ValidateBelegkennzeichen(Beleg beleg, ref ValidationResult result)
        {
            // For example, an Einkauf document whose Kennzeichen starts with 'V' gets the first
            // error, and a Verkauf document starting with 'E' gets the second. Codes starting with
            // any other character, including a lowercase 'v' or 'e', pass both checks.
            if (beleg.Erfassungsart == EinkaufVerkauf.Einkauf && beleg.Kennzeichen.StartsWith("V"))
            {
                result.ValidationResultMessages.Add(ValidationResultMessage.NewError("Es wurde eine VK Belegart in einem Einkaufsbeleg verwendet!"));
            }

            if (beleg.Erfassungsart == EinkaufVerkauf.Verkauf && beleg.Kennzeichen.StartsWith("E"))
            {
                result.ValidationResultMessages.Add(ValidationResultMessage.NewError("Es wurde eine EK Belegart in einem Verkaufsbe>leg verwendet!"));
            }
        }
    }
}
