/*
 * Holds one production feedback record (Rueckmeldung) of a manufacturing order, and loads, saves
 * and deletes it in KHKPpsRueckmeldungen and its side tables for stock places, lots, serial
 * numbers, splits, statistics and Verursacher links. Save and Delete check the order, run DCM
 * hooks and branch by RueckmeldeTyp into stock bookings and cost calculation. Workplace and
 * external-production records create child records through new instances that point back via
 * RueckmeldungsHandleVerursacher. A top-level call resets the shared Globals batch objects, which
 * children fill, and then calls the batch run. Init must run before Load, Save, Delete or
 * SaveBatch.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Wrappers.PPS.Helpers;
using garsavan.Basics.Sage.Wrappers.PPS.Helpers.Exceptions;
using garsavan.Basics.Sage.Wrappers.PPS.PPSBatch;
using garsavan.Basics.Sage.Wrappers.PPS.PPSLager;
using garsavan.Basics.Sage.Wrappers.PPS.Splits;
using Sagede.Core.MultiUser;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Pps.Rewe;
using Sagede.OfficeLine.Pps.SernrZuordnung;
using Sagede.OfficeLine.Pps.WawiFct;
using Sagede.OfficeLine.Shared;
using static Sagede.OfficeLine.Shared.Customizing.DcmDefinitionManager;
using Sagede.OfficeLine.Wawi.Basic;
using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.OfficeLine.Wawi.Tools;
using Sagede.OfficeLine.Wawi.Utilities;

namespace garsavan.Basics.Sage.Wrappers.PPS
{
    /// <summary>
    /// An instance plays one of two roles. A top-level record is created by a caller and keeps
    /// IstExternerAufruf true from Clear; it owns the Globals batch objects and the transaction. A
    /// child record is created inside the SaveRueckmeldungArbeitsplatz methods,
    /// DeleteChildRueckmeldungen or DeleteRueckmeldung with IstExternerAufruf set false after Init.
    /// A child reuses the parent's Globals and leaves the batch run's Save or Delete call to the
    /// top-level record.
    /// </summary>
    public class RueckmeldungInternal
    {
        #region Constructor / Init

        /// <summary>
        /// Fills the string and date properties so that the string.Empty and DateTime.MinValue
        /// checks in the save paths already hold on a fresh object. Init calls Clear, which sets
        /// most of these again; there the two audit dates become DateTime.Now. DcmProperties is
        /// only created here and Clear leaves it as is.
        /// </summary>
        public RueckmeldungInternal()
        {
            // Initialize Strings
            Arbeitsplatznummer = string.Empty;
            Mitarbeiternummer = string.Empty;
            Artikelnummer = string.Empty;
            Werkzeugnummer = string.Empty;
            ZusatzText = string.Empty;
            Meldung = string.Empty;
            LieferantKonto = string.Empty;
            Wkz = string.Empty;
            StillstandNummer = string.Empty;
            Projektnummer = string.Empty;
            Entnahmeverfahren = string.Empty;

            // Initialize Parameters
            DcmProperties = new ParameterBag();

            // Initialize Strings
            Referenz = string.Empty;

            // Initialize Dates
            DatumErstellt = DateTime.MinValue;
            DatumGeaendert = DateTime.MinValue;

            // Initialize Strings
            UserErstellt = string.Empty;
            UserGeaendert = string.Empty;

            // Initialize Dates
            DatumZeitStart = DateTime.MinValue;
            DatumZeitEnde = DateTime.MinValue;
        }

        /// <summary>
        /// Clear runs first and sets Mandant to null, then the new Mandant is stored. Calling Init
        /// again on a used instance drops the loaded data, except what Clear leaves alone, such as
        /// IstEnde, Split, Errors and the Verursacher collections. Always returns true.
        /// </summary>
        public bool Init(Mandant mandant)
        {
            // Clear KhkPpsRueckmeldung
            Clear();

            Mandant = mandant;

            // Clear does not touch GetMandantenPropertiesOnInit, so a caller sets it before Init.
            // When it is true, MaterialEntnahmeArt and MaterialZugangArt keep their previous
            // values instead of taking the mandant settings.
            if (GetMandantenPropertiesOnInit == false)
            {
                // The mandant setting is converted to Int16 and cast to the enum.
                // SaveRueckmeldungArbeitsplatzMaterial and SaveRueckmeldungArbeitsplatzVerschnitt
                // read this value to decide whether material or scrap children are created at all.
                MaterialEntnahmeArt = (RueckmeldeEngine.MaterialEntnahmeArten)Convert.ToInt16(Mandant.PropertyManager.PropertiesAllUsers.PpsMaterialentnahmeBuchen);
                // MaterialZugangArt gates SaveRueckmeldungArbeitsplatzFertigmeldung. Only
                // BeiRueckmeldungAufLetzenArbeitsgang lets a record on the last operation produce
                // a Fertigmeldung child.
                MaterialZugangArt = (RueckmeldeEngine.MaterialZugangArten)Convert.ToInt16(Mandant.PropertyManager.PropertiesAllUsers.PpsRueckmeldungenTeilezugang);
            }

            // Each Init creates a new engine. SaveRueckmeldungInternal only validates and saves it
            // once ReadDone is true. DeleteRueckmeldung hands this engine to the old record being
            // deleted, so both share one assignment state.
            SerienNummerZuordnung = new SernrZuordnungEngine(Mandant);

            return true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reverses a Fertigmeldung's stock receipt and then its dispo receipt, through a
        /// LagerHandler built on this instance's loaded fields. When the receipt undo fails, the
        /// dispo undo is skipped. Either failure makes Delete return false before any row is
        /// removed.
        /// </summary>
        private bool DeleteRueckmeldungFertigmeldung()
        {
            LagerHandler lagerHandler = new LagerHandler(this);

            if (!lagerHandler.LagerzugangUndo())
            {
                return false;
            }

            if (!lagerHandler.LagerzugangDispoUndo())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes a Werkzeug record back out of its tool master row: the quantity and, when both
        /// times are set, the hours are added negated. Example: StueckzahlProduziert 500 and Menge
        /// 20 give 480. A record from 08:00 to 10:30 gives ardur -2.5, and with Pause 30 and both
        /// pause flags set the adjustment below yields -2.0. SaveRueckmeldungWerkzeug is the adding
        /// counterpart.
        /// </summary>
        private void WerkzeugUpdate()
        {
            string sql = "SELECT Werkzeugnummer, Mandant,  StueckzahlProduziert,ZeitProduziert,ZeitProduziertText " +
                         "FROM KHKPpsWerkzeuge WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                         " AND Werkzeugnummer = " + SqlStrings.ToSqlString(Werkzeugnummer);

            using (Sagede.OfficeLine.Data.IGenericRecordset recordset = Mandant.MainDevice.GenericConnection.OpenRecordset(sql, false))
            {
                // When no tool row exists for Werkzeugnummer, nothing changes and Delete continues
                // as if the update had succeeded.
                if (recordset.EOF)
                    return;

                recordset["StueckzahlProduziert"] = recordset.GetDecimal("StueckzahlProduziert") + Menge * -1;

                // The non-short-circuit & evaluates both comparisons. The time part only runs when
                // neither date is DateTime.MinValue, so a record without times changes only the
                // piece count.
                if (DatumZeitStart.CompareTo(DateTime.MinValue) != 0 & DatumZeitEnde.CompareTo(DateTime.MinValue) != 0)
                {
                    // Arbeitsplatzzeiten sind Rückwärtsbuchungen daher Multiplikation mit -1
                    decimal ardur = Convert.ToDecimal((DatumZeitEnde - DatumZeitStart).TotalHours) * -1;
                    bool arbeitsplatzPausenabzug = false;

                    // Without an Arbeitsplatznummer the workplace pause flag stays false, and no
                    // pause is deducted whatever MitPausenabzug says.
                    if (Arbeitsplatznummer != string.Empty)
                    {
                        arbeitsplatzPausenabzug = Mandant.MainDevice.Lookup.GetBoolean("Pausenabzug",
                            "KHKPpsArbeitsplaetze",
                            "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                            " AND Arbeitsplatznummer = " + SqlStrings.ToSqlString(Arbeitsplatznummer));
                    }

                    // Pause holds minutes and is converted to hours. The two checks run one after
                    // the other; each moves ardur toward zero by Pause/60 for the sign ardur has
                    // when that check runs.
                    if (arbeitsplatzPausenabzug & MitPausenabzug)
                    {
                        if (ardur > 0)
                        {
                            ardur -= Pause / 60;
                        }
                        if (ardur < 0)
                        {
                            ardur += Pause / 60;
                        }
                    }

                    // Adds the negative hours to the stored total. ZeitProduziertText is then
                    // formatted from the ZeitProduziert value read back from the recordset after
                    // this assignment.
                    recordset["ZeitProduziert"] = recordset.GetDecimal("ZeitProduziert") + ardur;
                    recordset["ZeitProduziertText"] = Sagede.OfficeLine.Pps.Tool.ZeitKonvertierung.TimeToText(
                                                            Convert.ToDouble(recordset.GetDecimal("ZeitProduziert")), 
                                                            Mandant, 
                                                            false, 
                                                            false);
                }

                // The row is written whether or not the time branch ran.
                recordset.Update();
            }
        }

        /// <summary>
        /// Removes the record's rows from every side table in a fixed order. A nonzero batchHandle
        /// limits the delete to that BatchID. allBatch is applied afterwards and replaces that
        /// filter with BatchID &lt;&gt; 0. With (0, false), the call Delete makes, no batch filter
        /// is added, so the rows of every batch of this RueckmeldungID go. KHKPpsStatArtikel is
        /// only cleaned when batchHandle is 0.
        /// </summary>
        private void DeleteRueckmeldungInternal(int batchHandle, bool allBatch)
        {
            string whereBatch = string.Empty;
            if (batchHandle != 0)
                whereBatch = " AND BatchID = " + batchHandle;
            if (allBatch)
                whereBatch = " AND BatchID <> 0";

            // This WHERE uses the column RueckmeldungID. The split table below is filtered on
            // RueckmeldungsID, so it builds its own clause.
            string whereRueckmeldung = " WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                                       " AND RueckmeldungID = " + ConversionHelper.ToString(RueckmeldungsHandle);

            // Rueckmeldungen löschen
            string sql = "DELETE FROM KHKppsRueckmeldungen" + whereRueckmeldung + whereBatch;
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            // RueckmeldungenSerienNr löschen
            sql = "DELETE FROM KHKppsRueckmeldungenSerienNr" + whereRueckmeldung + whereBatch;
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            // RueckmeldungenChargen löschen
            sql = "DELETE FROM KHKppsRueckmeldungenChargen" + whereRueckmeldung + whereBatch;
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            // RueckmeldungenLager löschen
            sql = "DELETE FROM KHKPpsRueckmeldungenLager" + whereRueckmeldung + whereBatch;
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            // StatArtikel löschen
            if (batchHandle == 0)
            {
                // Besides rows carrying this RueckmeldungID, rows for the same order, position and
                // article with a NULL RueckmeldungID are deleted too.
                sql = " DELETE FROM KHKPpsStatArtikel" +
                      " WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                      " AND BelID = " + ConversionHelper.ToString(BelegHandle) +
                      " AND BelPosID = " + ConversionHelper.ToString(BelegPositionsHandle) +
                      " AND Artikelnummer = " + SqlStrings.ToSqlString(Artikelnummer) +
                      " AND (RueckmeldungID = " + ConversionHelper.ToString(RueckmeldungsHandle) + " OR RueckmeldungID IS NULL)";
                Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);
            }

            // Split
            sql = "DELETE FROM KHKPpsRueckmeldungenSplit WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                  " AND RueckmeldungsID = " + ConversionHelper.ToString(RueckmeldungsHandle) + 
                  whereBatch;
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            //Fa.Bedarfe Verursacher
            sql = "DELETE FROM KHKPpsFaBelegeBedarfVerursacher WHERE " +
                  "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                   " AND RueckmeldungId = " + ConversionHelper.ToString(RueckmeldungsHandle) +
                   whereBatch;
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

			// Only Material and Fertigmeldung records touch the serial number assignment. The
			// single | evaluates both comparisons.
			if (RueckmeldungTyp == RueckmeldeTyp.Material | RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung)
			{
				// When the delete is the first half of an edit, DeleteRueckmeldung has copied
				// IsInSaveProcess = true and the resync is left out here. The edited record's
				// SaveRueckmeldungInternal handles SerienNummerZuordnung once it has been read.
				if (IsInSaveProcess == false)
				{
                    SernrZuordnungEngine sernrZuordnung = new SernrZuordnungEngine(Mandant);
                    // A new engine reads the assignments of order BelegHandle in mode
                    // RueckmeldungBearbeiten, with 0 as the last argument, then calls Synchronize
                    // and Save(false). If Read fails, its errors are appended to Errors and the
                    // delete still finishes.
                    if (sernrZuordnung.Read(BelegHandle, SernrZuordnungEngine.AufrufModi.RueckmeldungBearbeiten, 0))
                    {
                        sernrZuordnung.Synchronize();
                        sernrZuordnung.Save(false);
                    }
                    else
                    {
                        Errors.Add(sernrZuordnung.Errors);
                    }
				}
			}
        }

        /// <summary>
        /// Material counterpart of DeleteRueckmeldungFertigmeldung: the withdrawal is reversed
        /// first, then its dispo entry. The first failure returns false.
        /// </summary>
        private bool DeleteRueckmeldungMaterial()
        {
            LagerHandler lagerHandler = new LagerHandler(this);

            if (!lagerHandler.LagerentnahmeUndo())
            {
                return false;
            }

            if (!lagerHandler.LagerentnahmeDispoUndo())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the order's IstEingelastet flag. DeleteRueckmeldungVerschnittDispoUndo only
        /// rebuilds dispo rows for orders where this flag is set.
        /// </summary>
        private bool FaBelegIstEingelastet()
        {
            return Mandant.MainDevice.Lookup.GetBoolean("IstEingelastet", 
                "KHKPpsFaBelege", 
                "Mandant = " + ConversionHelper.ToString(Mandant.Id) + 
                " AND BelID = " + ConversionHelper.ToString(BelegHandle), false);
        }

        /// <summary>
        /// After a scrap receipt is undone, rebuilds the remaining dispo demand of the order
        /// position. Without changes it returns true when no stock rows are loaded, there is no
        /// position, or the order is not eingelastet. Only stock rows with a LagerbuchungHandle
        /// count. Example: Sollmenge 100, IstMenge 40 and 10 booked give 40 - 10 = 30, so 100 - 30
        /// = 70 is inserted. With 50 booked, 40 - 50 = -10 falls back to the full 100.
        /// </summary>
        private bool DeleteRueckmeldungVerschnittDispoUndo()
        {
            if (Lagerplaetze == null || BelegPositionsHandle == 0 || !FaBelegIstEingelastet())
            {
                return true;
            }

            // lagerbestand first sums the booked quantity and is later reused for the open
            // quantity that gets inserted.
            decimal lagerbestand = 0;

            foreach (var lagerplatz in Lagerplaetze)
            {
                if (lagerplatz.LagerbuchungHandle > 0)
                    lagerbestand += lagerplatz.Menge;
            }

            if (lagerbestand != 0)
            {
                // Existing dispo rows of the position are removed before the reread, so an
                // inactive or IT position ends with no dispo row at all. In these rows BelPosID
                // holds the order handle and BelPosStID the position handle, matching the insert
                // below.
                string sql = "DELETE FROM KHKDispoArtikel WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                             " AND BelPosID = " + ConversionHelper.ToString(BelegHandle) +
                             " AND BelPosStID = " + ConversionHelper.ToString(BelegPositionsHandle);
                Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

                sql = "SELECT KHKPpsFaBelegePositionen.Sollmenge, KHKPpsFaBelegePositionen.IstMenge, " +
                      "KHKPpsFaBelegePositionen.Bedarfstermin" +
                      ",KHKPpsFaBelegePositionen.Sollendtermin" +
                      ", KHKPpsFaBelegePositionen.Aktiv, KHKPpsFaBelege.Projekt, KHKPpsFaBelegePositionen.Fremdfertiger, KHKPpsFabelegePositionen.Materialteileart FROM KHKPpsFaBelegePositionen WITH(Readuncommitted) INNER JOIN KHKPpsFaBelege WITH(Readuncommitted) " +
                      "ON KHKPpsFaBelegePositionen.Mandant = KHKPpsFaBelege.Mandant And KHKPpsFaBelegePositionen.BelID = KHKPpsFaBelege.BelID " +
                      "WHERE KHKPpsFaBelegePositionen.Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                      " AND KHKPpsFaBelegePositionen.BelID = " + ConversionHelper.ToString(BelegHandle) +
                      " AND KHKPpsFaBelegePositionen.BelPosID = " + ConversionHelper.ToString(BelegPositionsHandle);
                using (var recordset = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, Sagede.OfficeLine.Data.GenericReaderBehaviour.SingleResult | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
                {
                    if (recordset.Read())
                    {
                        decimal sollmenge = recordset.GetDecimal("SollMenge");
                        decimal istmenge = recordset.GetDecimal("IstMenge");

                        // Positions of Materialteileart "IT" and inactive positions get no new
                        // dispo row. The single | evaluates both conditions.
                        if (recordset.GetString("Materialteileart") == "IT" | !recordset.GetDBBoolean("Aktiv"))
                        {
                            return true;
                        }

                        lagerbestand = istmenge - lagerbestand;

                        lagerbestand = (lagerbestand <= 0) ? sollmenge : sollmenge - lagerbestand;

                        // Transform converts with UmrechnungsfaktorLagermengeneinheit and
                        // NksBasis, which ArtikelDetailsReadIn set during Load. The call is
                        // skipped when the factor is 1.
                        if (UmrechnungsfaktorLagermengeneinheit != 1)
                        {
                            lagerbestand = ArtikelMengen.Transform(lagerbestand, UmrechnungsfaktorLagermengeneinheit, true, NksBasis, 0);
                        }

                        // A result of zero or below inserts nothing.
                        if (lagerbestand > 0)
                        {
                            sql = "INSERT INTO KHKDispoArtikel (Mandant, BelPosID, BelPosStID, Type, Artikelnummer, AuspraegungID, Liefertermin, " +
                                  "Lieferwoche, Menge, Materialteileart, Lieferant, Projektnummer) " +
                                  "VALUES (@mandantId, @belegPositionId, @belegPositionStId, @type, @artikelnummer, @auspraegungId, @liefertermin, @lieferwoche, @menge, @materialTeileart, @lieferant, @projektnummer)";
                            var cmd = Mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sql);
                            cmd.AppendInParameter("mandantId", typeof(short), Mandant.Id);
                            cmd.AppendInParameter("belegPositionId", typeof(int), BelegHandle);
                            cmd.AppendInParameter("belegPositionStId", typeof(int), BelegPositionsHandle);
                            cmd.AppendInParameter("type", typeof(short), (short)ArtikelDispo.DispoTypes.FertigungStueckliste);
                            cmd.AppendInParameter("artikelnummer", typeof(string), Artikelnummer);
                            cmd.AppendInParameter("auspraegungId", typeof(int), AuspraegungsHandle);

                            // A NULL Bedarfstermin and one equal to DateTime.MinValue both fall
                            // back to Sollendtermin. The Lieferwoche is the DIN 1355 week of
                            // whichever date is used.
                            if (recordset.GetNullableDateTime("Bedarfstermin").GetValueOrDefault(DateTime.MinValue) != DateTime.MinValue)
                            {
                                cmd.AppendInParameter("liefertermin", typeof(DateTime), recordset.GetDateTime("Bedarfstermin").Date);
                                cmd.AppendInParameter("lieferwoche", typeof(int), CalendarWeekDIN1355.FromDate(recordset.GetDateTime("Bedarfstermin")).ToInt32);
                            }
                            else
                            {
                                cmd.AppendInParameter("liefertermin", typeof(DateTime), recordset.GetDateTime("Sollendtermin").Date);
                                cmd.AppendInParameter("lieferwoche", typeof(int), CalendarWeekDIN1355.FromDate(recordset.GetDateTime("Sollendtermin")).ToInt32);
                            }

                            cmd.AppendInParameter("menge", typeof(decimal), lagerbestand);
                            cmd.AppendInParameter("materialTeileart", typeof(string), recordset.GetString("Materialteileart"));
                            cmd.AppendInParameter("lieferant", typeof(string), recordset.GetString("Fremdfertiger"));
                            cmd.AppendInParameter("projektnummer", typeof(string), recordset.GetString("Projekt"));
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Scrap reversal: the stock receipt is undone through LagerHandler, then the dispo demand
        /// is rebuilt. A failed receipt undo skips the dispo step.
        /// </summary>
        private bool DeleteRueckmeldungVerschnitt()
        {
            LagerHandler lagerHandler = new LagerHandler(this);

            if (!lagerHandler.LagerzugangUndo())
            {
                return false;
            }

            if (!DeleteRueckmeldungVerschnittDispoUndo())
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Performs the data part of deleting a loaded record. The type-specific stock or tool
        /// reversal runs first, while the loaded Lagerplaetze and handles still describe the
        /// booking. Then every side-table row goes, and the order header and position totals are
        /// recomputed from what remains. Returns false only when a reversal fails, and in that case
        /// no row has been deleted.
        /// </summary>
        internal bool Delete()
        {
            switch (RueckmeldungTyp)
            {
                case RueckmeldeTyp.Material:
                    if (!DeleteRueckmeldungMaterial())
                    {
                        return false;
                    }
                    break;

                case RueckmeldeTyp.Verschnitt:
                    if (!DeleteRueckmeldungVerschnitt())
                    {
                        return false;
                    }
                    break;

                case RueckmeldeTyp.Werkzeug:
                    WerkzeugUpdate();
                    break;

                case RueckmeldeTyp.Fertigmeldung:
                    // A failed Fertigmeldung reversal stops here when Errors is not null. Errors
                    // starts as a new instance, so in practice this returns false.
                    if (!DeleteRueckmeldungFertigmeldung() && Errors != null)
                    {
                        return false;
                    }
                    break;

                case RueckmeldeTyp.Arbeitsplatz:
                case RueckmeldeTyp.Fremdfertigung:
                    // Workplace and external-production records have no reversal. Error 6000 is
                    // only recorded and the delete continues.
                    Errors.AppendError(6000,
                        "Bitte beachten Sie, dass die ursprünglichen Belegungen bzw. die Belegungsdauer" +
                        " der Ressourcen beim Löschen nicht automatisch wieder hergestellt werden können." +
                        " Es ist daher bei Bedarf eine neue manuelle Einlastung durchzuführen.");
                    break;
            }

            // Batch 0 and all other batches of this RueckmeldungID are removed together.
            DeleteRueckmeldungInternal(0, false);

            // Stillstand and Kosten records skip the header and position recompute.
            switch (RueckmeldungTyp)
            {
                case RueckmeldeTyp.Arbeitsplatz:
                case RueckmeldeTyp.Material:
                case RueckmeldeTyp.Fremdfertigung:
                case RueckmeldeTyp.Fertigmeldung:
                case RueckmeldeTyp.Verschnitt:
                case RueckmeldeTyp.Werkzeug:
                    if (MitFaKopfUpdate)
                    {
                        // Runs only when MitFaKopfUpdate is set. Delete(bool) sets it for the
                        // top-level record, and DeleteChildRueckmeldungen sets it for children.
                        FaBelegStartUpdate();
                    }

                    // FaKopfEndeUpdate(true) recomputes IstMenge from the remaining live
                    // Fertigmeldung rows and always clears IstEndtermin and IstBeendet, without a
                    // cost step.
                    if (RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung)
                    {
                        // Ist IstEnde in der Rückmeldung gesetzt, muss dieses wieder geprüft werden
                        // da es noch weitere Fertigmeldungen geben könnte, bei denen das IstEnde gesetzt ist
                        FaKopfEndeUpdate(true);
                    }

                    // FaPositionUpdate re-sums only live rows (Status 0, BatchID 0) of this
                    // position, so the deleted record drops out of the totals.
                    if (BelegPositionsHandle > 0)
                    {
                        FaPositionUpdate();
                    }

                    break;
            }

            if (RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung)
            {
                bool tmp = true;
                LagerHandler lagerHandler = new LagerHandler(this);
                // For a Fertigmeldung, the per-unit cost price is recalculated after the delete
                // and kept in EinstandspreisEinzeln. tmp is passed by reference and not read
                // afterwards.
                EinstandspreisEinzeln = lagerHandler.EinstandspreisRecalcGet(ref tmp);
            }
            return true;
        }

        /// <summary>
        /// Loads one record by handle and batch. A missing Init or a handle of 0 throws to the
        /// caller after adding an error. Everything after that runs inside try, so a missing row or
        /// a failed side read returns false with the exception in Errors. If no row exists for the
        /// exact batch, the row of this RueckmeldungID with the highest BatchID is taken. So
        /// Load(id, 0) on a record that exists only as batch rows returns its newest batch version.
        /// </summary>
        internal bool Load(int rueckmeldungsHandle, int batchHandle)
        {
            Errors.Clear();

            if (Mandant == null)
            {
                Errors.AppendError(6932, "Klasse wurde nicht korrekt initialisert, die Init-Methode wurde nicht aufgerufen (" +
                                         MethodBase.GetCurrentMethod()?.Name + ")");
                throw new RueckmeldungOfficeLineException(5001, MethodBase.GetCurrentMethod()?.Name);
            }

            if (rueckmeldungsHandle == 0)
            {
                Errors.AppendError(6932, "Die Rückmeldung '0' kann nicht geladen werden");
                throw new RueckmeldungOfficeLineException(5001, "Die Rückmeldung '0' kann nicht geladen werden (RueckmeldungInternal.Load())");
            }

            try
            {
                string sql;

                // Chooses between the exact query and the fallback ordered by BatchID DESC. Only
                // the first row of the result is read.
                if (Mandant.MainDevice.GenericConnection.Lookup.RowExists("RueckmeldungId",
                    "KHKPpsRueckmeldungen",
                    "Mandant = " + Convert.ToString(Mandant.Id) +
                    " AND RueckmeldungID = " + Convert.ToString(rueckmeldungsHandle) +
                    " AND BatchID = " + Convert.ToString(batchHandle)) == false)
                {
                    sql = "SELECT * FROM KHKPpsRueckmeldungen WITH(Readuncommitted) " +
                          "WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                          " AND RueckmeldungID = " + Convert.ToString(rueckmeldungsHandle) +
                          " ORDER BY BatchID DESC";
                }
                else
                {
                    sql = "SELECT * FROM KHKPpsRueckmeldungen WITH(Readuncommitted) " +
                          "WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                          " AND RueckmeldungID = " + Convert.ToString(rueckmeldungsHandle) +
                          " AND BatchID = " + Convert.ToString(batchHandle);
                }

                using (var recordset = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                    Sagede.OfficeLine.Data.GenericReaderBehaviour.SingleResult | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
                {
                    if (recordset.Read() == false)
                    {
                        throw new RueckmeldungOfficeLineException(5022); // Rückmeldung konnte nicht geladen
                    }

                    // Read object from recordset
                    RueckmeldungsHandle = recordset.GetInt32("RueckmeldungID");
                    // BatchHandle comes from the row. Under the fallback it can differ from
                    // batchHandle, and the later reads of stock rows and Verursacher use this
                    // value.
                    BatchHandle = recordset.GetInt32("BatchID");
                    RueckmeldungTyp = (RueckmeldeTyp)recordset.GetInt16("Typ");
                    BelegHandle = recordset.GetInt32("BelId");
                    BelegPositionsHandle = recordset.GetInt32("BelPosId");
                    Arbeitsplatznummer = recordset.GetString("Arbeitsplatznummer");
                    Mitarbeiternummer = recordset.GetString("Mitarbeiternummer");
                    Artikelnummer = recordset.GetString("Artikelnummer");
                    Werkzeugnummer = recordset.GetString("Werkzeugnummer");
                    IstEinmalpreis = recordset.GetDBBoolean("IstEinmalpreis");
                    IstRuesten = recordset.GetDBBoolean("IstRuesten");
                    DatumZeitStart = recordset.GetDateTime("DatumZeitStart");
                    DatumZeitEnde = recordset.GetDateTime("datumzeitende");
                    Menge = recordset.GetDecimal("Menge");
                    MengeGut = recordset.GetDecimal("Mengegut");
                    SchwundMenge = recordset.GetDecimal("Schwund");

                    // The table stores Menge including Schwund, while the object holds the good
                    // part. Example: Menge 105 and Schwund 5 load as Menge 100.
                    // MengeGutSetAndSchwundmengeCalculate adds the Schwund back.
                    if (SchwundMenge != 0)
                    {
                        Menge -= SchwundMenge;
                    }

                    AuspraegungsHandle = recordset.GetInt32("AuspraegungId");
                    ZusatzText = recordset.GetString("Text");
                    IstEnde = recordset.GetDBBoolean("IstEnde");
                    LagerplatzHandle = recordset.GetInt32("PlatzID");

                    LagerJobHandle = recordset.GetInt32("LagerJobId");
                    // A LagerJob is created only if none exists, dated DatumZeitStart in
                    // MandantenJahr, which is 0 after Clear unless set. In both cases it gets the
                    // stored job handle.
                    if (LagerJob == null)
                    {
                        LagerJob = new LagerJob(Mandant, DatumZeitStart, MandantenJahr, false);
                    }

                    LagerJob.JobHandle = LagerJobHandle;
                    LagerbuchungsHandle = recordset.GetInt32("LagerbuchId");
                    RueckmeldungsHandleVerursacher = recordset.GetInt32("RueckmeldungIDVerursacher");
                    Status = recordset.GetInt16("Status");
                    Meldung = recordset.GetString("Meldung");
                    LieferantKonto = recordset.GetString("Lieferant");
                    ArbeitsplatzKostenRuestenIst = recordset.GetDecimal("IstApkostenRuesten");
                    ArbeitsplatzKostenBetriebIst = recordset.GetDecimal("IstApkostenBetrieb");
                    LohnKostenRuestenIst = recordset.GetDecimal("IstLokostenRuesten");
                    LohnKostenBetriebIst = recordset.GetDecimal("IstLokostenBetrieb");
                    ArbeitsplatzKostenRuestenGesamtIst = recordset.GetDecimal("IstApkostenRuestenGes");
                    ArbeitsplatzKostenBetriebGesamtIst = recordset.GetDecimal("IstApkostenBetriebGes");
                    LohnKostenRuestenGesamtIst = recordset.GetDecimal("IstLokostenRuestenGes");
                    LohnKostenBetriebGesamtIst = recordset.GetDecimal("IstLokostenBetriebGes");
                    EinzelpreisIst = recordset.GetDecimal("IstEinzelpreis");
                    GesamtpreisIst = recordset.GetDecimal("IstGesamtpreis");
                    IstEinzelpreisManuell = recordset.GetDBBoolean("EinzelpreisManuell");
                    Wkz = recordset.GetString("WKz");
                    StillstandNummer = recordset.GetString("Stillstandnummer");
                    Zusatzkosten = recordset.GetDecimal("Zusatzkosten");
                    Pause = recordset.GetDecimal("Pause");
                    MitPausenabzug = recordset.GetDBBoolean("IstPausenabzug");
                    Projektnummer = recordset.GetString("Projekt");
                    ArbeitsplatzAnteilFaktor = recordset.GetDecimal("Arbeitsplatzanteil");
                    LohnanteilFaktor = recordset.GetDecimal("Lohnanteil");
                    IstManuellGebucht = recordset.GetDBBoolean("IstManuell");
                    Referenz = recordset.GetString("Referenz");
                    DatumErstellt = recordset.GetDateTime("DatumErstellt");
                    DatumGeaendert = recordset.GetDateTime("Datumgeaendert");
                    UserErstellt = recordset.GetString("Usererstellt");
                    UserGeaendert = recordset.GetString("Usergeaendert");
                    StatusBatch = (RueckmeldeEngine.StatusBatchEnum)recordset.GetInt16("StatusBatch");
                    CreateRueckmeldungenSubAuto = recordset.GetDBBoolean("UnterRmAuto");
                    IstVerursacherManuell = recordset.GetDBBoolean("IstVerursacherManuell");

                    // A Fertigmeldung brings its split data, read only when no Split object is set
                    // yet, and its Verursacher rows for this record and batch.
                    if (RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung)
                    {
                        if (Split == null)
                        {
                            Split = new Split(Mandant, Artikelnummer, AuspraegungsHandle, RueckmeldungsHandle, BatchHandle);
                            Split.SplitDatenRead();
                        }
                        
                        VerursacherRead();
                    }

                    // These are the stock-related types. Arbeitsplatz records skip the article
                    // read but still load their stock rows.
                    if (RueckmeldungTyp == RueckmeldeTyp.Material | RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung
                                                                  | RueckmeldungTyp == RueckmeldeTyp.Verschnitt
                                                                  | RueckmeldungTyp == RueckmeldeTyp.Arbeitsplatz)
                    {
                        if (RueckmeldungTyp != RueckmeldeTyp.Arbeitsplatz)
                        {
                            int lagerPlatzHandle = 0;
                            // The article data supply the unit factor, decimals and stock flags
                            // that the later dispo and stock undo steps use.
                            if (!ArtikelDetailsReadIn(ref lagerPlatzHandle, Artikelnummer))
                            {
                                throw new RueckmeldungOfficeLineException(5020);
                            }
                        }

                        // With a split that has positions, the stock places belong to the split
                        // and are not read here. With no Split, or an empty one,
                        // LagerplatzzuordnungReadIn fills Lagerplaetze.
                        if (Split != null)
                        {
                            if (Split.Positionen.Count == 0)
                            {
                                // Read back storage location data
                                if (!LagerplatzzuordnungReadIn())
                                {
                                    throw new RueckmeldungOfficeLineException(5021);
                                }
                            }
                        }
                        else
                        {
                            // Read back storage location data
                            if (!LagerplatzzuordnungReadIn())
                            {
                                throw new RueckmeldungOfficeLineException(5021);
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception exc)
            {
                Errors.AppendException(exc);
                return false;
            }
        }

        /// <summary>
        /// Liest alle zugeordneten Verursacher aus und erstellt eine Collection 
        /// (wird z.B. bei der Rückmeldungsbearbeitung angezeigt)
        /// </summary>
        public void VerursacherRead()
        {
            // The collection is rebuilt from the stored rows of this RueckmeldungID and
            // BatchHandle, so any allocation held in memory is replaced by what is stored.
            VerursacherCollection.Clear();

            string strSql = @"SELECT * FROM KHKPpsFaBelegeBedarfVerursacher WITH(READUNCOMMITTED) 
                                    WHERE Mandant = " + Convert.ToString(Mandant.Id) + @" 
                                    AND RueckmeldungId = " + Convert.ToString(RueckmeldungsHandle) + @" 
                                    AND BatchId = " + Convert.ToString(BatchHandle);

            using (Sagede.OfficeLine.Data.IGenericReader reader = Mandant.MainDevice.GenericConnection.ExecuteReader(strSql))
            {
                while (reader.Read())
                {
                    // Property für Anzeige im gebundenen Datagrid (SelectDataGridControl)
                    Verursacher ver = new Verursacher();

                    // Only rows that the Verursacher object accepts are kept.
                    if (ver.VerursacherRead(Mandant, reader))
                    {
                        VerursacherCollection.Add(ver);
                    }
                }
            }
        }

        /// <summary>
        /// Reads article master values into this instance: decimals, stock flag, lot and evidence
        /// duty, Entnahmeverfahren and unit factor. The article's default PlatzID is handed back
        /// through lagerplatzHandle for the place fallbacks in the save paths. Without the
        /// LagerErweitert license, HatLagerplatzZuordnung is forced false. When the article is not
        /// found nothing is read, lagerplatzHandle keeps its value, and the method still returns
        /// true.
        /// </summary>
        private bool ArtikelDetailsReadIn(ref int lagerplatzHandle, string artikelnummer)
        {
            string sql = @"SELECT Chargenpflicht, Nachweispflicht, DezimalstellenLager, Lagerfuehrung, 
                            PlatzID, Lagerplatzzuordnung, UmrechnungsfaktorLME, DezimalstellenBasis, Entnahmeverfahren 
                            FROM KHKArtikel WITH(Readuncommitted) 
                            WHERE Mandant = " + Convert.ToString(Mandant.Id) + " AND Artikelnummer = " + SqlStrings.ToSqlString(artikelnummer);

            using (Sagede.OfficeLine.Data.IGenericReader reader = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                Sagede.OfficeLine.Data.GenericReaderBehaviour.SingleResult))
            {
                if (reader.Read())
                {
                    NksLager = reader.GetInt16("DezimalstellenLager");
                    MitLagerfuehrung = reader.GetDBBoolean("Lagerfuehrung");
                    lagerplatzHandle = reader.GetInt32("PlatzID");
                    HatLagerplatzZuordnung = reader.GetDBBoolean("Lagerplatzzuordnung");
                    UmrechnungsfaktorLagermengeneinheit = reader.GetDecimal("UmrechnungsfaktorLME");
                    NksBasis = reader.GetInt16("DezimalstellenBasis");
                    // A duty counts only when the stored value equals Waregroup.Mandatory; any
                    // other value gives false.
                    IstChargenPflichtig = reader.GetInt16("Chargenpflicht") == (int)Waregroup.Mandatory;
                    IstNachweisPflichtig = reader.GetInt16("Nachweispflicht") == (int)Waregroup.Mandatory;
                    Entnahmeverfahren = reader.GetString("Entnahmeverfahren");
                    if (!Mandant.IsLicenseTokenActive("LagerErweitert"))
                    {
                        HatLagerplatzZuordnung = false;
                    }
                }

                // A stored factor of 0 becomes 1, so Transform calls and the factor-1 check in the
                // dispo rebuild treat such articles as unconverted.
                if (UmrechnungsfaktorLagermengeneinheit == 0)
                {
                    UmrechnungsfaktorLagermengeneinheit = 1;
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds Lagerplaetze from the stored stock rows of this record and batch, sorted by
        /// place short name, with each position's lots and serial numbers. With the LagerErweitert
        /// license, every row becomes its own position. Without it, rows after the first are merged
        /// into the first. Example: Platz 5 with 3 and Platz 7 with 2 give one position for Platz 5
        /// with Menge 5, whose lots are then summed per Charge. The result is also published in
        /// Globals.LagerPositionCollection.
        /// </summary>
        private bool LagerplatzzuordnungReadIn()
        {
            string sql = "SELECT KHKPpsRueckmeldungenLager.*, KHKLagerplaetze.Kurzbezeichnung FROM KHKPpsRueckmeldungenLager WITH(Readuncommitted) " +
                         "LEFT JOIN KHKLagerplaetze WITH(Readuncommitted) ON KHKPpsRueckmeldungenLager.Mandant = KHKLagerplaetze.Mandant " +
                         "AND KHKPpsRueckmeldungenLager.PlatzID = KHKLagerplaetze.PlatzID " +
                         "WHERE KHKPpsRueckmeldungenLager.Mandant = " + Mandant.Id.ToString() + " " +
                         "AND KHKPpsRueckmeldungenLager.RueckmeldungID = " + RueckmeldungsHandle.ToString() + " " +
                         "AND KHKPpsRueckmeldungenLager.BatchID = " + BatchHandle.ToString() + " " +
                         "ORDER BY KHKLagerplaetze.Kurzbezeichnung";

            // count is 0 before any position. It becomes 1 after the first position when the
            // license is missing, and 2 once a further row has been merged.
            short count = 0;

            using (Sagede.OfficeLine.Data.IGenericReader reader = Mandant.MainDevice.GenericConnection.ExecuteReader(sql))
            {
                while (reader.Read())
                {
                    LagerPosition position;

                    // A merged row only adds its quantity. Its LagerbuchungID, KZBestandBuchen and
                    // per-place lots are not taken over here.
                    if (count > 0)
                    {
                        position = Lagerplaetze[0];
                        position.Menge += reader.GetDecimal("Menge");
                        count = 2;
                    }
                    else
                    {
                        position = new LagerPosition { PlatzHandle = reader.GetInt32("PlatzID") };
                        // A PlatzID of 0 gets "*" as short name, which is also its key in the
                        // collection.
                        position.Kurzbezeichnung = position.PlatzHandle == 0 ? "*" : reader.GetString("Kurzbezeichnung");
                        position.Menge = reader.GetDecimal("Menge");
                        position.LagerbuchungHandle = reader.GetInt32("LagerbuchungID");
                        position.BestandBuchen = reader.GetDBBoolean("KZBestandBuchen");
                        // KennzeichenBestandBuchen becomes true if any created position books
                        // stock. It is not set back to false here.
                        KennzeichenBestandBuchen |= position.BestandBuchen;

                        // Read the ChargenCollection
                        sql = "SELECT Charge,Menge,BestandsID FROM KHKPpsRueckmeldungenChargen WITH(Readuncommitted) WHERE " +
                              "Mandant = " + Convert.ToString(Mandant.Id) + " AND " +
                              "RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) + " AND " +
                              "BatchID = " + Convert.ToString(BatchHandle) + " AND " +
                              "PlatzID = " + Convert.ToString(position.PlatzHandle);
                        using (Sagede.OfficeLine.Data.IGenericReader reader2 = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                            Sagede.OfficeLine.Data.GenericReaderBehaviour.OneRowAtTheTime | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
                        {
                            // The lot collection stays null unless lot rows exist for this place.
                            if (reader2.HasRows)
                            {
                                position.ChargenCollection = new ChargenEintragCollection();
                                IstChargenPflichtig = true; // Zur Sicherheit falls Artikel nachträglich auf Fiktiv gestellt 
                            }

                            while (reader2.Read())
                            {
                                var ce = new ChargenEintrag
                                    {
                                        Charge = reader2.GetString("Charge"),
                                        Menge = reader2.GetDecimal("Menge"),
                                        BestandsHandle = reader2.GetInt32("BestandsID")
                                    };

                                position.ChargenCollection.Add(ce);
                            }
                        }

                        // Read the SerienNummernEintragCollection
                        sql = "SELECT Seriennummer FROM KHKPpsRueckmeldungenSerienNr WITH(Readuncommitted) WHERE " +
                              "Mandant = " + Convert.ToString(Mandant.Id) + " AND " +
                              "RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) + " And " +
                              "BatchID = " + Convert.ToString(BatchHandle) + " And " +
                              "PlatzID = " + Convert.ToString(position.PlatzHandle);
                        using (Sagede.OfficeLine.Data.IGenericReader reader2 = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                            Sagede.OfficeLine.Data.GenericReaderBehaviour.OneRowAtTheTime | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
                        {
                            // SeriennummernEintraege stays null when the place has no serial rows.
                            if (reader2.HasRows)
                            {
                                position.SeriennummernEintraege = new SeriennummernEintragCollection();
                                IstNachweisPflichtig = true; // Zur Sicherheit falls Artikel nachträglich auf Fiktiv gestellt 
                            }

                            while (reader2.Read())
                            {
                                SeriennummernEintrag sne = new SeriennummernEintrag { Seriennummer = reader2.GetString("Seriennummer") };

                                position.SeriennummernEintraege.Add(sne);
                            }
                        }
                        
                        // Lagerplaetze is created lazily, so a record without stock rows leaves it
                        // null.
                        if (Lagerplaetze == null)
                        {
                            Lagerplaetze = new LagerPositionCollection();
                        }

                        Lagerplaetze.Add(position, position.Kurzbezeichnung);

                        // True only after the first position and only without the license. With
                        // the license, count stays 0 and each row is added separately.
                        if (count == 0 && !Mandant.IsLicenseTokenActive("LagerErweitert"))
                        {
                            count = 1;
                        }
                    }
                }
            }

            // For a merged position, when rows exist, the per-place lots are replaced by one entry
            // per Charge with the quantity summed over all places and without BestandsHandle. The
            // serial numbers of all places are read into it in the same way.
            if (count == 2)
            {
                // Read the ChargenCollection
                LagerPosition position = Lagerplaetze[0];
                sql = "SELECT Charge,Sum(Menge) as SumMenge  FROM KHKPpsRueckmeldungenChargen WITH(Readuncommitted) WHERE " +
                      "Mandant = " + Convert.ToString(Mandant.Id) + " AND " +
                      "RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) + " AND " +
                      "BatchID = " + Convert.ToString(BatchHandle) + " " +
                      "GROUP BY Charge";
                using (Sagede.OfficeLine.Data.IGenericReader reader2 = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                    Sagede.OfficeLine.Data.GenericReaderBehaviour.OneRowAtTheTime | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
                {
                    if (reader2.HasRows)
                    {
                        position.ChargenCollection = new ChargenEintragCollection();
                    }

                    while (reader2.Read())
                    {
                        ChargenEintrag ce = new ChargenEintrag
                            {
                                Charge = reader2.GetString("Charge"),
                                Menge = reader2.GetDecimal("SumMenge")
                            };

                        position.ChargenCollection.Add(ce);
                    }
                }

                // Read the SerienNummernEintragCollection
                sql = "SELECT Seriennummer FROM KHKPpsRueckmeldungenSerienNr WITH(Readuncommitted) WHERE " +
                      "Mandant = " + Convert.ToString(Mandant.Id) + " AND " +
                      "RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) + " AND " +
                      "BatchID = " + Convert.ToString(BatchHandle);
                using (Sagede.OfficeLine.Data.IGenericReader reader2 = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                    Sagede.OfficeLine.Data.GenericReaderBehaviour.OneRowAtTheTime | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
                {
                    if (reader2.HasRows)
                    {
                        position.SeriennummernEintraege = new SeriennummernEintragCollection();
                    }

                    while (reader2.Read())
                    {
                        SeriennummernEintrag sne = new SeriennummernEintrag { Seriennummer = reader2.GetString("Seriennummer") };
                        position.SeriennummernEintraege.Add(sne);
                    }
                }
            }

            // Globals.LagerPositionCollection is keyed by the position handle as a string, and an
            // existing entry is replaced. Material and scrap children created during a save look
            // up their places here by their own position handle. A null Lagerplaetze is stored as
            // well.
            if (Globals.LagerPositionCollection == null)
            {
                Globals.LagerPositionCollection = new Dictionary<string, LagerPositionCollection>();
            }

            if (Globals.LagerPositionCollection.ContainsKey(Convert.ToString(BelegPositionsHandle)))
            {
                Globals.LagerPositionCollection.Remove(Convert.ToString(BelegPositionsHandle));
            }

            Globals.LagerPositionCollection.Add(Convert.ToString(BelegPositionsHandle), Lagerplaetze);

            return true;
        }

        /// <summary>
        /// Deletes the live child records (BatchID 0) whose RueckmeldungIDVerursacher is this
        /// record, each through a new instance with Load and Delete(false). With no children it
        /// clears CreateRueckmeldungenSubAuto and returns true. A child that fails to load is
        /// skipped. The first child whose delete fails stops the loop and returns false with its
        /// errors copied. Each child's Delete(false) again deletes its own children first.
        /// </summary>
        private bool DeleteChildRueckmeldungen()
        {
            // first check all childs
            Dictionary<int, int> childList = new Dictionary<int, int>();
            var sql = "SELECT RueckmeldungID, BatchID FROM KHKPpsRueckmeldungen WITH(Readuncommitted) " +
                      "WHERE Mandant = " + Convert.ToString(Mandant.Id) + " AND " +
                      "RueckmeldungIDVerursacher = " + Convert.ToString(RueckmeldungsHandle) + " AND " +
                      "BatchID = 0";
            using (Sagede.OfficeLine.Data.IGenericReader reader = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                Sagede.OfficeLine.Data.GenericReaderBehaviour.OneRowAtTheTime | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
            {
                if (reader.HasRows == false)
                {
                    CreateRueckmeldungenSubAuto = false;
                    return true;
                }

                while (reader.Read())
                {
                    childList.Add(reader.GetInt32("RueckmeldungID"), reader.GetInt32("BatchID"));
                }

                foreach (var kvp in childList)
                {
                    var rmInternal = new RueckmeldungInternal();
                    rmInternal.Init(Mandant);

                    bool success = true;
                    if (rmInternal.Load(kvp.Key, kvp.Value))
                    {
                        // Children run as internal calls: they skip Errors.Clear, keep the Globals
                        // objects and only register themselves in the parent's batch run.
                        // MitFaKopfUpdate makes the header start date be recomputed for them.
                        rmInternal.IstExternerAufruf = false;
                        rmInternal.MitFaKopfUpdate = true;
                        success = rmInternal.Delete(false);
                    }

                    if (success == false)
                    {
                        Errors.Add(rmInternal.Errors);
                        return false;
                    }
                }

                return true;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Public delete of a loaded record. The order must not be finished, and the
        /// DeleteRM_Before hook can veto. A top-level call builds new Globals batch objects.
        /// Children are deleted first, then this record is added to the batch run's deleted list
        /// and its Fibu transfer is reversed. The top-level call then calls the batch run's Delete.
        /// With useTransaction this runs in a transaction on the second connection. On failure, a
        /// top-level call stores the record with its errors via SaveBatch and returns false.
        /// </summary>
        public bool Delete(bool useTransaction)
        {
            if (IstExternerAufruf)
            {
                Errors.Clear();
            }

            // When the record already carries a batch state and is not being entered in a dialog,
            // it is marked Loeschen, so a failure written by SaveBatch keeps that state.
            if (StatusBatch != 0 && IstDialogErfassung == false)
            {
                StatusBatch = RueckmeldeEngine.StatusBatchEnum.Loeschen;
            }

            try
            {
                if (Mandant == null)
                {
                    Errors.AppendError(5048, "Klasse wurde nicht korrekt initialisert, die Init-Methode wurde nicht aufgerufen (" + MethodBase.GetCurrentMethod()?.Name + ")");
                    throw new RueckmeldungOfficeLineException(5001, MethodBase.GetCurrentMethod()?.Name);
                }

                // An unloaded record (handle 0) returns false without an error entry.
                if (RueckmeldungsHandle == 0)
                {
                    return false;
                }

                // Sorry, Fertigungsauftrag ist bereits beendet!
                if (Mandant.MainDevice.Lookup.GetBoolean("IstBeendet", "KHKPpsFaBelege",
                    "Mandant = " + Convert.ToString(Mandant.Id) + " AND BelID = " + Convert.ToString(BelegHandle)))
                {
                    Errors.AppendError(5037, string.Format("Der Fertigungsauftrag {0} ist beendet und kann nicht bebucht werden", BelegHandle));
                    return false;
                }

                if (Bag == null)
                {
                    Bag = new ParameterBag();
                }

                // The Bag passes this instance to the DCM handler. CancelDelete is reset to 0 on
                // every call, so an earlier veto does not carry over; a handler sets it nonzero to
                // cancel.
                Bag.ObjectValues["RueckmeldungInternal"] = this;
                Bag.ShortValues["CancelDelete"] = 0;

                if (Mandant.ExecuteDCM(Sagede.OfficeLine.Shared.Customizing.DcmDefinitionManager.DcmListId.DcmKFAK_DeleteRM_Before,
                        new Helpers.DcmContextParameterBag(Bag)) == false)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_DeleteRM_Before));
                }

                if (Bag.ExistParameter("CancelDelete") && Bag.ShortValues["CancelDelete"] != 0)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_DeleteRM_Before));
                }

                // Only the top-level call replaces the shared batch objects. Children reuse those
                // of the caller that created them.
                if (IstExternerAufruf)
                {
                    // Init recordset batch
                    Globals.RueckmeldungenBatchlauf = new Batchlauf();
                    Globals.RueckmeldungenBatchlauf.Init(Mandant);

                    // Init common Lagerbuchung Batchlauf
                    Globals.LagerbuchungBatchlauf = new LagerbuchungBatchlauf();
                    Globals.LagerbuchungBatchlauf.Initialize(false, true, true, true);
                    Globals.LagerPositionCollection = new Dictionary<string, LagerPositionCollection>();
                }

                // Children go first. A failed child becomes exception 5010, for which the catch
                // below adds no 5000 text.
                if (DeleteChildRueckmeldungen() == false)
                {
                    throw new RueckmeldungOfficeLineException(5010);
                }

                // Store recordset in batch
                Globals.RueckmeldungenBatchlauf.DeletedAdd(this);

                // Start transaction on second connection
                if (useTransaction)
                {
                    // Use2ndConnection is switched on before BeginTransaction, so the transaction
                    // opens on the second connection. The finally block switches it back off on
                    // every path.
                    Mandant.MainDevice.Use2ndConnection = true;
                    Mandant.MainDevice.GenericConnection.BeginTransaction();
                }

                try
                {
                    // Any exception from the Fibu reversal is replaced by exception 5001. Engine
                    // errors are copied only when StornoFibuUebergabe returns false.
                    Engine engine = new Engine(Mandant, DateTime.Today);
                    if (!engine.StornoFibuUebergabe(MandantenJahr, RueckmeldungsHandle))
                    {
                        Errors.Add(engine.Errors);
                        throw new RueckmeldungOfficeLineException(5001);
                    }
                }
                catch (Exception)
                {
                    throw new RueckmeldungOfficeLineException(5001);
                }

                if (IstExternerAufruf)
                {
                    // For the top-level record, MitFaKopfUpdate is forced on before the batch
                    // run's Delete is called.
                    MitFaKopfUpdate = true;

                    if (!Globals.RueckmeldungenBatchlauf.Delete())
                    {
                        // Batch run errors are copied with Information severity and the method
                        // name. Exception 5002 then leads to the rollback path.
                        foreach (var applicationStateInfo in Globals.RueckmeldungenBatchlauf.Errors)
                        {
                            Errors.Add(new ApplicationStateInfoItem(applicationStateInfo.Number, applicationStateInfo.Description,
                                MethodBase.GetCurrentMethod()?.Name, ApplicationStateSeverity.Information));
                        }
                        throw new RueckmeldungOfficeLineException(5002);
                    }
                }

                // Commit transaction on second connection
                if (useTransaction)
                {
                    Mandant.MainDevice.GenericConnection.CommitTransaction();
                }

                if (Bag == null)
                {
                    Bag = new ParameterBag();
                }

                Bag.ObjectValues["RueckmeldungInternal"] = this;

                if (Mandant.ExecuteDCM(Sagede.OfficeLine.Shared.Customizing.DcmDefinitionManager.DcmListId.DcmKFAK_DeleteRM_After,
                        new Helpers.DcmContextParameterBag(Bag)) == false)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId),
                        DcmListId.DcmKFAK_DeleteRM_After));
                }

                return true;
            }
            catch (Exception exc)
            {
                // Rollback transaction on second connection
                if (useTransaction)
                {
                    // Rolls back only when this call began the transaction.
                    Mandant.MainDevice.GenericConnection.RollbackTransaction();
                }

                // Exceptions of type RueckmeldungOfficeLineException get no extra entry. Any other
                // exception adds error 5000 with its message.
                if (((!(exc is RueckmeldungOfficeLineException))))
                {
                    Errors.AppendError(5000, "Fehler beim Löschen einer Rückmeldung: " + exc.Message);
                }

                // A failed top-level delete writes the record through SaveBatch, which stores
                // Meldung and Status from Errors under a BatchID.
                if (IstExternerAufruf)
                {
                    // Save to Batch table
                    SaveBatch();
                }

                return false;
            }
            finally
            {
                // The finally block also runs for child calls, so after a child's delete
                // Globals.LagerPositionCollection is null for the rest of the parent's run.
                Mandant.MainDevice.Use2ndConnection = false;
                Globals.LagerPositionCollection = null;
            }
        }

        /// <summary>
        /// Writes the record as it stands, with the text of all collected errors, in its own
        /// transaction on the second connection. A missing RueckmeldungsHandle or BatchHandle is
        /// first drawn from the number series. A record that failed before it had numbers is
        /// therefore stored under a fresh BatchID, apart from the live rows with BatchID 0. The
        /// SaveBatch_Before hook can cancel through CancelSave. A missing Init throws before the
        /// try.
        /// </summary>
        public bool SaveBatch()
        {
            if (Mandant == null)
            {
                Errors.AppendError(5048, "Klasse wurde nicht korrekt initialisert, die Init-Methode wurde nicht aufgerufen (" + MethodBase.GetCurrentMethod()?.Name + ")");
                throw new RueckmeldungOfficeLineException(5001, MethodBase.GetCurrentMethod()?.Name);
            }

            bool inTransaction = false;

            try
            {
                if (RueckmeldungsHandle == 0)
                {
                    // GetTan draws the next number for this key and mandant. Save uses the same
                    // key for new records.
                    RueckmeldungsHandle = Mandant.MainDevice.GetTan("KHKPpsRueckmeldungen", (short)Mandant.Id);
                }

                if (BatchHandle == 0)
                {
                    // A separate series gives batch rows their own BatchID. FaKopfEndeUpdate and
                    // FaPositionUpdate leave out rows whose BatchID is not 0.
                    BatchHandle = Mandant.MainDevice.GetTan("KHKPpsRueckmeldungenBatchID", (short)Mandant.Id);
                }

                // Projektnummer is always taken from the order, replacing any value set before.
                Projektnummer = Tools.ProjektnummerGetFromFa(BelegHandle, Mandant);

                if (Bag == null)
                {
                    Bag = new ParameterBag();
                }

                Bag.ObjectValues["RueckmeldungInternal"] = this;
                Bag.ShortValues["CancelSave"] = 0;

                if (Mandant.ExecuteDCM(Sagede.OfficeLine.Shared.Customizing.DcmDefinitionManager.DcmListId.DcmKFAK_SaveBatch_Before,
                        new Helpers.DcmContextParameterBag(Bag)) == false)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_SaveBatch_Before));
                }

                if (Bag.ExistParameter("CancelSave") && Bag.ShortValues["CancelSave"] != 0)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_SaveBatch_Before));
                }

                // Start transaction on second connection
                Mandant.MainDevice.Use2ndConnection = true;
                Mandant.MainDevice.GenericConnection.BeginTransaction();
                // inTransaction records that the transaction was begun, so the catch only rolls
                // back one that exists. It is cleared after the commit, so a failing
                // SaveBatch_After hook does not roll back.
                inTransaction = true;

                SaveRueckmeldungInternal();

                // Commit transaction on second connection
                Mandant.MainDevice.GenericConnection.CommitTransaction();
                inTransaction = false;

                if (Bag == null)
                {
                    Bag = new ParameterBag();
                }

                Bag.ObjectValues["RueckmeldungInternal"] = this;

                if (Mandant.ExecuteDCM(Sagede.OfficeLine.Shared.Customizing.DcmDefinitionManager.DcmListId.DcmKFAK_SaveBatch_After,
                        new Helpers.DcmContextParameterBag(Bag)) == false)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_SaveBatch_After));
                }

                return true;
            }
            catch (Exception exc)
            {
                if (!(exc is RueckmeldungOfficeLineException))
                {
                    Errors.AppendError(5000, "Fehler beim Speichern einer Rückmeldung: " + exc.Message);
                }

                if (inTransaction)
                {
                    // Rollback transaction on second connection
                    Mandant.MainDevice.GenericConnection.RollbackTransaction();
                }

                // A failure returns false. The error details stay in Errors and the row may not
                // have been written.
                return false;
            }
            finally
            {
                // Stop transaction on second connection
                Mandant.MainDevice.Use2ndConnection = false;
            }
        }

        #region Internal

        /// <summary>
        /// Writes this record's main row and everything attached to it. Error texts go into Meldung
        /// and Status is updated. Material records update KHKPpsStatArtikel. The row is updated or
        /// inserted by (Mandant, RueckmeldungID, BatchID), and then Verursacher links, stock rows,
        /// split bookings and the serial number assignment are stored. It does not manage a
        /// transaction; SaveBatch and Write call it.
        /// </summary>
        private void SaveRueckmeldungInternal()
        {
            // Add errors to meldung field
            var sbErrors = new StringBuilder(2048);
            var sqlUpdate = new StringBuilder(2048);

            // Each error description is appended with CRLF. Meldung keeps its earlier text, so
            // saving the same object again adds the texts again.
            foreach (var i in Errors)
            {
                sbErrors.Append(i.Description + "\r\n");
            }

            Meldung += sbErrors.ToString();

            // Update status
            Status = BitOperations.SetBit(Status, Errors.Count, true);

            // Only Material records whose Status is 0 after SetBit update the statistic. If a
            // statistic row for this RueckmeldungID exists, Menge is added to it (10 stored plus
            // Menge 4 gives 14), and Datum, Periode and Projekt are overwritten from this record.
            // Otherwise a new row is inserted.
            if (RueckmeldungTyp == RueckmeldeTyp.Material && Status == 0)
            {
                string sql;
                if (Mandant.MainDevice.Lookup.RowExists("RueckmeldungID",
                    "KHKPpsStatArtikel",
                    "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                    " AND RueckmeldungID = " + ConversionHelper.ToString(RueckmeldungsHandle)))
                {
                    decimal gesamtMenge = Mandant.MainDevice.Lookup.GetDecimal("Menge",
                        "KHKPpsStatArtikel",
                        "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                        " AND RueckmeldungID = " + ConversionHelper.ToString(RueckmeldungsHandle));

                    gesamtMenge += Menge;

                    sql = "UPDATE KHKPpsStatArtikel" +
                          " SET Menge = " + ConversionHelper.ToString(gesamtMenge, true) +
                          ",Datum = " + DateTimeHelper.DateToAdo(DatumZeitStart.Date) +
                          ",Periode = " + Convert.ToString(Mandant.PeriodenManager.Perioden.Date2Periode(DatumZeitStart.Date).Value) +
                          ",Projekt = " + SqlStrings.ToSqlString(Projektnummer) +
                          " WHERE Mandant = " +
                          ConversionHelper.ToString(Mandant.Id) +
                          " AND RueckmeldungID = " + 
                          ConversionHelper.ToString(RueckmeldungsHandle);
                }
                else
                {
                    sql = "INSERT INTO KHKPpsStatArtikel (Mandant,Artikelnummer,BelID,BelPosID,Datum,Periode,Menge,RueckmeldungID,Projekt,AuspraegungID)" +
                          " VALUES (" + Convert.ToString(Mandant.Id) + "," + SqlStrings.ToSqlString(Artikelnummer) + "," +
                          Convert.ToString(BelegHandle) + "," + Convert.ToString(BelegPositionsHandle) + "," +
                          DateTimeHelper.DateToAdo(DatumZeitStart, false) + "," +
                          Convert.ToString(Mandant.PeriodenManager.Perioden.Date2Periode(DatumZeitStart.Date).Value) + "," +
                          ConversionHelper.ToString(Menge, true) + "," + ConversionHelper.ToString(RueckmeldungsHandle) + "," +
                          SqlStrings.ToSqlString(Projektnummer) + "," + ConversionHelper.ToString(AuspraegungsHandle) + ")";
                }

                Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);
            }

            // The creating user is kept once set. The changing user and DatumGeaendert are set on
            // every write.
            if (UserErstellt == string.Empty)
            {
                UserErstellt = Mandant.Benutzer.Name;
            }

            UserGeaendert = Mandant.Benutzer.Name;

            // An invalid DatumErstellt is replaced by the current time. Clear already sets
            // DateTime.Now, so only values set afterwards can fail this check.
            if (DateTimeHelper.IsValidDate(DatumErstellt) == false)
                DatumErstellt = DateTime.Now;

            DatumGeaendert = DateTime.Now;

            // Update KHKPpsRueckmeldungen
            sqlUpdate.Append(Mandant.MainDevice.Lookup.RowExists("RueckmeldungID",
                "KHKPpsRueckmeldungen",
                "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                " AND RueckmeldungID = " + ConversionHelper.ToString(RueckmeldungsHandle) +
                " AND BatchID = " + ConversionHelper.ToString(BatchHandle))
                ? "UPDATE KHKPpsRueckmeldungen SET " +
                   "Typ = @typ, " +
                   "BelID = @belegId, " +
                   "BelPosID = @belegPositionId, " +
                   "Arbeitsplatznummer = @arbeitsplatznummer, " +
                   "Mitarbeiternummer = @mitarbeiternummer, " +
                   "Artikelnummer = @artikelnummer, " +
                   "Werkzeugnummer = @werkzeugnummer, " +
                   "IstEinmalpreis = @istEinmalpreis, " +
                   "IstRuesten = @istRuesten, " +
                   "IstEnde = @istEnde, " +
                   "DatumZeitStart = @datumZeitStart, " +
                   "DatumZeitEnde = @datumZeitEnde, " +
                   "Menge = @menge, " +
                   "Schwund = @schwund, " +
                   "MengeGut = @mengeGut, " +
                   "PlatzID = @platzId, " +
                   "LagerjobId = @lagerjobId, " +
                   "LagerbuchId = @lagerbuchId, " +
                   "Text = @text, " +
                   "RueckmeldungIDVerursacher = @rueckmeldungIdVerursacher, " +
                   "Status = @status, " +
                   "Meldung = @meldung, " +
                   "Lieferant = @lieferant, " +
                   "IstApKostenRuesten = @istApKostenRuesten, " +
                   "IstApKostenBetrieb = @istApKostenBetrieb, " +
                   "IstLokostenRuesten = @istLoKostenRuesten, " +
                   "IstLokostenBetrieb = @istLoKostenBetrieb, " +
                   "IstApkostenRuestenGes = @istApKostenRuestenGesamt, " +
                   "IstApkostenBetriebGes = @istApKostenBetriebGesamt, " +
                   "IstLokostenRuestenGes = @istLoKostenRuestenGesamt, " +
                   "IstLokostenBetriebGes = @istLoKostenBetriebGesamt, " +
                   "IstEinzelpreis = @istEinzelpreis, " +
                   "IstGesamtpreis = @istGesamtpreis, " +
                   "EinzelpreisManuell = @einzelpreisManuell, " +
                   "WKZ = @wkz, " +
                   "Stillstandnummer = @stillstandnummer, " +
                   "Zusatzkosten = @zusatzkosten, " +
                   "Pause = @pause, " +
                   "IstPausenabzug = @istPausenabzug, " +
                   "Projekt = @projekt, " +
                   "AuspraegungID = @auspraegungId, " +
                   "IstManuell = @istManuell, " +
                   "Arbeitsplatzanteil = @arbeitsplatzanteil, " +
                   "Lohnanteil = @lohnanteil, " +
                   "Referenz = @referenz, " +
                   "DatumErstellt = @datumErstellt, " +
                   "Datumgeaendert = @datumGeaendert, " +
                   "UserErstellt = @userErstellt, " +
                   "Usergeaendert = @userGeaendert, " +
                   "StatusBatch = @statusBatch, " +
                   "UnterRmAuto = @unterRmAuto, " +
                   "IstVerursacherManuell = @istverursachermanuell " +
                   "WHERE " +
                   "Mandant = @mandantId AND " +
                   "RueckmeldungID = @rueckmeldungId AND " +
                   "BatchID = @batchId"
                : "INSERT INTO KHKPpsRueckmeldungen (Mandant, RueckmeldungID, BatchID, Typ, BelID, BelPosID, Arbeitsplatznummer, Mitarbeiternummer, Artikelnummer, " +
                  "Werkzeugnummer, IstEinmalPreis, IstRuesten, IstEnde, DatumZeitStart, DatumZeitEnde, Menge, Schwund, MengeGut, PlatzID, LagerjobId, LagerbuchId, Text, RueckmeldungIDVerursacher, Status, Meldung, Lieferant, " +
                  "IstApKostenRuesten, IstApKostenBetrieb, IstLokostenRuesten, IstLokostenBetrieb, IstApkostenRuestenGes, IstApkostenBetriebGes, IstLokostenRuestenGes, " +
                  "IstLokostenBetriebGes, IstEinzelpreis, IstGesamtpreis, EinzelpreisManuell, WKZ, Stillstandnummer, Zusatzkosten, Pause, IstPausenabzug, Projekt, AuspraegungID, IstManuell, Arbeitsplatzanteil, " +
                  "Lohnanteil, Referenz, UserErstellt, Usergeaendert, DatumErstellt, " +
                  "Datumgeaendert, StatusBatch, UnterRmAuto, IstVerursacherManuell) VALUES " +
                  "(@mandantId, @rueckmeldungId, @batchId, @typ, @belegId, @belegPositionId, @arbeitsplatznummer, @mitarbeiternummer, @artikelnummer, @werkzeugnummer," +
                  "@istEinmalpreis, @istRuesten, @istEnde, @datumZeitStart, @datumZeitEnde, @menge, @schwund, @mengeGut, @platzId, @lagerjobId, @lagerbuchId, @text, @rueckmeldungIdVerursacher, @status, " +
                  "@meldung, @lieferant, @istApKostenRuesten, @istApKostenBetrieb, @istLoKostenRuesten, @istLoKostenBetrieb, @istApKostenRuestenGesamt, @istApKostenBetriebGesamt, @istLoKostenRuestenGesamt, " +
                  "@istLoKostenBetriebGesamt, @istEinzelpreis, @istGesamtpreis, @einzelpreisManuell, @wkz, @stillstandnummer, @zusatzkosten, @pause, @istPausenabzug, @projekt, @auspraegungId, @istManuell, " +
                  "@arbeitsplatzanteil, @lohnanteil, @referenz, @userErstellt, @userGeaendert, @datumErstellt, @datumgeaendert, @statusBatch, @unterRmAuto, @istverursachermanuell)");

            // The statement built above is an UPDATE when a row for (Mandant, RueckmeldungID,
            // BatchID) exists and an INSERT otherwise. Both use the same named parameters appended
            // below.
            var cmd = Mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sqlUpdate.ToString());
            cmd.AppendInParameter("typ", typeof(Int16), RueckmeldungTyp);
            cmd.AppendInParameter("belegId", typeof(int), BelegHandle);
            cmd.AppendInParameter("belegPositionId", typeof(int), BelegPositionsHandle);
            cmd.AppendInParameter("arbeitsplatznummer", typeof(string), Arbeitsplatznummer);
            cmd.AppendInParameter("mitarbeiternummer", typeof(string), Mitarbeiternummer);
            cmd.AppendInParameter("artikelnummer", typeof(string), Artikelnummer);
            cmd.AppendInParameter("werkzeugnummer", typeof(string), Werkzeugnummer);
            cmd.AppendInParameter("istEinmalpreis", typeof(Int16), ConversionHelper.ToDBBoolean(IstEinmalpreis));
            cmd.AppendInParameter("istRuesten", typeof(Int16), ConversionHelper.ToDBBoolean(IstRuesten));
            cmd.AppendInParameter("istEnde", typeof(Int16), ConversionHelper.ToDBBoolean(IstEnde));

            // The two times go through Tools.AppendInParameterOrDbNull instead of
            // AppendInParameter, so that helper decides whether a value or DBNull is stored.
            Tools.AppendInParameterOrDbNull(ref cmd, "datumZeitStart", DatumZeitStart);
            Tools.AppendInParameterOrDbNull(ref cmd, "datumZeitEnde", DatumZeitEnde);

            cmd.AppendInParameter("menge", typeof(decimal), Menge);
            cmd.AppendInParameter("schwund", typeof(decimal), SchwundMenge);
            cmd.AppendInParameter("mengeGut", typeof(decimal), MengeGut);
            cmd.AppendInParameter("platzId", typeof(int), LagerplatzHandle);
            cmd.AppendInParameter("lagerjobId", typeof(int), LagerJobHandle);
            cmd.AppendInParameter("lagerbuchId", typeof(int), LagerbuchungsHandle);
            cmd.AppendInParameter("text", typeof(string), ZusatzText);
            cmd.AppendInParameter("rueckmeldungIdVerursacher", typeof(int), RueckmeldungsHandleVerursacher);
            cmd.AppendInParameter("status", typeof(Int16), Status);
            cmd.AppendInParameter("meldung", typeof(string), Meldung);
            cmd.AppendInParameter("lieferant", typeof(string), LieferantKonto);
            cmd.AppendInParameter("istApKostenRuesten", typeof(decimal), ArbeitsplatzKostenRuestenIst);
            cmd.AppendInParameter("istApKostenBetrieb", typeof(decimal), ArbeitsplatzKostenBetriebIst);
            cmd.AppendInParameter("istLoKostenRuesten", typeof(decimal), LohnKostenRuestenIst);
            cmd.AppendInParameter("istLoKostenBetrieb", typeof(decimal), LohnKostenBetriebIst);
            cmd.AppendInParameter("istApKostenRuestenGesamt", typeof(decimal), ArbeitsplatzKostenRuestenGesamtIst);
            cmd.AppendInParameter("istApKostenBetriebGesamt", typeof(decimal), ArbeitsplatzKostenBetriebGesamtIst);
            cmd.AppendInParameter("istLoKostenRuestenGesamt", typeof(decimal), LohnKostenRuestenGesamtIst);
            cmd.AppendInParameter("istLoKostenBetriebGesamt", typeof(decimal), LohnKostenBetriebGesamtIst);
            cmd.AppendInParameter("istEinzelpreis", typeof(decimal), EinzelpreisIst);

            // A Fertigmeldung without good quantity stores IstGesamtpreis 0, whatever
            // GesamtpreisIst holds.
            if (RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung)
            {
                if (MengeGut == 0)
                {
                    cmd.AppendInParameter("IstGesamtpreis", typeof(decimal), 0);
                }
                else
                {
                    cmd.AppendInParameter("istGesamtpreis", typeof(decimal), GesamtpreisIst);
                }
            }
            else
            {
                cmd.AppendInParameter("istGesamtpreis", typeof(decimal), GesamtpreisIst);
            }

            cmd.AppendInParameter("einzelpreisManuell", typeof(Int16), IstEinzelpreisManuell);

            // The stored WKZ is the mandant's own currency, not the Wkz property.
            cmd.AppendInParameter("wkz", typeof(string), Mandant.WaehrungsManager.GetEigenwaehrung(-1).Wkz);
            cmd.AppendInParameter("stillstandnummer", typeof(string), StillstandNummer);
            cmd.AppendInParameter("zusatzkosten", typeof(decimal), Zusatzkosten);
            cmd.AppendInParameter("pause", typeof(decimal), Pause);
            cmd.AppendInParameter("istPausenabzug", typeof(Int16), ConversionHelper.ToDBBoolean(MitPausenabzug));
            cmd.AppendInParameter("projekt", typeof(string), Projektnummer);
            cmd.AppendInParameter("auspraegungId", typeof(int), AuspraegungsHandle);
            cmd.AppendInParameter("istManuell", typeof(Int16), ConversionHelper.ToDBBoolean(IstManuellGebucht));
            cmd.AppendInParameter("arbeitsplatzanteil", typeof(decimal), ArbeitsplatzAnteilFaktor);
            cmd.AppendInParameter("lohnanteil", typeof(decimal), LohnanteilFaktor);
            cmd.AppendInParameter("referenz", typeof(string), Referenz);
            cmd.AppendInParameter("datumErstellt", typeof(DateTime), DatumErstellt);
            cmd.AppendInParameter("datumGeaendert", typeof(DateTime), DatumGeaendert);
            cmd.AppendInParameter("userErstellt", typeof(string), UserErstellt);
            cmd.AppendInParameter("userGeaendert", typeof(string), UserGeaendert);
            cmd.AppendInParameter("statusBatch", typeof(Int16), StatusBatch);
            cmd.AppendInParameter("unterRmAuto", typeof(Int16), ConversionHelper.ToDBBoolean(CreateRueckmeldungenSubAuto));
            cmd.AppendInParameter("mandantId", typeof(int), Mandant.Id);
            cmd.AppendInParameter("rueckmeldungId", typeof(int), RueckmeldungsHandle);
            cmd.AppendInParameter("batchId", typeof(int), BatchHandle);

            cmd.AppendInParameter("istverursachermanuell", typeof(Int16), ConversionHelper.ToDBBoolean(IstVerursacherManuell));
            cmd.ExecuteNonQuery();

            // Only Fertigmeldungen store Verursacher links.
            if (RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung)
            {
                VerursacherSave();
            }

            // Lagerplatzzuordnung speichern
            var lagerHandler = new LagerHandler(this);
            // The stock rows are stored from Lagerplaetze through LagerHandler.
            lagerHandler.LagerplatzzuordnungSave(Mandant);

            // Split Buchung
            if (Split != null)
            {
                // The split rows are written under the BatchHandle that this record is saved with.
                Split.BatchHandle = BatchHandle;
                Split.SplitbuchungenWrite();
            }

            // Seriennummern - Zuordnung udpate
            // Muss im Backend geschehen, da auch Rückmeldungen über DCM angelegt werden können
            if (SerienNummerZuordnung != null && SerienNummerZuordnung.ReadDone)
            {
                // A failed validation adds errors and warnings, but the assignment is still saved.
                // A failed save adds its errors. Both arrive after Meldung and Status were already
                // written above.
                if (!SerienNummerZuordnung.Validate(false))
                {
                    Errors.Add(SerienNummerZuordnung.Errors);
                    Errors.Add(SerienNummerZuordnung.Warnings);
                }

                if (!SerienNummerZuordnung.Save(false))
                {
                    Errors.Add(SerienNummerZuordnung.Errors);
                }
            }
        }

        /// <summary>
        /// Fills VerursacherFaCollection with the order's open demands (rows with RueckmeldungId 0)
        /// and reduces each by what other records already hold. Matching is by VerursacherID,
        /// VerursacherSubID and Verursachertyp, and only the first match is reduced. Negative rests
        /// are set to 0. Example: a demand of 50 with 30 held elsewhere leaves 20; with 60 held it
        /// becomes 0.
        /// </summary>
        private void VerursacherFaRead()
        {
            VerursacherFaCollection.Clear();

            string strSql = "SELECT * FROM KHKPpsFaBelegeBedarfVerursacher " +
                            "WITH(READUNCOMMITTED) WHERE Mandant=" + Convert.ToString(Mandant.Id) + " " +
                            "AND BelID=" + Convert.ToString(BelegHandle) + " " +
                            "AND RueckmeldungId=0";

            using (Sagede.OfficeLine.Data.IGenericReader reader = Mandant.MainDevice.GenericConnection.ExecuteReader(strSql))
            {
                while (reader.Read())
                {
                    // Property für Anzeige im gebundenen Datagrid (SelectDataGridControl)
                    var ver = new Verursacher();

                    if (ver.VerursacherRead(Mandant, reader))
                    {
                        VerursacherFaCollection.Add(ver);
                    }
                }
            }

            // Mengen der bebuchten Rückmeldungen von Collection abziehen
            strSql = "SELECT * FROM KHKPpsFaBelegeBedarfVerursacher " +
                     "WITH(READUNCOMMITTED) WHERE Mandant=" + Convert.ToString(Mandant.Id) + " " +
                     "AND BelID=" + Convert.ToString(BelegHandle) + " " +
                     "AND RueckmeldungId <> 0 " +
                     "AND RueckmeldungId <> " + Convert.ToString(RueckmeldungsHandle) + " " +
                     "OR (RueckmeldungId=" + Convert.ToString(RueckmeldungsHandle) + " " +
                     "AND BatchID<>" + Convert.ToString(BatchHandle) + ")";

            // The second query takes rows of other records and rows of this record in other
            // batches, so this record's own current batch is not subtracted from itself.
            using (Sagede.OfficeLine.Data.IGenericReader reader = Mandant.MainDevice.GenericConnection.ExecuteReader(strSql))
            {
                while (reader.Read())
                {
                    foreach (Verursacher ver in VerursacherFaCollection)
                    {
                        if (ver.VerursacherHandle == reader.GetInt32("VerursacherID") &&
                            ver.VerursacherSubHandle == reader.GetInt32("VerursacherSubID") &&
                            (int)ver.VerursacherTyp == reader.GetInt16("Verursachertyp"))
                        {
                            ver.MengeBasis -= reader.GetDecimal("MengeBasis");
                            break;
                        }
                    }
                }
            }

            // Übriges Mengen-Kontingent prüfen
            foreach (Verursacher ver in VerursacherFaCollection)
            {
                if (ver.MengeBasis < 0)
                {
                    ver.MengeBasis = 0;
                }
            }
        }

        /// <summary>
        /// Writes a prepared record. When it was not entered in a dialog and has errors, it goes
        /// through SaveBatch as a batch row. Otherwise it is written as a live row: StatusBatch
        /// becomes Neuanlage and BatchHandle 0. After the row and side tables are written, the
        /// order header, the position, the article prices and, for a Fertigmeldung, the order end
        /// state are brought up to date. Returns false only if SaveBatch fails.
        /// </summary>
        internal bool Write()
        {
            if (IstDialogErfassung == false && Errors != null && Errors.Count > 0)
            {
                if (SaveBatch() == false)
                {
                    return false;
                }
            }
            else
            {
                // Tool counters are updated here only when SaveWerkzeug is true. Tool children
                // created from a workplace record set it false, because their counters are updated
                // while they are created.
                if (RueckmeldungTyp == RueckmeldeTyp.Werkzeug & SaveWerkzeug)
                {
                    // Update werkzeug record
                    SaveRueckmeldungWerkzeug();
                }

                StatusBatch = RueckmeldeEngine.StatusBatchEnum.Neuanlage;
                // BatchHandle 0 marks the row as live for the queries that sum up totals.
                BatchHandle = 0;

                SaveRueckmeldungInternal();

                if (MitFaKopfUpdate)
                {
                    // Update FA Kopf
                    FaBelegStartUpdate();
                }

                // Stillstand records leave the position totals alone. FaPositionUpdate itself
                // returns when BelegPositionsHandle is 0.
                if (BelegPositionsHandle > 0 && RueckmeldungTyp != RueckmeldeTyp.Stillstand)
                {
                    // Update FA Position
                    FaPositionUpdate();
                }

                if (RueckmeldungTyp == RueckmeldeTyp.Verschnitt)
                {
                    // Update Artikelstamm EK-Werte
                    ArtikelstammEinkaufspreiseUpdate();
                }

                // FaKopfEndeUpdate(false) can set IstEnde back to false when the order has
                // non-live rows, and then the end cleanup below is skipped.
                if (RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung)
                {
                    // Update Fa Kopf Ende Felder
                    FaKopfEndeUpdate(false);

                    if (IstEnde) // Wenn Ende True, aktuellen FA direkt abschliessen
                    {
                        // Update Dispo Eintrag für Splits löschen
                        DispoForFaBelegClear();

                        // Update Ressourcenbelegung (verplant) löschen
                        RessourcenbelegungClear(true);

                        // Prüfen, ob Seriennummern-Zuordnungen in diesem FA (noch) lückenhaft sind
                        SeriennummernZuordnungValidateOnEnde();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// FA-Ende - Verbuchung: Prüfung, ob Serien-Zuordnungen in diesem FA nicht vollständig sind
        /// </summary>
        private void SeriennummernZuordnungValidateOnEnde()
        {
            // Init creates SerienNummerZuordnung, so it exists here. It is read for this order and
            // record only if it has not been read yet.
            if (!SerienNummerZuordnung.ReadDone)
            {
                SerienNummerZuordnung.Read(BelegHandle, SernrZuordnungEngine.AufrufModi.RueckmeldungBearbeiten, 
                    RueckmeldungsHandle);
            }

            // This step only warns: errors or warnings from Validate add warning 49238, and the
            // write goes on.
            if (SerienNummerZuordnung.ZuordnungenErforderlich)
            {
                // Validieren 
                SerienNummerZuordnung.Validate(false);

                // Hat Validieren zu Erros oder Warnings geführt? Dann Info-Meldung ausgeben
                if (SerienNummerZuordnung.Errors.Count > 0 || SerienNummerZuordnung.Warnings.Count > 0)
                {
                    Errors.AppendWarning(49238, "Die Seriennummernzuordnung ist nicht vollständig. Es wurde entweder keine oder eine unvollständige Zuordnung der Materialseriennummern zu den Baugruppenseriennummern vorgenommen");
                }
            }
        }

        /// <summary>
        /// Deletes the order's Fertigung dispo rows of the Verschnitt, Entnahme, Zugang and
        /// Stueckliste types. For these rows BelPosId holds the order handle, as in
        /// DeleteRueckmeldungVerschnittDispoUndo.
        /// </summary>
        private void DispoForFaBelegClear()
        {
            string sql = "DELETE FROM KHKDispoArtikel WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                         " AND BelPosId = " + ConversionHelper.ToString(BelegHandle) +
                         " AND (Type = " + Convert.ToString((int)ArtikelDispo.DispoTypes.FertigungVerschnitt) +
                         " OR Type = " + Convert.ToString((int)ArtikelDispo.DispoTypes.FertigungEntnahme) +
                         " OR Type = " + Convert.ToString((int)ArtikelDispo.DispoTypes.FertigungZugang) +
                         " OR Type = " + Convert.ToString((int)ArtikelDispo.DispoTypes.FertigungStueckliste) +
                         ")";
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Brings the order header in line with its live Fertigmeldungen (Status 0, BatchID 0).
        /// IstMenge becomes the sum of their MengeGut and, when the order is ended, IstEndtermin
        /// becomes the latest DatumZeitEnde. Example: rows with MengeGut 30 ending at 10:00 and 20
        /// ending at 14:00 give IstMenge 50 and IstEndtermin 14:00. With delete true the end state
        /// is always cleared and no cost step runs.
        /// </summary>
        private void FaKopfEndeUpdate(bool delete)
        {
            // On save, any row of the order that is not live (Status not 0 or BatchID not 0) sets
            // IstEnde false, so the order is not closed while batch or failed records exist. Write
            // sees this change to IstEnde afterwards.
            if (delete == false && Mandant.MainDevice.Lookup.RowExists("RueckmeldungID", "KHKPpsRueckmeldungen",
                    "Mandant=" + ConversionHelper.ToString(Mandant.Id) +
                    " AND BelID=" + ConversionHelper.ToString(BelegHandle) +
                    " AND (Status<>0 or BatchID<> 0)"))
            {
                IstEnde = false;
            }

            string sql = "SELECT DatumZeitEnde, Menge, MengeGut, IstEnde FROM KHKPpsRueckmeldungen WITH(Readuncommitted) WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                         " AND BelID = " + ConversionHelper.ToString(BelegHandle) +
                         " AND Typ = " + ConversionHelper.ToString((int)RueckmeldeTyp.Fertigmeldung) +
                         " AND BatchID=0" +
                         " AND Status=0" +
                        " ORDER BY DatumZeitEnde";

            decimal istMenge = 0;
            DateTime datumZeitEnde = DateTime.MinValue;

            using (var recordset = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                Sagede.OfficeLine.Data.GenericReaderBehaviour.OneRowAtTheTime | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
            {
                while (recordset.Read())
                {
                    istMenge += recordset.GetDecimal("MengeGut");

                    // Only non-null end times count, starting from DateTime.MinValue. With no end
                    // times, datumZeitEnde stays DateTime.MinValue and that value is written when
                    // the order is ended.
                    if (recordset.GetNullableDateTime("datumzeitende").HasValue && recordset.GetDateTime("datumzeitende").CompareTo(datumZeitEnde) > 0)
                        datumZeitEnde = recordset.GetDateTime("datumzeitende");
                }
            }

            sql = "UPDATE KHKPpsFaBelege SET IstMenge = " + ConversionHelper.ToString(istMenge, true);

            // When the order is not ended, or on delete, the end date is cleared and IstBeendet
            // set to 0. Otherwise IstBeendet is set to -1 and IstReaktiviert to 0.
            if (IstEnde == false || delete)
            {
                sql = sql + ",IstEndtermin = NULL, IstBeendet = 0";
            }
            else
            {
                sql = sql + ",Istendtermin = " + DateTimeHelper.DateToAdo(datumZeitEnde, true) + ",IstBeendet = -1, IstReaktiviert = 0";
            }

            sql = sql + " WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                  " AND BelID = " + ConversionHelper.ToString(BelegHandle);

            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            // On save, the cost price is recalculated with PpsFaGemeinkostenZuschlagsArt and the
            // Teilfertigmeldung cost setting. A different result replaces EinzelpreisIst, and
            // GesamtpreisIst becomes EinzelpreisIst * MengeGut, for example 12.5 * 8 = 100. Both
            // are written to every row of this RueckmeldungID.
            if (delete == false)
            {
                //Gemeinkosten erneut ermitteln
                decimal eigenKosten = WawiFunctions.GetEinstandspreis(Mandant, BelegHandle, Artikelnummer, AuspraegungsHandle,
                    Convert.ToInt16(Mandant.PropertyManager.PropertiesAllUsers.PpsFaGemeinkostenZuschlagsArt), Mandant.PropertyManager.PropertiesAllUsers.GetPpsTeilfertigmeldungKostenberechnungsArt(1), IstEnde, true);

                if (EinzelpreisIst != eigenKosten)
                {
                    EinzelpreisIst = eigenKosten;
                    GesamtpreisIst = EinzelpreisIst * MengeGut;

                    sql = "UPDATE KHKPpsRueckmeldungen SET IstEinzelpreis=" + ConversionHelper.ToString(EinzelpreisIst, true) +
                          ", IstGesamtpreis = " + ConversionHelper.ToString(GesamtpreisIst, true) +
                          " WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                          " AND RueckmeldungID = " + ConversionHelper.ToString(RueckmeldungsHandle);
                    Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);
                }
            }
        }

        /// <summary>
        /// Updates the article variant's purchase prices after a scrap record. With pricing method
        /// 2, KalkulatorischerEK is set to MittlererEK. With good quantity, LetzterEK becomes
        /// EinstandspreisEinzeln, and with method 1 so does KalkulatorischerEK. Example: method 1
        /// and MengeGut 5 give SET LetzterEK=x,KalkulatorischerEK=x. With MengeGut 0 and a method
        /// other than 2, nothing is written. The row is chosen by article and AuspraegungsHandle.
        /// </summary>
        private void ArtikelstammEinkaufspreiseUpdate()
        {
            string sql = string.Empty;
            int methode = Preise.PreispflegeKalkulatorischerEKPreis(Mandant, Artikelnummer);

            if (methode == 2) // Mittlerer Wert
            {
                sql = "UPDATE KHKArtikelVarianten SET KalkulatorischerEK = MittlererEK";
            }

            if (MengeGut > 0)
            {
                // The statement is started or extended, depending on whether the method 2 part was
                // added.
                sql = sql == string.Empty ? "UPDATE KHKArtikelVarianten SET LetzterEK=" + ConversionHelper.ToString(EinstandspreisEinzeln, true) : sql + ",LetzterEK=" + ConversionHelper.ToString(EinstandspreisEinzeln, true);

                if (methode == 1)
                {
                    sql = sql + ",KalkulatorischerEK=" + ConversionHelper.ToString(EinstandspreisEinzeln, true);
                }
            }

            if (sql != string.Empty)
            {
                Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql + " WHERE Mandant=" + ConversionHelper.ToString(Mandant.Id) +
                    " AND Artikelnummer=" + SqlStrings.ToSqlString(Artikelnummer) + " AND AuspraegungID=" + ConversionHelper.ToString(AuspraegungsHandle));
            }
        }

        /// <summary>
        /// Sets the order header's start from the earliest DatumZeitStart of all its records, live
        /// or batch. When none is left, as after the last record is deleted, IstBegonnen is reset
        /// and IstStarttermin becomes NULL.
        /// </summary>
        private void FaBelegStartUpdate()
        {
            string sql = "SELECT min(DatumZeitStart) as DatumZeitStart FROM KHKPpsRueckmeldungen WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                         " AND BelID = " + Convert.ToString(BelegHandle);

            using (Sagede.OfficeLine.Data.IGenericReader recordset = Mandant.MainDevice.GenericConnection.ExecuteReader(sql))
            {
                // The MIN aggregate returns one row even when no record matches, so the result of
                // Read is not checked.
                recordset.Read();

                var cmd = Mandant.MainDevice.GenericConnection.CreateSqlStringCommand("UPDATE KHKPpsFaBelege SET IstBegonnen = @istBegonnen, IstStarttermin = @istStarttermin WHERE Mandant = @mandantId AND BelID = @belegId");

                if (recordset.GetNullableDateTime("DatumZeitStart").HasValue)
                {
                    cmd.AppendInParameter("istBegonnen", typeof(Int16), ConversionHelper.ToDBBoolean(true));
                    cmd.AppendInParameter("istStarttermin", typeof(System.DateTime), recordset.GetDateTime("DatumZeitStart"));
                }
                else
                {
                    cmd.AppendInParameter("istBegonnen", typeof(Int16), ConversionHelper.ToDBBoolean(false));
                    cmd.AppendInParameter("istStarttermin", typeof(System.DateTime), DBNull.Value);
                }

                cmd.AppendInParameter("mandantId", typeof(Int16), Mandant.Id);
                cmd.AppendInParameter("belegId", typeof(int), BelegHandle);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Recomputes the actual values of the order position from its live records (Status 0,
        /// BatchID 0), summing by this record's RueckmeldungTyp. Material, Verschnitt,
        /// Fremdfertigung and Werkzeug sum quantities and prices; Arbeitsplatz sums cost totals
        /// split by IstRuesten. For Arbeitsplatz and Fremdfertigung it also sums hours as Ruest-
        /// and Stueckzeit, sets the start and end dates, and marks the position ended when a
        /// non-setup record has IstEnde. Only active positions are updated.
        /// </summary>
        private void FaPositionUpdate()
        {
            var sb = new StringBuilder(800);

            if (BelegPositionsHandle == 0)
            {
                return;
            }

            string sql = "SELECT BelPosID" +
                         ", DatumZeitStart" +
                         ", DatumZeitEnde" +
                         ", Menge" +
                         ", IstGesamtpreis" +
                         ", MengeGut" +
                         ", IstRuesten" +
                         ", IstApkostenRuestenGes" +
                         ", IstLokostenRuestenGes" +
                         ", IstApkostenBetriebGes" +
                         ", IstLokostenBetriebGes" +
                         ", Arbeitsplatznummer" +
                         ", Mitarbeiternummer" +
                         ", IstEnde" +
                         ", Status" +
                         ", BatchID" +
                         " FROM KHKPpsRueckmeldungen" +
                         " WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                         " AND BelID = " + Convert.ToString(BelegHandle) +
                         " AND BelPosID = " + Convert.ToString(BelegPositionsHandle) +
                         " ORDER BY DatumZeitStart";

            //Werte für FA-Position ermitteln
            DateTime startTermin = DateTime.MinValue;
            decimal masch = 0;
            decimal masch1 = 0;
            decimal arbeitAufRuesten = 0;
            decimal lohnAufRuesten = 0;
            decimal arbeitAufBetrieb = 0;
            decimal lohnAufBetrieb = 0;
            decimal ardurRuesten = 0;
            decimal ardurBetrieb = 0;
            bool beendet = false;
            DateTime dztEnde = DateTime.MinValue;

            using (var recordset = Mandant.MainDevice.GenericConnection.OpenRecordset(sql, false))
            {
                // The start date comes from the first row by DatumZeitStart, before the live
                // filter, so a batch or failed row can supply it.
                if (recordset.EOF == false && (RueckmeldungTyp == RueckmeldeTyp.Arbeitsplatz | RueckmeldungTyp == RueckmeldeTyp.Fremdfertigung))
                {
                    startTermin = recordset.GetDateTime("DatumZeitStart");
                }

                while (recordset.EOF == false)
                {
                    // id marks a live row. Other rows are read but add to no total.
                    bool id = (recordset.GetInt16("Status") == 0 && recordset.GetInt32("BatchID") == 0);

                    switch (RueckmeldungTyp)
                    {
                        case RueckmeldeTyp.Material:
                            if (id)
                            {
                                masch += recordset.GetDecimal("Menge");
                                masch1 += recordset.GetDecimal("IstGesamtpreis");
                            }
                            break;

                        case RueckmeldeTyp.Verschnitt:
                            if (id)
                            {
                                // Verschnitt and Arbeitsplatz sum MengeGut; the other types sum
                                // Menge.
                                masch += recordset.GetDecimal("Mengegut");
                                masch1 += recordset.GetDecimal("IstGesamtpreis");
                            }
                            break;

                        case RueckmeldeTyp.Arbeitsplatz:
                            if (id)
                            {
                                masch += recordset.GetDecimal("Mengegut");

                                if (recordset.GetDBBoolean("IstRuesten"))
                                {
                                    arbeitAufRuesten += recordset.GetDecimal("IstApkostenRuestenGes");
                                    lohnAufRuesten += recordset.GetDecimal("IstLokostenRuestenGes");
                                }
                                else
                                {
                                    arbeitAufBetrieb += recordset.GetDecimal("IstApkostenBetriebGes");
                                    lohnAufBetrieb += recordset.GetDecimal("IstLokostenBetriebGes");
                                }
                            }
                            break;

                        case RueckmeldeTyp.Fremdfertigung:
                            if (id)
                            {
                                masch += recordset.GetDecimal("Menge");
                                masch1 += recordset.GetDecimal("IstGesamtpreis");
                            }
                            break;

                        case RueckmeldeTyp.Werkzeug:
                            if (id)
                            {
                                masch += recordset.GetDecimal("Menge");
                                masch1 += recordset.GetDecimal("IstGesamtpreis");
                            }
                            break;
                    }

                    if ((RueckmeldungTyp == RueckmeldeTyp.Arbeitsplatz || RueckmeldungTyp == RueckmeldeTyp.Fremdfertigung) && id)
                    {
                        // The single & evaluates both checks. Rows without both times add no hours
                        // and do not affect the end date or the ended flag. Example: a setup row
                        // from 08:00 to 10:00 and a production row from 10:00 to 14:00 with
                        // IstEnde and a 30 minute pause give IstRuestzeit 2, IstStueckzeit 3.5, an
                        // ended position and IstEndtermin 14:00.
                        if (recordset.GetNullableDateTime("DatumZeitStart").HasValue & recordset.GetNullableDateTime("DatumZeitEnde").HasValue)
                        {
                            //Zeiten und Kosten für Arbeitsplatzrückmeldung ermitteln
                            decimal ardur = Convert.ToDecimal(recordset.GetDateTime("DatumZeitEnde").Subtract(recordset.GetDateTime("DatumZeitStart")).TotalHours);

                            //Pausenabzug berücksichtigen, falls Mitarbeiter bzw. Arbeitsplatz für Pausenabzug festgelegt ist
                            if (RueckmeldungTyp == RueckmeldeTyp.Arbeitsplatz && Mandant.MainDevice.Lookup.GetBoolean("Pausenabzug", "KHKPpsArbeitsplaetze",
                                    "Mandant = " + Convert.ToString(Mandant.Id) +
                                    " AND Arbeitsplatznummer = " + SqlStrings.ToSqlString(recordset["Arbeitsplatznummer"])) && MitPausenabzug)
                            {
                                // A pause applies only to Arbeitsplatz rows, when the row's
                                // workplace has Pausenabzug and this instance's MitPausenabzug is
                                // set. Tools.PauseGet is asked per row, and its result is divided
                                // by 60 like Pause elsewhere.
                                decimal pause = Tools.PauseGet(Mandant, recordset.GetString("Mitarbeiternummer"), recordset.GetString("Arbeitsplatznummer"),
                                    recordset.GetDateTime("DatumZeitStart"), recordset.GetDateTime("datumzeitende"), 2);
                                    
                                ardur -= pause / 60;
                            }

                            if (recordset.GetDBBoolean("IstRuesten"))
                            {
                                ardurRuesten += ardur;
                            }
                            else
                            {
                                ardurBetrieb += ardur;
                                // Only production rows can end the position; a setup row with
                                // IstEnde does not.
                                if (recordset.GetDBBoolean("IstEnde"))
                                {
                                    beendet = true;
                                }
                            }

                            //Dzt Ende ermitteln 
                            if (dztEnde.CompareTo(recordset.GetDateTime("datumzeitende")) < 0)
                            {
                                dztEnde = recordset.GetDateTime("datumzeitende");
                            }
                        }
                    }

                    recordset.MoveNext();
                }
            }

            // Only the types in the switch add SET columns. The end date column is appended for
            // every type.
            sb.Append(" UPDATE KHKPpsFaBelegePositionen SET ");

            switch (RueckmeldungTyp)
            {
                case RueckmeldeTyp.Material:
                case RueckmeldeTyp.Verschnitt:
                case RueckmeldeTyp.Werkzeug:
                    sb.Append("IstMenge = @istMenge, IstGesamtpreis = @istGesamtpreis");
                    break;

                case RueckmeldeTyp.Arbeitsplatz:
                    sb.Append("IstMenge = @istMenge, IstArbeitsplatzkostenRuesten = @istArbeitsplatzkostenRuesten, IstLohnkostenRuesten = @istLohnkostenRuesten" +
                               ", IstArbeitsplatzkostenBetrieb = @istArbeitsplatzkostenBetrieb, IstLohnkostenbetrieb = @istLohnkostenBetrieb, " +
                               "IstRuestzeit = @istRuestzeit, IstStueckzeit = @istStueckzeit, IstStarttermin = @istStartTermin");
                    break;

                case RueckmeldeTyp.Fremdfertigung:
                    sb.Append("IstMenge = @istMenge, IstGesamtpreis = @istGesamtpreis, " +
                               "IstRuestzeit = @istRuestzeit, IstStueckzeit = @istStueckzeit, " +
                               "IstStarttermin = @istStartTermin");
                    break;
            }

            // An ended position also frees its own resource bookings (clearAll false).
            if (beendet)
            {
                sb.Append(",Istendtermin = @istEndTermin");
                RessourcenbelegungClear(false);
            }
            else
            {
                sb.Append(",Istendtermin = NULL");
            }

            sb.Append(" WHERE Mandant = @mandantId AND BelID = @belegId AND BelPosID = @belegPositionId AND Aktiv = -1");
            var cmd = Mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sb.ToString());

            // All parameters are appended, whatever columns the statement uses.
            cmd.AppendInParameter("istMenge", typeof(decimal), masch);
            cmd.AppendInParameter("istGesamtpreis", typeof(decimal), masch1);
            cmd.AppendInParameter("istArbeitsplatzkostenRuesten", typeof(decimal), arbeitAufRuesten);
            cmd.AppendInParameter("istLohnkostenRuesten", typeof(decimal), lohnAufRuesten);
            cmd.AppendInParameter("istArbeitsplatzkostenBetrieb", typeof(decimal), arbeitAufBetrieb);
            cmd.AppendInParameter("istLohnkostenBetrieb", typeof(decimal), lohnAufBetrieb);
            cmd.AppendInParameter("istRuestzeit", typeof(decimal), ardurRuesten);
            cmd.AppendInParameter("istStueckzeit", typeof(decimal), ardurBetrieb);

            // startTermin and dztEnde stay DateTime.MinValue for types that do not set them, and
            // they go through the helper that chooses between value and DBNull.
            Tools.AppendInParameterOrDbNull(ref cmd, "istStartTermin", typeof(DateTime), startTermin);
            Tools.AppendInParameterOrDbNull(ref cmd, "istEndTermin", typeof(DateTime), dztEnde);

            cmd.AppendInParameter("mandantId", typeof(Int16), Mandant.Id);
            cmd.AppendInParameter("belegId", typeof(int), BelegHandle);
            cmd.AppendInParameter("belegPositionId", typeof(int), BelegPositionsHandle);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes the planned resource bookings of the order: of all positions when clearAll is
        /// true, otherwise only of this position. Without an order handle nothing happens.
        /// </summary>
        private void RessourcenbelegungClear(bool clearAll)
        {
            if (BelegHandle != 0)
            {
                string sql = "DELETE FROM KHKPpsRessourcenbelegung WHERE Mandant=" + ConversionHelper.ToString(Mandant.Id) +
                             " AND BelID=" + ConversionHelper.ToString(BelegHandle);

                if (clearAll == false)
                {
                    sql = sql + " AND BelPosID = " + ConversionHelper.ToString(BelegPositionsHandle);
                }

                Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);
            }
        }

        /// <summary>
        /// Adds a Werkzeug record to its tool master row. StueckzahlProduziert grows by Menge and,
        /// when both times are set, ZeitProduziert grows by the hours between them, without a pause
        /// deduction. Example: 480 plus 20 gives 500, and 08:00 to 10:30 adds 2.5. If the tool row
        /// does not exist, nothing changes. WerkzeugUpdate is the reversing counterpart used by
        /// Delete.
        /// </summary>
        private void SaveRueckmeldungWerkzeug()
        {
            string sql = "SELECT Werkzeugnummer, Mandant, StueckzahlProduziert,ZeitProduziert,ZeitProduziertText FROM KHKPpsWerkzeuge WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                         " AND Werkzeugnummer = " + SqlStrings.ToSqlString(Werkzeugnummer);

            using (Sagede.OfficeLine.Data.IGenericRecordset recordset = Mandant.MainDevice.GenericConnection.OpenRecordset(sql, false))
            {
                if (recordset.EOF == false)
                {
                    recordset["StueckzahlProduziert"] = recordset.GetDecimal("StueckzahlProduziert") + Menge;

                    if (DatumZeitStart.CompareTo(System.DateTime.MinValue) != 0 & DatumZeitEnde.CompareTo(System.DateTime.MinValue) != 0)
                    {
                        recordset["ZeitProduziert"] = Convert.ToDouble(recordset.GetDecimal("ZeitProduziert")) + DatumZeitEnde.Subtract(DatumZeitStart).TotalHours;
                        recordset["ZeitProduziertText"] = Sagede.OfficeLine.Pps.Tool.ZeitKonvertierung.TimeToText(recordset.GetDouble("ZeitProduziert"), Mandant, false, false);
                    }

                    recordset.Update();
                }
            }
        }

        /// <summary>
        /// Spreads this Fertigmeldung's good quantity over the order's open demands, earliest
        /// Liefertermin first, and stores the shares in VerursacherCollection. Nothing happens when
        /// the allocation is manual or no open demand exists. Example: a quantity of 25 and demands
        /// of 10 and 20 give the first 10, leaving 15, and the second 15, after which the loop
        /// stops. Any quantity above the total demand is not stored.
        /// </summary>
        private void VerursacherZuordnungAutomatic()
        {
            // The open demands are read only once per instance; later calls reuse the reduced
            // values.
            if (VerursacherFaCollection.Count == 0)
            {
                VerursacherFaRead();
            }

            var coll = VerursacherFaCollection;

            if (IstVerursacherManuell || coll.Count == 0)
            {
                return;
            }

            decimal menge;

            // Without split positions MengeGut is used, otherwise the quantity of split position
            // "1". Either is converted to the base unit with the article factor and NksBasis.
            if (Split?.Positionen == null || Split.Positionen.Count <= 0)
            {
                menge = ArtikelMengen.Transform(MengeGut, UmrechnungsfaktorLagermengeneinheit, true, NksBasis, 1);
            }
            else
            {
                menge = ArtikelMengen.Transform(Split.Positionen["1"].Menge, UmrechnungsfaktorLagermengeneinheit, true, NksBasis, 1);
            }
            
            // Sortieren nach frühstem Liefertermin
            VerursacherFaCollection.Sort(new TerminInternComparer(false));

            VerursacherCollection.Clear();

            foreach (Verursacher ver in VerursacherFaCollection)
            {
                var add = new Verursacher();
                // Each entry is a copy, so the MengeBasis values in VerursacherFaCollection stay
                // unchanged.
                add.MemberwiseCopyFrom(ver);

                if (menge <= add.MengeBasis)
                {
                    add.MengeBasis = menge;
                    menge = 0;
                }
                else
                {
                    menge -= add.MengeBasis;
                }

                // MengeLager converts the share back to stock units with the same factor.
                add.MengeLager = ArtikelMengen.Transform(add.MengeBasis, UmrechnungsfaktorLagermengeneinheit, false, NksBasis, 1);

                VerursacherCollection.Add(add);

                // A starting quantity of 0 still adds the first demand with MengeBasis 0 before
                // returning.
                if (menge == 0)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Replaces the stored Verursacher links of this record and batch with
        /// VerursacherCollection. Unless IstVerursacherManuell is set, the automatic allocation
        /// runs first; then the old rows are deleted and one row is inserted per entry. With a
        /// manual allocation, the collection is stored as loaded or edited.
        /// </summary>
        private void VerursacherSave()
        {
            if (IstVerursacherManuell == false)
            {
                VerursacherZuordnungAutomatic();
            }

            string sql;
            sql = "DELETE FROM KHKPpsFaBelegeBedarfVerursacher WHERE Mandant=" + Convert.ToString(Mandant.Id) + " " +
                         "AND RueckmeldungID=" + Convert.ToString(RueckmeldungsHandle) + " " +
                         "AND BatchID=" + ConversionHelper.ToString(BatchHandle);
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            foreach (Verursacher ver in VerursacherCollection)
            {
                sql = "INSERT INTO KHKPpsFaBelegeBedarfVerursacher " +
                    "(BelId, RueckmeldungId, BatchId, Verursachertyp, VerursacherID, " +
                    "Mandant, ReferenzId, MengeBasis, MengeLager) " +
                    "VALUES (@beleghandle, @rueckmeldungshandle, @batchhandle, @verursachertyp, @verursacherhandle, " +
                    "@mandant, @referenzhandle, @mengebasis, @mengelager)";

                var cmd = Mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sql);
                cmd.AppendInParameter("beleghandle", typeof(int), BelegHandle);
                cmd.AppendInParameter("rueckmeldungshandle", typeof(int), RueckmeldungsHandle);
                cmd.AppendInParameter("batchhandle", typeof(int), BatchHandle);
                cmd.AppendInParameter("verursachertyp", typeof(Int16), ver.VerursacherTyp);
                cmd.AppendInParameter("verursacherhandle", typeof(int), ver.VerursacherHandle);
                cmd.AppendInParameter("mandant", typeof(Int16), Mandant.Id);
                cmd.AppendInParameter("referenzhandle", typeof(int), ver.ReferenzHandle);
                cmd.AppendInParameter("mengebasis", typeof(decimal), ver.MengeBasis);
                cmd.AppendInParameter("mengelager", typeof(decimal), ver.MengeLager);

                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// First half of editing an existing record. The stored version is loaded into a new
        /// instance, where Load falls back to the newest batch row if no live row exists, and it is
        /// deleted with Delete(false), which undoes its stock bookings and children.
        /// IsInSaveProcess and the serial number engine are handed over. The old
        /// RueckmeldungsHandleVerursacher is taken back, so the edited record keeps its parent
        /// link. Returns false when loading fails.
        /// </summary>
        private bool DeleteRueckmeldung()
        {
            var rmInternal = new RueckmeldungInternal();
            rmInternal.Init(Mandant);

            bool success = false;
            if (rmInternal.Load(RueckmeldungsHandle, 0))
            {
                rmInternal.IsInSaveProcess = IsInSaveProcess; // Feldvalidierung abschalten im Löschprozess beim Ändern einer Rückmeldung 
                rmInternal.SerienNummerZuordnung = SerienNummerZuordnung; // ggfs. erstellte Zuordnung übergeben

                RueckmeldungsHandleVerursacher = rmInternal.RueckmeldungsHandleVerursacher;
                rmInternal.IstExternerAufruf = false;
                success = rmInternal.Delete(false);
                Errors.Add(rmInternal.Errors);
            }

            return success;
        }

        /// <summary>
        /// Saves this record. A new record draws a RueckmeldungsHandle; an existing one is marked
        /// Aendern and its stored version is deleted first. After the Save_Before hook, the
        /// type-specific step books stock and computes costs, and workplace types create child
        /// records through nested Save calls. The record is then added to the batch run. A
        /// top-level call queues behind other savers when sequential saving is on, optionally opens
        /// a transaction and calls the batch run's Save.
        /// </summary>
        internal bool Save(bool withTransaction, bool doFaKopfUpdate)
        {
            Semaphore semaphore = null;
            Errors.Clear();

            IsInSaveProcess = true;
            MitFaKopfUpdate = doFaKopfUpdate;

            // Status is reset, so bits from an earlier attempt do not carry into this one.
            Status = 0;

            if (Mandant == null)
            {
                Errors.AppendError(5044, "Klasse wurde nicht korrekt initialisiert, die Init-Methode wurde nicht aufgerufen! (" + MethodBase.GetCurrentMethod()?.Name + ")");
                // Unlike Load and Delete, this throws a plain Exception.
                throw new Exception("Klasse wurde nicht korrekt initialisiert, die Init-Methode wurde nicht aufgerufen!");
            }

            bool inTransaction = false;

            try
            {
                // Sorry, Fertigungsauftrag ist bereits beendet!
                if (Mandant.MainDevice.Lookup.GetBoolean("IstBeendet", "KHKPpsFaBelege",
                    "Mandant = " + Convert.ToString(Mandant.Id) + " AND BelID = " + Convert.ToString(BelegHandle)))
                {
                    Errors.AppendError(5037, string.Format("Der Fertigungsauftrag {0} ist beendet und kann nicht bebucht werden", BelegHandle));
                    // The catch below handles this exception; a top-level call outside a dialog
                    // then writes the record through SaveBatch.
                    throw new RueckmeldungOfficeLineException(5037, MethodBase.GetCurrentMethod()?.Name);
                }

                // Only the top-level save creates the shared batch run and stock batch. Child
                // saves made during the type-specific step add to these objects.
                if (IstExternerAufruf)
                {
                    // Init recordset batch
                    Globals.RueckmeldungenBatchlauf = new Batchlauf();
                    Globals.RueckmeldungenBatchlauf.Init(Mandant);

                    // Init common Lagerbuchung Batchlauf
                    Globals.LagerbuchungBatchlauf = new LagerbuchungBatchlauf();
                    Globals.LagerbuchungBatchlauf.Initialize(false, true, true, true);
                    Globals.LagerPositionCollection = new Dictionary<string, LagerPositionCollection>();
                }

                // Check save mode !!!
                if (RueckmeldungsHandle == 0)
                {
                    RueckmeldungsHandle = Mandant.MainDevice.GetTan("KHKPpsRueckmeldungen", (short)Mandant.Id);
                }
                else
                {
                    // Reset State
                    StatusBatch = RueckmeldeEngine.StatusBatchEnum.Aendern;

                    // Delete old_ Rueckmeldung
                    if (!DeleteRueckmeldung())
                    {
                        throw new RueckmeldungOfficeLineException(5004);
                    }
                }

                Projektnummer = Tools.ProjektnummerGetFromFa(BelegHandle, Mandant);

                if (Bag == null)
                {
                    Bag = new ParameterBag();
                }

                Bag.ObjectValues["RueckmeldungInternal"] = this;
                Bag.ShortValues["CancelSave"] = 0;

                if (Mandant.ExecuteDCM(Sagede.OfficeLine.Shared.Customizing.DcmDefinitionManager.DcmListId.DcmKFAK_Save_Before,
                        new Helpers.DcmContextParameterBag(Bag)) == false)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_Save_After));
                }

                if (Bag.ExistParameter("CancelSave") && Bag.ShortValues["CancelSave"] != 0)
                {
                    Errors.AppendError(6932, "Abbruch durch externe Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_Save_After));
                }

                switch (RueckmeldungTyp)
                {
                    case RueckmeldeTyp.Material:
                        SaveRueckmeldungArtikelentnahme();
                        break;

                    case RueckmeldeTyp.Verschnitt:
                        SaveRueckmeldungVerschnitt();
                        break;

                    case RueckmeldeTyp.Arbeitsplatz:
                        // Make sure that start / end is set.
                        if (DatumZeitStart == DateTime.MinValue)
                        {
                            DatumZeitStart = DateTime.Today;
                        }

                        if (DatumZeitEnde == DateTime.MinValue)
                        {
                            DatumZeitEnde = DateTime.Today;
                        }

                        // With both times defaulted to today, the duration is zero, so the cost
                        // step works with zero hours.
                        SaveRueckmeldungArbeitsplatz();
                        break;

                    case RueckmeldeTyp.Fertigmeldung:
                        SaveRueckmeldungFertigungmeldung();
                        break;

                    case RueckmeldeTyp.Fremdfertigung:
                        SaveRueckmeldungFremdfertigung();
                        break;

                    case RueckmeldeTyp.Stillstand:
                        SaveRueckmeldungStillstand();
                        break;

                    case RueckmeldeTyp.Kosten:
                        SaveRueckmeldungKosten();
                        break;

                    // Tool records need no preparation here; their counters are updated in Write.
                    case RueckmeldeTyp.Werkzeug:
                        break;

                    default:
                        Errors.AppendError(5932, string.Format("Der Rückmeldungs-Typ {0} ist ungültig ({1})", RueckmeldungTyp, MethodBase.GetCurrentMethod()?.Name));
                        throw new RueckmeldungOfficeLineException(5002, MethodBase.GetCurrentMethod()?.Name);
                }

                if (Bag == null)
                {
                    Bag = new ParameterBag();
                }

                Bag.ObjectValues["RueckmeldungInternal"] = this;
                Bag.ShortValues["CancelSave"] = 0;

                if (Mandant.ExecuteDCM(Sagede.OfficeLine.Shared.Customizing.DcmDefinitionManager.DcmListId.DcmKFAK_Save_After,
                        new Helpers.DcmContextParameterBag(Bag)) == false)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_Save_After));
                }

                if (Bag.ExistParameter("CancelSave") && Bag.ShortValues["CancelSave"] != 0)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_Save_After));
                }

                // Children of this record were already added to the same run during the step
                // above, before their parent.
                Globals.RueckmeldungenBatchlauf.SavedAdd(this);
                // Use2ndConnection is switched on for every call here, but finally switches it off
                // only when withTransaction is true.
                Mandant.MainDevice.Use2ndConnection = true;

                if (IstExternerAufruf)
                {
                    // A value of -1 turns on the queue below, which orders saving through named
                    // semaphores of the multi-user service.
                    if (Mandant.PropertyManager.PropertiesAllUsers.AuftragsbearbeitungSequentielleSpeicherung == -1)
                    {
                        // Mehrfache Rückmeldungsbuchungen verhindern
                        int semaphoreCounter = 0;

                        // Tries "Beleg speichern 1", "2" and so on until one can be acquired. The
                        // counter is this caller's place in the queue.
                        do
                        {
                            semaphoreCounter++;
                            semaphore = Mandant.MultiUserServiceMain.AquireSemaphore("Beleg",
                                "Beleg speichern " + Convert.ToString(semaphoreCounter),
                                SemaphoreLockMode.Until_Process_Ends);
                        } while (semaphore.Failed);

                        // Even while we waited, the semaphore got lost:
                        while (semaphoreCounter > 1)
                        {
                            // Each pass moves one slot down: it waits in 100 ms steps until the
                            // next lower slot is acquired, then releases the one it held. Example:
                            // with slots 1 and 2 busy, a caller gets slot 3, then 2, then 1, and
                            // only then saves.
                            semaphoreCounter--;
                            Semaphore semNew;
                            do
                            {
                                System.Threading.Thread.Sleep(100);
                                semNew = Mandant.MultiUserServiceMain.AquireSemaphore("Beleg",
                                    "Beleg speichern " + Convert.ToString(semaphoreCounter),
                                    SemaphoreLockMode.Until_Process_Ends);
                            } while (semNew.Failed);
                            semaphore.Dispose();
                            semaphore = null;
                            semaphore = semNew;
                            semNew = null;
                        }
                    }

                    if (withTransaction)
                    {
                        // Start transaction on second connection
                        Mandant.MainDevice.Use2ndConnection = true;
                        Mandant.MainDevice.GenericConnection.BeginTransaction();
                        inTransaction = true;
                    }

                    // Only a failed batch save that also reports errors throws. A false result
                    // without errors continues to the commit.
                    if (!Globals.RueckmeldungenBatchlauf.Save() && Globals.RueckmeldungenBatchlauf.Errors != null &&
                        Globals.RueckmeldungenBatchlauf.Errors.Count != 0)
                    {
                        foreach (var savedApplicationStateInfo in Globals.RueckmeldungenBatchlauf.Errors)
                        {
                            Errors.Add(new ApplicationStateInfoItem(
                                savedApplicationStateInfo.Number, savedApplicationStateInfo.Description,
                                MethodBase.GetCurrentMethod()?.Name, ApplicationStateSeverity.Information));
                        }

                        throw new RueckmeldungOfficeLineException(5007);
                    }
                }

                // Commits only when this call opened the transaction.
                if (withTransaction & inTransaction)
                {
                    // Commit transaction on second connection
                    Mandant.MainDevice.GenericConnection.CommitTransaction();
                    inTransaction = false;
                }

                if (Bag == null)
                {
                    Bag = new ParameterBag();
                }

                Bag.ObjectValues["RueckmeldungInternal"] = this;

                // The Save_AfterCommitBatchlauf hook runs after the commit; a failure there goes
                // to the catch like any other.
                if (Mandant.ExecuteDCM(Sagede.OfficeLine.Shared.Customizing.DcmDefinitionManager.DcmListId.DcmKFAK_Save_AfterCommitBatchlauf,
                        new Helpers.DcmContextParameterBag(Bag)) == false)
                {
                    Errors.AppendError(6932, "Abbruch der externen Zusatzfunktion (DCM)");
                    throw new ExecuteDcmOfficeLineException(Enum.GetName(typeof(DcmListId), DcmListId.DcmKFAK_Save_AfterCommitBatchlauf));
                }

                // The shared place collection is dropped after a successful save.
                Globals.LagerPositionCollection = null;
                return true;
            }
            catch (Exception exc)
            {
                // Every exception adds error 5000 with its message here, including
                // RueckmeldungOfficeLineException, which Delete and SaveBatch leave out.
                Errors.AppendError(5000, exc.Message);

                if (withTransaction & inTransaction)
                {
                    // Rollback transaction on second connection
                    Mandant.MainDevice.GenericConnection.RollbackTransaction();
                }

                // A top-level record not entered in a dialog is stored as a batch row, and the
                // method returns SaveBatch's result. A true result here means the batch row was
                // written, not the live save.
                if (IstDialogErfassung == false & IstExternerAufruf)
                {
                    Globals.LagerPositionCollection = null;
                    // Save to Batch table
                    return SaveBatch();
                }

                return false;
            }
            finally
            {
                if (withTransaction)
                {
                    // Stop transaction on second connection
                    Mandant.MainDevice.Use2ndConnection = false;
                }

                // Only top-level calls with sequential saving hold a semaphore. Releasing it lets
                // the next caller in the queue take slot 1.
                if (IstExternerAufruf & semaphore != null)
                {
                    Globals.LagerPositionCollection = null;
                    // Release SQL Binding
                    semaphore.Dispose();
                }
            }
        }

        /// <summary>
        /// Prepares a scrap record. It needs an order and an article (else 5081), reads the article
        /// and picks a stock place. It builds a one-place stock list when none was given and takes
        /// the Verschnitt unit price unless a price is given or manual. It then computes the total
        /// and books the stock receipt for stock-managed articles. Place order: the article default
        /// when none was given and PpsLagerplatzUebernahme(2) returns 2, then the position's
        /// PlatzID, then the article default.
        /// </summary>
        private void SaveRueckmeldungVerschnitt()
        {
            if (BelegHandle == 0 | Artikelnummer == string.Empty)
            {
                throw new RueckmeldungOfficeLineException(5081);
            }

            //Artikeldaten lesen
            int lagerPlatzHandle = 0;
            ArtikelDetailsReadIn(ref lagerPlatzHandle, Artikelnummer);

            //Wenn kein Lagerplatz übergeben wurde, Lagerplatz aus FA-Position, Artikel, las zu ermitteln (IstVariant versucht zuletzt zu lesen)
            if (LagerplatzHandle == 0 && Mandant.PropertyManager.PropertiesAllUsers.PpsLagerplatzUebernahme(2) == 2)
            {
                LagerplatzHandle = lagerPlatzHandle;
            }

            if (LagerplatzHandle == 0)
            {
                LagerplatzHandle = Mandant.MainDevice.Lookup.GetInt32("PlatzID", "KHKPpsFaBelegePositionen", 
                    "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                    " AND BelPosID = " + ConversionHelper.ToString(BelegPositionsHandle), 0);
            }

            if (LagerplatzHandle == 0)
            {
                LagerplatzHandle = lagerPlatzHandle;
            }

            // Damit ein komplexes LAP zugeordnet wird, muss der Wert mitgegeben opder vor dem Rueckmeldungaufruf vorbelegt sein.
            if (LagerplatzHandle != 0 && Lagerplaetze == null)
            {
                // The list is created even for an article without stock management, but then no
                // place is added to it.
                Lagerplaetze = new LagerPositionCollection();

                if (MitLagerfuehrung)
                {
                    var lager = new LagerPosition { PlatzHandle = LagerplatzHandle };
                    lager.Kurzbezeichnung = lager.PlatzHandle == 0 ? "*" : LagerHelper.GetLagerkennung(Mandant, lager.PlatzHandle);
                    lager.Menge = Menge;
                    Lagerplaetze.Add(lager, lager.Kurzbezeichnung);
                    var lagerHandler = new LagerHandler(this);
                    // LagerplatzzuordnungAutoCreate runs after the single place holding the full
                    // Menge has been added.
                    lagerHandler.LagerplatzzuordnungAutoCreate();
                }
            }

            // A price of 0 is looked up unless IstEinzelpreisManuell is set; a manual 0 stays 0.
            if (EinzelpreisIst == 0 && !IstEinzelpreisManuell)
            {
                EinzelpreisIst = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                    (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Verschnitt,
                    Artikelnummer, 0, AuspraegungsHandle);
            }

            GesamtpreisIst = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(Menge, EinzelpreisIst);

            if (MitLagerfuehrung)
            {
                LagerHandler lagerHandler = new LagerHandler(this);
                lagerHandler.LagerzugangBuchen();
            }
        }

        /// <summary>
        /// Prepares a Fertigmeldung; without an order nothing happens. When no Split was handed in,
        /// the split data are read, and if split positions exist, position "1" and its first place
        /// get MengeGut and the given places. With split positions the receipt is booked per split.
        /// Otherwise a place is chosen (given, then order header, then article default), and for
        /// stock-managed articles the receipt is booked if the property read with GetBoolean(50864,
        /// true) is true.
        /// </summary>
        private void SaveRueckmeldungFertigungmeldung()
        {
            if (BelegHandle == 0)
            {
                return;
            }

            // A Split handed in, as SaveRueckmeldungArbeitsplatzFertigmeldung does, is used as it
            // is.
            if (Split == null)
            {
                Split = new Split(Mandant, Artikelnummer, AuspraegungsHandle, RueckmeldungsHandle, BatchHandle);
                Split.SplitDatenRead();

                if (Split.Positionen.Count > 0)
                {
                    var position = Split.Positionen["1"];
                    position.Menge = MengeGut;
                    // Split position "1" and its first place take the whole good quantity.
                    position.Lagerplaetze[0].Menge = MengeGut;

                    if (Lagerplaetze != null)
                    {
                        position.Lagerplaetze = Lagerplaetze;
                    }

                    var lagerHandler = new LagerHandler(this);
                    lagerHandler.LagerplatzzuordnungAutoCreate();
                }
            }

            //Artikeldaten lesen
            int lagerPlatzHandle = 0;
            ArtikelDetailsReadIn(ref lagerPlatzHandle, Artikelnummer);

            if (Split.Positionen.Count > 0)
            {
                LagerHandler lagerHandler = new LagerHandler(this);
                lagerHandler.LagerzugangBuchenSplit();
            }
            else
            {
                //Wenn kein Lagerplatz übergeben wurde, Lagerplatz aus FA-Kopf, Artikel, las zu ermitteln (IstVariant versucht zuletzt zu lesen)
                if (LagerplatzHandle == 0)
                {
                    LagerplatzHandle = Mandant.MainDevice.Lookup.GetInt32("PlatzID",
                        "KHKPpsFaBelege", "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                        " AND BelID = " + ConversionHelper.ToString(BelegHandle), 0);
                }

                if (LagerplatzHandle == 0)
                {
                    LagerplatzHandle = lagerPlatzHandle;
                }

                if (MitLagerfuehrung)
                {
                    // When this property is false, no receipt is booked and the method returns.
                    if (!Mandant.PropertyManager.PropertiesAllUsers.GetBoolean(50864, true))
                    {
                        return;
                    }

                    LagerHandler lagerHandler = new LagerHandler(this);
                    lagerHandler.LagerzugangBuchen();
                }
            }
        }

        /// <summary>
        /// Prepares a downtime record. Order, workplace and downtime number are required, and
        /// nothing is computed unless the downtime reason exists and has IstNachkalkulation.
        /// Kostenart 0 makes it a setup record. For each flagged cost kind, a rate of 0 is read for
        /// the workplace, and the total is computed from the hours between start and end, without a
        /// pause deduction; 09:00 to 10:30 gives 1.5 hours.
        /// </summary>
        private void SaveRueckmeldungStillstand()
        {
            if (BelegHandle == 0 | Arbeitsplatznummer == string.Empty | StillstandNummer == string.Empty)
            {
                return;
            }

            string sql = "SELECT IstNachkalkulation,IstLohnkosten,IstArbeitsplatzkosten,IstZusatzkosten,Kostenart" +
                         " FROM KHKPpsStillstandsbegruendungen WITH(Readuncommitted)" +
                         " WHERE Mandant=" + Convert.ToString(Mandant.Id) +
                         " AND Stillstandnummer = " + SqlStrings.ToSqlString(StillstandNummer);

            bool nachkalkulation;
            bool lohnKosten;
            bool arbeitskosten;
            bool zusatzkosten;

            using (Sagede.OfficeLine.Data.IGenericReader recordset = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                Sagede.OfficeLine.Data.GenericReaderBehaviour.SingleResult | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
            {
                if (recordset.Read())
                {
                    nachkalkulation = recordset.GetDBBoolean("IstNachkalkulation");
                    lohnKosten = recordset.GetDBBoolean("IstLohnkosten");
                    arbeitskosten = recordset.GetDBBoolean("IstArbeitsplatzkosten");
                    zusatzkosten = recordset.GetDBBoolean("IstZusatzkosten");
                    // IstRuesten is overwritten from the downtime reason, whatever the caller set.
                    IstRuesten = recordset.GetInt16("Kostenart") == 0;
                }
                else
                {
                    return;
                }
            }

            if (nachkalkulation == false)
            {
                return;
            }

            // Zusatzkosten are taken from the workplace only when the reason flags them and the
            // caller has not set a value.
            if (zusatzkosten && Zusatzkosten == 0)
            {
                Zusatzkosten = Mandant.MainDevice.Lookup.GetDecimal("Zusatzkosten", "KHKPpsArbeitsplaetze",
                    "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                    " AND Arbeitsplatznummer = " + SqlStrings.ToSqlString(Arbeitsplatznummer), 0);
            }

            var arbeitsplatzzeit = Convert.ToDecimal((DatumZeitEnde - DatumZeitStart).TotalHours);

            if (IstRuesten)
            {
                if (ArbeitsplatzKostenRuestenIst == 0 & arbeitskosten)
                {
                    ArbeitsplatzKostenRuestenIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Arbeitsplatznummer,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.ArbeitsplatzRuesten, 0);
                }

                if (LohnKostenRuestenIst == 0 & lohnKosten)
                {
                    LohnKostenRuestenIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Arbeitsplatznummer,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.LohnRuesten, 0);
                }

                if (arbeitskosten)
                {
                    ArbeitsplatzKostenRuestenGesamtIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(arbeitsplatzzeit, ArbeitsplatzKostenRuestenIst);
                }

                if (lohnKosten)
                {
                    LohnKostenRuestenGesamtIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(arbeitsplatzzeit, LohnKostenRuestenIst);
                }
            }
            else
            {
                if (ArbeitsplatzKostenBetriebIst == 0 & arbeitskosten)
                {
                    ArbeitsplatzKostenBetriebIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Arbeitsplatznummer,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.ArbeitsplatzBetrieb, 0);
                }

                if (LohnKostenBetriebIst == 0 & lohnKosten)
                {
                    LohnKostenBetriebIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Arbeitsplatznummer,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.LohnBetrieb, 0);
                }

                if (arbeitskosten)
                {
                    ArbeitsplatzKostenBetriebGesamtIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(arbeitsplatzzeit, ArbeitsplatzKostenBetriebIst);
                }

                if (lohnKosten)
                {
                    LohnKostenBetriebGesamtIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(arbeitsplatzzeit, LohnKostenBetriebIst);
                }
            }
        }

        /// <summary>
        /// Prepares an external-production record for a position. A manual booking without a price
        /// takes the purchase price of the position's resource and supplier, scaled by the returned
        /// decimals and reduced by a percentage: 1250 with tmpNks 3 gives 12.5, and tmpEkBasis 10
        /// gives 12.5 - 0.125 * 10 = 11.25. A manual booking with a price is divided by the
        /// position's factor (1 if NULL): 30 with factor 2 gives 15. The total is Menge *
        /// EinzelpreisIst.
        /// </summary>
        private void SaveRueckmeldungFremdfertigung()
        {
            if (BelegHandle == 0 | BelegPositionsHandle == 0)
            {
                return;
            }

            int tmpNks = 1;

            string sql = "SELECT Ressourcenummer,AuspraegungID,Fremdfertiger,Umrechnungsfaktor FROM KHKPpsFaBelegePositionen WITH(ReadUncommitted) WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                         " AND BelID = " + Convert.ToString(BelegHandle) + " AND BelPosID = " + Convert.ToString(BelegPositionsHandle);
            using (Sagede.OfficeLine.Data.IGenericReader recordset = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                Sagede.OfficeLine.Data.GenericReaderBehaviour.SingleResult | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
            {
                // The position row is expected to exist; the result of Read is not checked.
                recordset.Read();

                if (EinzelpreisIst == 0 & IstManuellGebucht)
                {
                    decimal tmpEkEinzel = 0;
                    decimal tmpEkBasis = 0;

                    Preise.GetEKEinzelpreis(Mandant, recordset.GetString("RessourceNummer"), recordset.GetInt32("AuspraegungId"),
                        recordset.GetString("Fremdfertiger"), Convert.ToDecimal(Menge), ref tmpEkEinzel, ref tmpEkBasis, ref tmpNks);

                    EinzelpreisIst = tmpEkEinzel;

                    // A tmpNks of 1 or less gives the divisor 1; otherwise the divisor is 10 to
                    // the power tmpNks - 1, rounded to an integer.
                    int stellen = (tmpNks <= 1 ? 1 : Convert.ToInt32(Math.Round(Math.Pow(10, (tmpNks - 1)))));
                    EinzelpreisIst /= stellen;

                    if (tmpEkBasis > 0)
                    {
                        EinzelpreisIst = EinzelpreisIst - (EinzelpreisIst / 100) * tmpEkBasis;
                    }
                }
                else
                {
                    if (IstManuellGebucht)
                    {
                        decimal tmpUmrechnungsfaktor = ((!(recordset.GetNullableDecimal("Umrechnungsfaktor") is null)) ? recordset.GetDecimal("Umrechnungsfaktor") : 1);
                        EinzelpreisIst /= tmpUmrechnungsfaktor;
                    }
                }
            }

            GesamtpreisIst = decimal.Multiply(Menge, EinzelpreisIst);
            // With CreateRueckmeldungenSubAuto false the method stops here, after the price is
            // set.
            if (CreateRueckmeldungenSubAuto == false)
            {
                return;
            }

            sql = "SELECT * FROM KHKPpsFaBelegePositionen WITH(Readuncommitted) WHERE Mandant = " + Convert.ToString(Mandant.Id) + " AND BelID = " + Convert.ToString(BelegHandle) +
                  " AND BelPosIDAP = " + Convert.ToString(BelegPositionsHandle) + " ORDER BY Position";
            // Children come from positions whose BelPosIDAP is this position. Only the first row's
            // Aktiv decides whether material and tool children are created. The completion child
            // is tried in either case, with no workplace source for its costs.
            using (var recordset = Mandant.MainDevice.GenericConnection.OpenRecordset(sql, false))
            {
                if (recordset.EOF == false && recordset.GetDBBoolean("Aktiv"))
                {
                    SaveRueckmeldungArbeitsplatzMaterial(recordset);
                    SaveRueckmeldungArbeitsplatzWerkzeug(recordset);
                }

                SaveRueckmeldungArbeitsplatzFertigmeldung(null);
            }
        }

        /// <summary>
        /// A cost record needs an order and a position, and it only gets its total from Menge and
        /// EinzelpreisIst.
        /// </summary>
        private void SaveRueckmeldungKosten()
        {
            if (BelegHandle == 0 | BelegPositionsHandle == 0)
            {
                return;
            }

            GesamtpreisIst = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(Menge, EinzelpreisIst);
        }

        /// <summary>
        /// Computes the workplace record's hours after the pause and its four cost values. A Pause
        /// of 0 is filled from Tools.PauseGet when a pause flag and MitPausenabzug are set, and it
        /// is subtracted once: 08:00 to 12:00 with Pause 30 gives 3.5 hours. Rates of 0 are looked
        /// up for setup or production; the wage comes from the employee when one is set. The totals
        /// are scaled by ArbeitsplatzAnteilFaktor and LohnanteilFaktor.
        /// </summary>
        private void SaveRueckmeldungArbeitsplatzPausenAndPreiseGet()
        {
            // Verbrauch neu ermitteln
            decimal ardur = new decimal((DatumZeitEnde - DatumZeitStart).TotalHours);

            if (Arbeitsplatznummer != string.Empty)
            {
                // MitPausenAbzugArbeitsplatz keeps its previous value when no workplace is set.
                // Tool children created later read it.
                MitPausenAbzugArbeitsplatz = Mandant.MainDevice.Lookup.GetBoolean("Pausenabzug", "KHKPpsArbeitsplaetze",
                    "Mandant = " + ConversionHelper.ToString(Mandant.Id) + " AND Arbeitsplatznummer = " + SqlStrings.ToSqlString(Arbeitsplatznummer), false);
            }

            // Without an employee, the employee flag copies the workplace flag; otherwise it comes
            // from the employee's Pausenabzug.
            bool mitPausenabzugMitarbeiter = Mitarbeiternummer == string.Empty ? MitPausenAbzugArbeitsplatz :
                Mandant.MainDevice.Lookup.GetBoolean("Pausenabzug", "KHKMitarbeiter",
                    "Mandant = " + ConversionHelper.ToString(Mandant.Id) + " AND Nummer = " + SqlStrings.ToSqlString(Mitarbeiternummer), false);

            //Pausenabzug ermitteln, falls Arbeitsplatz- bzw. Mitarbeiter-Vorgabe vorhanden und noch nicht in Pause übergeben
            // Pausenabzugsminuten sind als Integer in dieses Feld zu schreiben, da in die DB ein leerer String eingetragen ist
            if (Pause == 0 & (MitPausenAbzugArbeitsplatz | mitPausenabzugMitarbeiter) && MitPausenabzug)
            {
                Pause = Tools.PauseGet(Mandant, Mitarbeiternummer, Arbeitsplatznummer, DatumZeitStart, DatumZeitEnde, 2);
            }
            
            //Prüfen, ob Pausenabzug des Mitarbeiters, falls vorhanden und ausgefüllt, möglich ist
            if (MitPausenAbzugArbeitsplatz & MitPausenabzug)
            {
                ardur -= Pause / 60;
            }

            else if (mitPausenabzugMitarbeiter & MitPausenabzug)
            {
                ardur -= Pause / 60;
            }

            if (IstRuesten)
            {
                //Einzelpreise ggf. ermitteln, falls Kosten bei Einstellung ermittelt werden sollen
                if (ArbeitsplatzKostenRuestenIst == 0)
                {
                    ArbeitsplatzKostenRuestenIst = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                        (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Arbeitsplatznummer,
                        (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.ArbeitsplatzRuesten, 0);
                }

                if (LohnKostenRuestenIst == 0)
                {
                    // Without an employee, the wage rate comes from the workplace, and only when
                    // LohnKostenArbeitsplatzGet is set; otherwise it stays 0.
                    if (Mitarbeiternummer == string.Empty)
                    {
                        if (LohnKostenArbeitsplatzGet)
                        {
                            LohnKostenRuestenIst = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                                (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Arbeitsplatznummer,
                                (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.LohnRuesten, 0);
                        }
                    }
                    else
                    {
                        LohnKostenRuestenIst =
                            Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz,
                            Mitarbeiternummer,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.MitarbeiterKosten, 0);
                    }
                }

                // With the default factor 1 from Clear, the total is unchanged; a factor of 0.5
                // halves it.
                ArbeitsplatzKostenRuestenGesamtIst =
                    Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(ardur, ArbeitsplatzKostenRuestenIst) * ArbeitsplatzAnteilFaktor;

                LohnKostenRuestenGesamtIst =
                    Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(ardur, LohnKostenRuestenIst) * LohnanteilFaktor;
            }
            else
            {
                //Einzelpreise ggf. ermitteln, falls Kosten bei Einstellung ermittelt werden sollen
                if (ArbeitsplatzKostenBetriebIst == 0)
                {
                    ArbeitsplatzKostenBetriebIst =
                        Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Arbeitsplatznummer,
                            (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.ArbeitsplatzBetrieb, 0);
                }

                if (LohnKostenBetriebIst == 0)
                {
                    if (Mitarbeiternummer == string.Empty)
                    {
                        if (LohnKostenArbeitsplatzGet)
                        {
                            LohnKostenBetriebIst =
                                Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                                    (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Arbeitsplatznummer,
                                    (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.LohnBetrieb, 0);
                        }
                    }
                    else
                    {
                        LohnKostenBetriebIst =
                            Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                                (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Arbeitsplatz, Mitarbeiternummer,
                                (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaEigenkostenArt.MitarbeiterKosten, 0);
                    }
                }

                ArbeitsplatzKostenBetriebGesamtIst =
                    Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(ardur, ArbeitsplatzKostenBetriebIst) * ArbeitsplatzAnteilFaktor;

                LohnKostenBetriebGesamtIst =
                    Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(ardur, LohnKostenBetriebIst) * LohnanteilFaktor;
            }
        }

        /// <summary>
        /// Prepares a workplace record; an order and a workplace or employee are required (else
        /// 5071). After the cost step, when CreateRueckmeldungenSubAuto is set and a position
        /// exists, the active positions attached to it (BelPosIDAP) are read in Position order.
        /// They produce material, scrap and tool children. A completion child is then tried with
        /// this record as cost source, even when no attached positions exist.
        /// </summary>
        private void SaveRueckmeldungArbeitsplatz()
        {
            if (BelegHandle == 0 | (Arbeitsplatznummer == string.Empty & Mitarbeiternummer == string.Empty))
            {
                throw new RueckmeldungOfficeLineException(5071);
            }

            SaveRueckmeldungArbeitsplatzPausenAndPreiseGet();

            if (CreateRueckmeldungenSubAuto == false)
            {
                return;
            }

            string sql = "SELECT * FROM KHKPpsFaBelegePositionen WITH(Readuncommitted) " +
                            "WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                            " AND BelID = " + Convert.ToString(BelegHandle) +
                            " AND BelPosIDAP = " + Convert.ToString(BelegPositionsHandle) +
                            " AND Aktiv = -1 " +
                            " ORDER BY Position";

            using (Sagede.OfficeLine.Data.IGenericRecordset recordset = Mandant.MainDevice.GenericConnection.OpenRecordset(sql, false))
            {
                if (BelegPositionsHandle != 0)
                {
                    if (recordset.EOF == false)
                    {
                        SaveRueckmeldungArbeitsplatzMaterial(recordset);
                        SaveRueckmeldungArbeitsplatzVerschnitt(recordset);
                        SaveRueckmeldungArbeitsplatzWerkzeug(recordset);
                    }
                    SaveRueckmeldungArbeitsplatzFertigmeldung(this);
                }
            }
        }

        /// <summary>
        /// Moves the recordset to the last workplace-type row (AP, FF or AG) by walking back from
        /// the end; if there is none, it stays on the last row. Returns false only for an empty
        /// recordset. Example: rows MA, AP, MA, WZ end on the AP row.
        /// </summary>
        private static bool FaPositionGotoLast(Sagede.OfficeLine.Data.IGenericRecordset recordset)
        {
            if (recordset.EOF | recordset.BOF)
            {
                return false;
            }

            recordset.MoveLast();

            bool found = false;
            do
            {
                // The single | reads RessourceTyp three times per row.
                if (recordset.GetString("RessourceTyp") == "AP" | recordset.GetString("RessourceTyp") == "FF" | recordset.GetString("RessourceTyp") == "AG")
                {
                    found = true;
                    break;
                }
                recordset.MovePrevious();
            } while (recordset.BOF == false);

            if (found == false)
            {
                recordset.MoveLast();
            }

            return true;
        }

        /// <summary>
        /// Creates the Fertigmeldung child that a workplace or external-production record produces
        /// on the last active operation of the order. It runs only with MaterialZugangArt
        /// BeiRueckmeldungAufLetzenArbeitsgang, and when there is good quantity, or no good
        /// quantity but an end message outside setup. The child takes this record's end time as
        /// start and end, its quantities, the order's article, this record's stock places and
        /// split, and cost totals from the workplace source. It is saved with a header update.
        /// </summary>
        private void SaveRueckmeldungArbeitsplatzFertigmeldung(RueckmeldungInternal rueckmeldungInternalArbeitsplatz)
        {
            // Example: MengeGut 0 with IstEnde true and IstRuesten false passes; MengeGut 0 with
            // IstEnde false returns.
            if (MaterialZugangArt != RueckmeldeEngine.MaterialZugangArten.BeiRueckmeldungAufLetzenArbeitsgang ||
                MengeGut == 0 && (!IstEnde || IstRuesten))
            {
                return;
            }

            //Prüfen ob letzter Arbeitsgang
            string sql = "SELECT Ressourcetyp, BelPosID FROM KHKPpsFABelegePositionen" +
                      " WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                      " AND BelID = " + Convert.ToString(BelegHandle) +
                      " AND Aktiv=-1" +
                      " ORDER BY Position";

            using (Sagede.OfficeLine.Data.IGenericRecordset recordsetP = Mandant.MainDevice.GenericConnection.OpenRecordset(sql, false))
            {
                // A completion follows only when the last operation row of the order is this
                // record's position.
                if (FaPositionGotoLast(recordsetP) == false || recordsetP.GetInt32("BelPosId") != BelegPositionsHandle)
                {
                    return;
                }
            }

            if (MaterialZugangArt != RueckmeldeEngine.MaterialZugangArten.BeiRueckmeldungAufLetzenArbeitsgang)
            {
                return;
            }

            var rm = new RueckmeldungInternal();
            rm.Init(Mandant);
            rm.RueckmeldungTyp = RueckmeldeTyp.Fertigmeldung;
            rm.BelegHandle = BelegHandle;
            rm.DatumZeitStart = DatumZeitEnde;
            rm.DatumZeitEnde = DatumZeitEnde;

            // A setup record or FertigmeldungDoNotEnd keeps the child from ending the order.
            if (IstRuesten || FertigmeldungDoNotEnd)
            {
                rm.IstEnde = false;
            }
            else
            {
                rm.IstEnde = IstEnde;
            }

            rm.Menge = Menge;
            rm.MengeGut = MengeGut;
            rm.Mitarbeiternummer = Mitarbeiternummer;
            // The child points back to this record, so deleting this record deletes the child
            // through DeleteChildRueckmeldungen.
            rm.RueckmeldungsHandleVerursacher = RueckmeldungsHandle;
            rm.ParentRueckmeldungInternal = this;

            sql = "SELECT Artikelnummer, Auspraegungid FROM KHKPpsFaBelege WITH(ReadUncommitted) WHERE Mandant = " + Convert.ToString(Mandant.Id) + " AND BelID = " + Convert.ToString(BelegHandle);
            using (Sagede.OfficeLine.Data.IGenericReader fertigungRecordset = Mandant.MainDevice.GenericConnection.ExecuteReader(sql,
                Sagede.OfficeLine.Data.GenericReaderBehaviour.SingleResult | Sagede.OfficeLine.Data.GenericReaderBehaviour.SequentialAccess))
            {
                fertigungRecordset.Read();
                rm.Artikelnummer = fertigungRecordset.GetString("Artikelnummer");
                rm.AuspraegungsHandle = fertigungRecordset.GetInt32("AuspraegungId");
            }

            rm.LagerplatzHandle = LagerplatzHandle;

            // The places move to the child: it gets the same entries in a new collection, and this
            // record's list is cleared and set to null.
            if (rm.Lagerplaetze == null && Lagerplaetze  != null && Lagerplaetze.Count > 0)
            {
                rm.Lagerplaetze = new LagerPositionCollection();
                foreach (LagerPosition tmpLp in Lagerplaetze)
                {
                    rm.Lagerplaetze.Add(tmpLp);
                }

                // Lagerplatzbelegung löschen
                Lagerplaetze.Clear();
                Lagerplaetze = null;
            }

            rm.MandantenJahr = MandantenJahr;

            // rm.BelegPositionsHandle was not set and is 0, so this looks up the entry stored
            // under key "0".
            if (Globals.LagerPositionCollection != null && Globals.LagerPositionCollection.ContainsKey(Convert.ToString(rm.BelegPositionsHandle)))
            {
                rm.Lagerplaetze = Globals.LagerPositionCollection[Convert.ToString(rm.BelegPositionsHandle)];
            }

            rm.Split = Split;

            // SaveRueckmeldungFremdfertigung passes null; in that case the child keeps its own
            // cost values.
            if (!(rueckmeldungInternalArbeitsplatz is null))
            {
                rm.ArbeitsplatzKostenBetriebGesamtIst = rueckmeldungInternalArbeitsplatz.ArbeitsplatzKostenBetriebGesamtIst;
                rm.ArbeitsplatzKostenRuestenGesamtIst = rueckmeldungInternalArbeitsplatz.ArbeitsplatzKostenRuestenGesamtIst;
                rm.LohnKostenBetriebGesamtIst = rueckmeldungInternalArbeitsplatz.LohnKostenBetriebGesamtIst;
                rm.LohnKostenRuestenGesamtIst = rueckmeldungInternalArbeitsplatz.LohnKostenRuestenGesamtIst;
                rm.Arbeitsplatznummer = rueckmeldungInternalArbeitsplatz.Arbeitsplatznummer;
            }

            rm.IstExternerAufruf = false;
            rm.Save(false, true);
        }

        /// <summary>
        /// Creates a tool child for each WZ row after the last workplace-type row, walking back
        /// from the end. The tool master gives the price, one-off or per piece: 2.5 per piece and
        /// Menge 40 give 100, while a one-off 2.5 stays 2.5. The tool's counters and hours are
        /// updated directly here, and the child is saved with SaveWerkzeug false.
        /// </summary>
        private void SaveRueckmeldungArbeitsplatzWerkzeug(Sagede.OfficeLine.Data.IGenericRecordset recordsetPositionen)
        {
            if (recordsetPositionen.EOF || Menge == 0)
            {
                return;
            }

            //An das Ende des Recordsets springen
            recordsetPositionen.MoveLast();

            // The loop stops at the first AP, FF or AG row from the end, or at BOF, so only
            // resources listed after the last operation-type row are handled.
            while (recordsetPositionen.BOF == false &&
                   recordsetPositionen.GetString("RessourceTyp") != "AP" &&
                   recordsetPositionen.GetString("RessourceTyp") != "FF" &&
                    recordsetPositionen.GetString("RessourceTyp") != "AG")
            {
                if (recordsetPositionen.GetString("RessourceTyp") == "WZ")
                {
                    var rm = new RueckmeldungInternal();
                    rm.Init(Mandant);
                    rm.RueckmeldungTyp = RueckmeldeTyp.Werkzeug;
                    rm.BelegHandle = BelegHandle;
                    rm.BelegPositionsHandle = recordsetPositionen.GetInt32("BelPosId");
                    rm.Werkzeugnummer = recordsetPositionen.GetString("RessourceNummer");
                    rm.DatumZeitStart = DatumZeitStart;
                    rm.DatumZeitEnde = DatumZeitEnde;
                    rm.Menge = Menge;
                    // Keeps Write from adding the counters again for this child.
                    rm.SaveWerkzeug = false;
                    rm.Pause = Pause;
                    rm.Arbeitsplatznummer = Arbeitsplatznummer;
                    rm.MitPausenabzug = MitPausenabzug;
                    rm.ParentRueckmeldungInternal = this;

                    // Werkzeugstammdaten lesen
                    string sql = "SELECT Werkzeugnummer, Mandant, KalkulatorischeKosten, IstKalkKostenProStueck, StueckzahlProduziert, ZeitProduziert, ZeitProduziertText FROM KHKPpsWerkzeuge WHERE Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                         " AND Werkzeugnummer = " + SqlStrings.ToSqlString(rm.Werkzeugnummer);

                    using (Sagede.OfficeLine.Data.IGenericRecordset recordset = Mandant.MainDevice.GenericConnection.OpenRecordset(sql, false))
                    {
                        rm.IstEinmalpreis = !recordset.GetDBBoolean("IstKalkKostenProStueck");
                        rm.EinzelpreisIst = recordset.GetDecimal("KalkulatorischeKosten");
                        rm.GesamtpreisIst = rm.IstEinmalpreis ? rm.EinzelpreisIst : rm.EinzelpreisIst * rm.Menge;

                        recordset["StueckzahlProduziert"] = recordset.GetDecimal("StueckzahlProduziert") + rm.Menge;

                        // The hours come from the parent's times. The pause uses
                        // MitPausenAbzugArbeitsplatz as set by
                        // SaveRueckmeldungArbeitsplatzPausenAndPreiseGet, with the same two-step
                        // sign adjustment as in WerkzeugUpdate.
                        decimal ardur = new decimal((rm.DatumZeitEnde - rm.DatumZeitStart).TotalHours);

                        // Pausenabzug zeitanteilig ermitteln
                        if (MitPausenAbzugArbeitsplatz & MitPausenabzug)
                        {
                            if (ardur > 0)
                            {
                                ardur -= Pause / 60;
                            }
                            if (ardur < 0)
                            {
                                ardur += Pause / 60;
                            }
                        }

                        recordset["ZeitProduziert"] = recordset.GetDecimal("ZeitProduziert") + ardur;
                        recordset["ZeitProduziertText"] = Sagede.OfficeLine.Pps.Tool.ZeitKonvertierung.TimeToText(
                                                            Convert.ToDouble(recordset.GetDecimal("ZeitProduziert")), 
                                                            Mandant, 
                                                            false, 
                                                            false);
                        recordset.Update();
                    }

                    rm.Mitarbeiternummer = Mitarbeiternummer;
                    rm.RueckmeldungsHandleVerursacher = RueckmeldungsHandle;

                    if (rm.Menge != 0)
                    {
                        rm.IstExternerAufruf = false;
                        rm.Save(false, false);
                    }
                }

                recordsetPositionen.MovePrevious();
            }
        }

        /// <summary>
        /// Creates scrap children for VS rows after the last workplace-type row, unless
        /// MaterialEntnahmeArt is KeinEintrag or Menge is 0. Each quantity comes from
        /// BasicFunctions.Sollmenge, using the position quantity, this record's Menge, the factor
        /// and the one-off flag. It is rounded to the position's MengeNKS and also used as
        /// MengeGut. Places come from Globals.LagerPositionCollection under the child's position,
        /// and children with 0 are not saved.
        /// </summary>
        private void SaveRueckmeldungArbeitsplatzVerschnitt(Sagede.OfficeLine.Data.IGenericRecordset recordsetPositionen)
        {
            if (recordsetPositionen.EOF || MaterialEntnahmeArt == RueckmeldeEngine.MaterialEntnahmeArten.KeinEintrag || Menge == 0)
            {
                return;
            }

            //An das Ende des Recordsets springen
            recordsetPositionen.MoveLast();

            while (recordsetPositionen.BOF == false &&
                   recordsetPositionen.GetString("RessourceTyp") != "AP" &&
                   recordsetPositionen.GetString("RessourceTyp") != "FF" &&
                   recordsetPositionen.GetString("RessourceTyp") != "AG")
            {
                // Rückmeldung für Verschnitt anlegen
                if (recordsetPositionen.GetString("RessourceTyp") == "VS")
                {
                    var rm = new RueckmeldungInternal();
                    rm.Init(Mandant);
                    rm.RueckmeldungTyp = RueckmeldeTyp.Verschnitt;
                    rm.BelegHandle = BelegHandle;
                    rm.BelegPositionsHandle = recordsetPositionen.GetInt32("BelPosId");
                    rm.Artikelnummer = recordsetPositionen.GetString("RessourceNummer");
                    rm.LagerplatzHandle = recordsetPositionen.GetInt32("PlatzID");
                    rm.AuspraegungsHandle = recordsetPositionen.GetInt32("AuspraegungId");
                    // Children are dated to the day of this record's start, with the end equal to
                    // the start.
                    rm.DatumZeitStart = DatumZeitStart.Date;
                    rm.DatumZeitEnde = rm.DatumZeitStart;
                    rm.Menge = Sagede.OfficeLine.Pps.Tool.BasicFunctions.Sollmenge(recordsetPositionen.GetDecimal("Menge"), Menge,
                        recordsetPositionen.GetDecimal("Umrechnungsfaktor"), recordsetPositionen.GetDBBoolean("IstEinmalmenge"));

                    rm.Menge = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RoundFix(rm.Menge, Convert.ToInt16(recordsetPositionen.GetInt32("MengeNKS")), 1);
                    rm.MengeGut = rm.Menge;
                    rm.Mitarbeiternummer = Mitarbeiternummer;
                    rm.RueckmeldungsHandleVerursacher = RueckmeldungsHandle;
                    rm.ParentRueckmeldungInternal = this;

                    if (Globals.LagerPositionCollection != null && Globals.LagerPositionCollection.ContainsKey(Convert.ToString(rm.BelegPositionsHandle)))
                    {
                        rm.Lagerplaetze = Globals.LagerPositionCollection[Convert.ToString(rm.BelegPositionsHandle)];
                    }

                    if (rm.MengeGut != 0)
                    {
                        rm.IstExternerAufruf = false;
                        rm.Save(false, false);
                    }
                }

                recordsetPositionen.MovePrevious();
            }
        }

        /// <summary>
        /// Creates material children for MA rows other than Materialteileart "IT" after the last
        /// workplace-type row. This runs when MaterialEntnahmeArt converts to true and Menge is not
        /// 0. A one-off quantity that already has an IstMenge gets 0 and is skipped; otherwise the
        /// quantity comes from Sollmenge, rounded to MengeNKS. Referenz and places from the global
        /// collection are handed on.
        /// </summary>
        private void SaveRueckmeldungArbeitsplatzMaterial(Sagede.OfficeLine.Data.IGenericRecordset recordsetPositionen)
        {
            if (recordsetPositionen.EOF || (!ConversionHelper.ToBoolean(MaterialEntnahmeArt)) || Menge == 0)
            {
                return;
            }

            //An das Ende des Recordsets springen
            recordsetPositionen.MoveLast();

            while (recordsetPositionen.BOF == false &&
                   recordsetPositionen.GetString("RessourceTyp") != "AP" &&
                   recordsetPositionen.GetString("RessourceTyp") != "FF" &&
                   recordsetPositionen.GetString("RessourceTyp") != "AG")
            {
                // Rückmeldung für Material anlegen
                if (recordsetPositionen.GetString("RessourceTyp") == "MA" && recordsetPositionen.GetString("Materialteileart") != "IT")
                {
                    var rm = new RueckmeldungInternal();
                    rm.Init(Mandant);
                    rm.RueckmeldungTyp = RueckmeldeTyp.Material;
                    rm.BelegHandle = BelegHandle;
                    rm.BelegPositionsHandle = recordsetPositionen.GetInt32("BelPosId");
                    rm.Artikelnummer = recordsetPositionen.GetString("RessourceNummer");
                    rm.LagerplatzHandle = recordsetPositionen.GetInt32("PlatzID");
                    rm.AuspraegungsHandle = recordsetPositionen.GetInt32("AuspraegungId");
                    rm.DatumZeitStart = DatumZeitStart.Date;
                    rm.DatumZeitEnde = rm.DatumZeitStart;
                    rm.Referenz = Referenz;

                    // The single & evaluates both checks; only one-off positions with an IstMenge
                    // above 0 are skipped.
                    if (recordsetPositionen.GetDBBoolean("IstEinmalmenge") & recordsetPositionen.GetDecimal("IstMenge") > 0)
                    {
                        rm.Menge = 0;
                    }
                    else
                    {
                        rm.Menge = Sagede.OfficeLine.Pps.Tool.BasicFunctions.Sollmenge(recordsetPositionen.GetDecimal("Menge"), Menge, recordsetPositionen.GetDecimal("Umrechnungsfaktor"),
                            recordsetPositionen.GetDBBoolean("IstEinmalmenge"));
                    }

                    rm.Menge = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RoundFix(rm.Menge, Convert.ToInt16(recordsetPositionen.GetInt32("MengeNKS")), 1);
                    rm.Mitarbeiternummer = Mitarbeiternummer;
                    rm.RueckmeldungsHandleVerursacher = RueckmeldungsHandle;
                    rm.ParentRueckmeldungInternal = this;

                    if (Globals.LagerPositionCollection != null && Globals.LagerPositionCollection.ContainsKey(Convert.ToString(rm.BelegPositionsHandle)))
                    {
                        rm.Lagerplaetze = Globals.LagerPositionCollection[Convert.ToString(rm.BelegPositionsHandle)];
                    }

                    if (rm.Menge != 0)
                    {
                        rm.IstExternerAufruf = false;
                        rm.Save(false, false);
                    }
                }

                recordsetPositionen.MovePrevious();
            }
        }

        /// <summary>
        /// Splits the entered quantity into good quantity and Schwund, using the position's Schwund
        /// and Schwundart. With "%" the Schwund is that share of Menge, rounded commercially to
        /// NksLager; any other Schwundart gives an absolute value. When the split applies, MengeGut
        /// becomes the entered Menge and Menge grows by the Schwund. Example: Menge 200 and 5 %
        /// give Schwund 10, MengeGut 200 and Menge 210; an absolute 3 gives 203. Returns false when
        /// the position row does not exist or nothing changed.
        /// </summary>
        public bool MengeGutSetAndSchwundmengeCalculate(int belegPositionsHandle)
        {
            // Schwund aus der fa-position holen
            string sql = "SELECT Schwund, Schwundart FROM KHKPpsFaBelegePositionen WITH(Readuncommitted) " +
                         "WHERE Mandant =" + Convert.ToString(Mandant.Id) +
                         " AND BelPosID = " + Convert.ToString(belegPositionsHandle);

            using (Sagede.OfficeLine.Data.IGenericReader recordset = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, 
                Sagede.OfficeLine.Data.GenericReaderBehaviour.SingleResult))
            {
                if (recordset.Read())
                {
                    string schwundArt = recordset.GetString("Schwundart");

                    if (schwundArt == "%")
                    {
                        SchwundMenge = (Menge / 100) * recordset.GetDecimal("Schwund");
                        SchwundMenge = CommonTools.RoundLagerbestand(SchwundMenge, NksLager, CommonTools.Rundungsmodus.Kaufmaennisch);
                    }
                    else
                    {
                        SchwundMenge = recordset.GetDecimal("Schwund");
                    }

                    // With the single |, any nonzero Menge applies the split. With Menge 0 it
                    // applies only when -SchwundMenge differs from MengeGut.
                    if ((Menge - SchwundMenge) != MengeGut | Menge != 0)
                    {
                        MengeGut = Menge;
                        Menge = Menge + SchwundMenge;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Prepares a material withdrawal; order and article are required (else 5071). The place is
        /// chosen as for scrap. A MengeGut of 0 triggers the Schwund split, so Menge grows before
        /// it is used for the single place and the price total. Stock-managed articles are
        /// withdrawn through LagerHandler, or get error 5035 when no places exist. The price
        /// defaults to the Artikel price unless given or manual.
        /// </summary>
        private void SaveRueckmeldungArtikelentnahme()
        {
            if (BelegHandle == 0 | Artikelnummer == string.Empty)
            {
                throw new RueckmeldungOfficeLineException(5071);
            }

            //Artikeldaten lesen
            int lagerPlatzHandle = 0;
            ArtikelDetailsReadIn(ref lagerPlatzHandle, Artikelnummer);

            //Wenn kein Lagerplatz übergeben wurde, Lagerplatz aus FA-Position, Artikel, las zu ermitteln (IstVariant versucht zuletzt zu lesen)
            if (LagerplatzHandle == 0 && Mandant.PropertyManager.PropertiesAllUsers.PpsLagerplatzUebernahme(2) == 2)
            {
                LagerplatzHandle = lagerPlatzHandle;
            }

            if (LagerplatzHandle == 0)
            {
                LagerplatzHandle = Mandant.MainDevice.Lookup.GetInt32("PlatzID", "KHKPpsFaBelegePositionen",
                    "Mandant = " + ConversionHelper.ToString(Mandant.Id) +
                    " AND BelPosID = " + ConversionHelper.ToString(BelegPositionsHandle), 0);
            }

            if (LagerplatzHandle == 0)
            {
                LagerplatzHandle = lagerPlatzHandle;
            }

            if (MengeGut == 0)
            {
                MengeGutSetAndSchwundmengeCalculate(BelegPositionsHandle);
            }

            if (LagerplatzHandle != 0 && Lagerplaetze == null && MitLagerfuehrung)
            {
                Lagerplaetze = new LagerPositionCollection();
                var lager = new LagerPosition { PlatzHandle = LagerplatzHandle };
                lager.Kurzbezeichnung = lager.PlatzHandle == 0 ? "*" : LagerHelper.GetLagerkennung(Mandant, lager.PlatzHandle);
                lager.Menge = Menge;
                Lagerplaetze.Add(lager, lager.Kurzbezeichnung);
                var lHandler = new LagerHandler(this);
                lHandler.LagerplatzzuordnungAutoCreate();
            }

            if (MitLagerfuehrung)
            {
                // Missing places only add error 5035 and the save goes on. The error stays in
                // Errors, which SaveRueckmeldungInternal turns into Meldung text.
                if (Lagerplaetze == null)
                {
                    Errors.AppendError(5035, string.Format("Lagerplätze nicht vollständig zugeordnet! (FA:{0}, RM:{1}", BelegHandle, RueckmeldungsHandle));
                }
                else
                {
                    var lagerHandler = new LagerHandler(this);
                    lagerHandler.LagerentnahmeBuchen();
                }
            }

            if (EinzelpreisIst == 0 && !IstEinzelpreisManuell)
            {
                EinzelpreisIst = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceEinzelPreis(Mandant,
                    (short)Sagede.OfficeLine.Pps.Tool.BasicFunctions.FaGemeinkostenGroup.Artikel,
                    Artikelnummer, 0, AuspraegungsHandle);
            }

            GesamtpreisIst = Sagede.OfficeLine.Pps.Tool.BasicFunctions.RessourceGesamtPreis(Menge, EinzelpreisIst);
        }

        #endregion

        #endregion

        /// <summary>
        /// Resets the instance for Init. These defaults matter: MitPausenabzug,
        /// CreateRueckmeldungenSubAuto, IstManuellGebucht, SaveWerkzeug, LohnKostenArbeitsplatzGet
        /// and IstExternerAufruf start true. The factors start at 1 and the audit dates at the
        /// current time. IstEnde, Split, Errors, the Verursacher collections, IsInSaveProcess,
        /// IstDialogErfassung and GetMandantenPropertiesOnInit are left as they are.
        /// </summary>
        private void Clear()
        {
            // With Mandant null, Load, Delete, SaveBatch and Save fail until Init sets it again.
            Mandant = null;
            RueckmeldungsHandle = 0;
            RueckmeldungTyp = 0;
            BelegHandle = 0;
            BelegPositionsHandle = 0;
            Arbeitsplatznummer = string.Empty;
            Mitarbeiternummer = string.Empty;
            Artikelnummer = string.Empty;
            Werkzeugnummer = string.Empty;
            IstEinmalpreis = false;
            IstRuesten = false;
            DatumZeitStart = DateTime.MinValue;
            DatumZeitEnde = DateTime.MinValue;
            Menge = 0;
            MengeGut = 0;
            ZusatzText = string.Empty;
            LagerJobHandle = 0;
            LagerbuchungsHandle = 0;
            RueckmeldungsHandleVerursacher = 0;
            Status = 0;
            Meldung = string.Empty;
            LieferantKonto = string.Empty;
            ArbeitsplatzKostenRuestenIst = 0;
            ArbeitsplatzKostenBetriebIst = 0;
            LohnKostenRuestenIst = 0;
            LohnKostenBetriebIst = 0;
            ArbeitsplatzKostenRuestenGesamtIst = 0;
            ArbeitsplatzKostenBetriebGesamtIst = 0;
            LohnKostenRuestenGesamtIst = 0;
            LohnKostenBetriebGesamtIst = 0;
            EinzelpreisIst = 0;
            GesamtpreisIst = 0;
            IstEinzelpreisManuell = false;
            Wkz = string.Empty;
            StillstandNummer = string.Empty;
            Zusatzkosten = 0;
            Pause = 0;
            MitPausenabzug = true;
            MitPausenabzugArbeitsplatz = false;
            Projektnummer = string.Empty;
            SchwundMenge = 0;
            MandantenJahr = 0;
            LagerplatzHandle = 0;
            HatLagerplatzZuordnung = false;
            CreateRueckmeldungenSubAuto = true;
            AuspraegungsHandle = 0;
            LagerJob = null;
            IstFremdfertigungAuftrag = false;
            Lagerplaetze = null;
            EinstandspreisEinzeln = 0;
            Bag = null;
            SaveWerkzeug = true;
            IstChargenPflichtig = false;
            IstNachweisPflichtig = false;
            KennzeichenBestandBuchen = false;
            Entnahmeverfahren = string.Empty;
            NksBasis = 0;
            NksLager = 0;
            UmrechnungsfaktorLagermengeneinheit = 1;
            MitLagerfuehrung = false;
            ArbeitsplatzAnteilFaktor = 1;
            LohnanteilFaktor = 1;
            IstManuellGebucht = true;
            Referenz = string.Empty;
            MitFaKopfUpdate = false;
            SerienNummerZuordnung = null;
            DatumErstellt = DateTime.Now;
            DatumGeaendert = DateTime.Now;
            UserErstellt = string.Empty;
            UserGeaendert = string.Empty;
            StatusBatch = RueckmeldeEngine.StatusBatchEnum.Neuanlage;
            BatchHandle = 0;
            // A new or re-initialized instance acts as a top-level call; code that creates
            // children sets this false after Init.
            IstExternerAufruf = true;
            LohnKostenArbeitsplatzGet = true;
        }

        #region Properties Public
        /// <summary>
        /// 0 means the record is not yet stored: Save and SaveBatch draw a number for it, and
        /// Delete returns false.
        /// </summary>
        public Int32 RueckmeldungsHandle { get; set; }

        public Int32 BelegHandle { get; set; }

        public Int32 BelegPositionsHandle { get; set; }

        public String Arbeitsplatznummer { get; set; }

        public String Mitarbeiternummer { get; set; }

        public Boolean IstRuesten { get; set; }

        public Boolean IstEnde { get; set; }

        /// <summary>
        /// After Load this excludes Schwund; MengeGutSetAndSchwundmengeCalculate adds it back.
        /// </summary>
        public Decimal Menge { get; set; }

        public Decimal MengeGut { get; set; }

        public String ZusatzText { get; set; }

        public String Projektnummer { get; set; }

        /// <summary>
        /// Multiplies the workplace cost totals; 1 after Clear.
        /// </summary>
        public Decimal ArbeitsplatzAnteilFaktor { get; set; }

        /// <summary>
        /// Multiplies the wage cost totals; 1 after Clear.
        /// </summary>
        public Decimal LohnanteilFaktor { get; set; }

        /// <summary>
        /// Year passed to the LagerJob built in Load and to the Fibu reversal in Delete. Only the
        /// completion child created by SaveRueckmeldungArbeitsplatzFertigmeldung copies the
        /// parent's value.
        /// </summary>
        public Int16 MandantenJahr { get; set; }
        
        /// <summary>
        /// Turns on the header start date update in Write and Delete; Save sets it from its
        /// doFaKopfUpdate argument.
        /// </summary>
        public bool MitFaKopfUpdate { get; set; }

        /// <summary>
        /// When true, a completion child created from this record does not set IstEnde.
        /// </summary>
        public bool FertigmeldungDoNotEnd { get; set; }

        public String Referenz { get; set; }

        /// <summary>
        /// A value of 0 makes the save step look up a default price, unless IstEinzelpreisManuell
        /// is set.
        /// </summary>
        public Decimal EinzelpreisIst { get; set; }

        public bool IstEinzelpreisManuell { get; set; }

        public String StillstandNummer { get; set; }

        /// <summary>
        /// Controls whether child records are created; DeleteChildRueckmeldungen sets it false when
        /// no children exist.
        /// </summary>
        public bool CreateRueckmeldungenSubAuto { get; set; }

        /// <summary>
        /// When true, VerursacherSave stores VerursacherCollection as it is instead of allocating
        /// automatically.
        /// </summary>
        public bool IstVerursacherManuell { get; set; }

        public ParameterBag DcmProperties { get; set; }

        /// <summary>
        /// DCM hooks receive this bag, with the instance under "RueckmeldungInternal" and the
        /// Cancel flags. Clear sets it to null, and each hook call creates it when needed.
        /// </summary>
        public ParameterBag Bag { get; set; }

        /// <summary> 
        /// Please use DatumZeitStart and DatumZeitEnde and Pause together
        /// </summary>
        public DateTime DatumZeitStart { get; set; }

        /// <summary> 
        /// Please use DatumZeitStart and DatumZeitEnde and Pause together
        /// </summary>
        public DateTime DatumZeitEnde { get; set; }
        #endregion


        #region Properties Internal

        internal string Artikelnummer { get; set; }

        internal int AuspraegungsHandle { get; set; }

        internal Boolean IstNachweisPflichtig { get; set; }

        internal Boolean IstChargenPflichtig { get; set; }

        internal String Werkzeugnummer { get; set; }

        /// <summary>
        /// False for tool children whose counters are already booked; true after Clear.
        /// </summary>
        internal bool SaveWerkzeug { get; set; }

        /// <summary>
        /// Set by Load or MengeGutSetAndSchwundmengeCalculate, and stored in the Schwund column.
        /// </summary>
        internal Decimal SchwundMenge { get; set; }

        /// <summary> Wird immer dann gesetzt wenn der Lagerplatz bestimmt wurde</summary>
        internal Boolean MitLagerfuehrung { get; set; }

        /// <summary>Lagerplatz für die Rückmeldung. Wird dieser Wert gesetzt,
        /// so wird bevorzugt dieser Lagerplatz bei der einfachen Rückmeldung verwendet.</summary>
        internal int LagerplatzHandle { get; set; }
        
        internal LagerJob LagerJob { get; set; }

        internal int LagerJobHandle { get; set; }

        internal int LagerbuchungsHandle { get; set; }

        internal Boolean HatLagerplatzZuordnung { get; set; }

        internal String Entnahmeverfahren { get; set; }

        internal String LieferantKonto { get; set; }

        /// <summary>
        /// Written with the row. FaKopfEndeUpdate and FaPositionUpdate count only rows with Status
        /// 0.
        /// </summary>
        internal int Status { get; set; }

        /// <summary>
        /// Gathers the error texts on every SaveRueckmeldungInternal call.
        /// </summary>
        internal String Meldung { get; set; }

        /// <summary>
        /// Link from a child to the record that created it; DeleteChildRueckmeldungen deletes
        /// children by this value.
        /// </summary>
        internal int RueckmeldungsHandleVerursacher { get; set; }

        internal decimal ArbeitsplatzKostenRuestenIst { get; set; }

        internal decimal ArbeitsplatzKostenBetriebIst { get; set; }

        internal decimal ArbeitsplatzKostenRuestenGesamtIst { get; set; }

        internal decimal ArbeitsplatzKostenBetriebGesamtIst { get; set; }

        internal decimal LohnKostenRuestenIst { get; set; }

        internal decimal LohnKostenBetriebIst { get; set; }

        internal decimal LohnKostenRuestenGesamtIst { get; set; }

        internal decimal LohnKostenBetriebGesamtIst { get; set; }

        /// <summary>
        /// Without an employee, decides whether the wage rate is taken from the workplace; true
        /// after Clear.
        /// </summary>
        internal bool LohnKostenArbeitsplatzGet { get; set; }

        internal decimal Zusatzkosten { get; set; }

        internal Boolean MitPausenabzug { get; set; }

        internal Boolean MitPausenabzugArbeitsplatz { get; set; }

        internal decimal GesamtpreisIst { get; set; }

        /// <summary>
        /// Währung
        /// </summary>
        internal string Wkz { get; set; }

        internal Split Split { get; set; }

        internal ApplicationStateInfo ErrorsGesamt { get; set; }

        /// <summary>
        /// Collected messages of this instance. Load, Save and a top-level Delete clear it, and
        /// child errors are appended to it.
        /// </summary>
        internal ApplicationStateInfo Errors { get; set; } = new ApplicationStateInfo();

        /// <summary>
        /// collection of Verursacher(s) (referenced from FA) with different handease: Rueckmeldung-Handle or 0 (if 'not yet saved')
        /// Thus allowing not to erase the currently edited allocations
        /// </summary> 
        internal VerursacherCollection VerursacherCollection { get; } = new VerursacherCollection();

        /// <summary>
        /// collection of Verursacher(s) (referenced from FA) with Rueckmeldung-Handle = 0
        /// </summary> 
        internal VerursacherCollection VerursacherFaCollection { get; } = new VerursacherCollection();

        /// <summary>
        /// Chooses the save, delete and position update branches; 0 after Clear.
        /// </summary>
        internal RueckmeldeTyp RueckmeldungTyp { get; set; }

        /// <summary>
        /// True by default and not reset by Clear. When false, errors found in Write and a failed
        /// top-level Save go through SaveBatch.
        /// </summary>
        internal bool IstDialogErfassung { get; set; } = true;

        internal bool IstFremdfertigungAuftrag { get; set; }

        /// <summary>
        /// Not reset by Clear; when true, Init leaves MaterialEntnahmeArt and MaterialZugangArt as
        /// they are.
        /// </summary>
        internal bool GetMandantenPropertiesOnInit { get; set; }

        /// <summary>
        /// Note: this MaterialEntnahmeArt is only valid, if
        /// <see cref="Init(Mandant)"/> was called with parameter
        /// <see cref="GetMandantenPropertiesOnInit"/> not set to
        /// true
        /// </summary> 
        internal RueckmeldeEngine.MaterialEntnahmeArten MaterialEntnahmeArt { get; set; }

        /// <summary>
        /// Note: this MaterialZugangArt is only valid, if
        /// <see cref="Init(Mandant)"/> was called with parameter
        /// <see cref="GetMandantenPropertiesOnInit"/> not set to
        /// true
        /// </summary> 
        internal RueckmeldeEngine.MaterialZugangArten MaterialZugangArt { get; set; }

        internal bool KennzeichenBestandBuchen { get; set; }

        internal Int16 NksBasis { get; set; }
        
        internal Int16 NksLager { get; set; }

        /// <summary>
        /// Unit factor read from the article; 1 when the stored value is 0, and 1 after Clear.
        /// </summary>
        internal decimal UmrechnungsfaktorLagermengeneinheit { get; set; }

        internal bool SwitchNegativerLagerbestand { get; set; }
        
        /// <summary>
        /// Per-unit cost used for the purchase price update of scrap records; set after a
        /// Fertigmeldung is deleted.
        /// </summary>
        internal decimal EinstandspreisEinzeln { get; set; }
        
        internal bool IstEinmalpreis { get; set; }

        /// <summary>
        /// Stock places of the record: null until built or read. After LagerplatzzuordnungReadIn,
        /// Globals.LagerPositionCollection holds the same collection.
        /// </summary>
        internal LagerPositionCollection Lagerplaetze { get; set; }

        /// <summary>
        /// Gates the purchase price lookup for external production; true after Clear.
        /// </summary>
        internal bool IstManuellGebucht { get; set; }

        internal DateTime DatumErstellt { get; set; }

        internal DateTime DatumGeaendert { get; set; }

        internal string UserErstellt { get; set; }

        internal string UserGeaendert { get; set; }

        /// <summary>
        /// 0 for live rows, nonzero for rows written by SaveBatch. Together with Mandant and
        /// RueckmeldungsHandle it identifies the row.
        /// </summary>
        internal int BatchHandle { get; set; }

        /// <summary>
        /// Set by SaveRueckmeldungArbeitsplatzPausenAndPreiseGet and read by tool children. Clear
        /// resets MitPausenabzugArbeitsplatz, which is a separate property.
        /// </summary>
        internal bool MitPausenAbzugArbeitsplatz { get; set; }

        /// <summary>
        /// Minutes; the code divides it by 60 to get hours.
        /// </summary>
        internal Decimal Pause { get; set; }

        /// <summary>
        /// True for calls from outside: Errors is cleared in Delete, the Globals objects are
        /// created, the batch run is called and SaveBatch runs on failure.
        /// </summary>
        internal bool IstExternerAufruf { get; set; }

        /// <summary>
        /// This property is used to set the parent rueckmeldung internal
        /// </summary>
        internal RueckmeldungInternal ParentRueckmeldungInternal { get; set; }

        internal Mandant Mandant { get; set; }

        /// <summary>
        /// Set by Save, and copied into the record deleted during an edit so its serial number
        /// resync is skipped.
        /// </summary>
        internal bool IsInSaveProcess { get; set; } = false;


        /// <summary>
        /// Read-only view of IsInSaveProcess.
        /// </summary>
        internal bool IsInSaveProcessExtern
        {
            get => IsInSaveProcess;
        }

        /// <summary>
        /// Batch state stored with the row: Neuanlage from Clear and Write, Aendern when an
        /// existing record is saved, and Loeschen in Delete when it is not 0 and the record is not
        /// being entered in a dialog.
        /// </summary>
        internal RueckmeldeEngine.StatusBatchEnum StatusBatch { get; set; }

        /// <summary>
        /// Verwaltung der Chargen/Serien-Zuordnungsinfos 
        /// </summary> 
        internal SernrZuordnungEngine SerienNummerZuordnung { get; set; }

        #endregion
    }
}
