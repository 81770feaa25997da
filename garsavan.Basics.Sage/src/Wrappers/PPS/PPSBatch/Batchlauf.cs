/*
 * Collects feedback records (RueckmeldungInternal) marked for deletion or for saving and writes
 * them out as one batch. Callers run Init first, then add records with DeletedAdd and SavedAdd,
 * then call Save. Save runs Delete first and goes on only if every deletion succeeded. Under two
 * named multi-user locks it then saves stock jobs, posts the shared Globals.LagerbuchungBatchlauf,
 * writes the records in a fixed order and updates dispo figures. Failures end in false, with
 * messages gathered in Errors or in each record's own Errors.
 */
using System;
using System.Linq;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Wrappers.PPS.Helpers;
using garsavan.Basics.Sage.Wrappers.PPS.Splits;
using Sagede.Core.MultiUser;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.OfficeLine.Pps.Tool;

namespace garsavan.Basics.Sage.Wrappers.PPS.PPSBatch
{
    public class Batchlauf
    {
        #region Member

        /// <summary>
        /// Set only by Init; Save uses it for the locks, the protocol date and the dispo updates.
        /// </summary>
        private Mandant _mandant;

        /// <summary>
        /// Liefert Dictionary mit abgespeicherten Splits.
        /// </summary>
        public RueckmeldungDictionary RueckmeldungenSaved { get; private set; }

        /// <summary>
        /// Liefert Dictionary mit gelöschten Splits.
        /// </summary>
        public RueckmeldungDictionary RueckmeldungenDeleted { get; private set; }

        /// <summary>
        /// Liefert Fehler der Batchverarbeitung
        /// </summary>
        public ApplicationStateInfo Errors { get; set; }

        #endregion

        #region Public Members
        /// <summary>
        /// Must run before DeletedAdd, SavedAdd or Save, because it is the only place that creates
        /// both dictionaries. Calling it again drops all records collected so far and clears
        /// Errors.
        /// </summary>
        public void Init(Sagede.OfficeLine.Engine.Mandant mandant)
        {
            RueckmeldungenDeleted = new RueckmeldungDictionary(); 
            RueckmeldungenSaved = new RueckmeldungDictionary();
            _mandant = mandant;
            Errors = null;
        }

        /// <summary>
        /// The key is RueckmeldungsHandle as a string, so adding two records with the same handle
        /// throws ArgumentException from Dictionary.Add. A null record is silently ignored.
        /// </summary>
        public void DeletedAdd(RueckmeldungInternal rueckmeldungInternal)
        {
            if (rueckmeldungInternal != null)
                RueckmeldungenDeleted.Add(Convert.ToString(rueckmeldungInternal.RueckmeldungsHandle), rueckmeldungInternal);
        }

        /// <summary>
        /// Same keying as DeletedAdd. Save later finds records by this key when it maps stock
        /// bookings back to their record.
        /// </summary>
        public void SavedAdd(RueckmeldungInternal rueckmeldungInternal)
        {
            if (rueckmeldungInternal != null)
                RueckmeldungenSaved.Add(Convert.ToString(rueckmeldungInternal.RueckmeldungsHandle), rueckmeldungInternal);
        }
        #endregion

        #region Internal Members
        /// <summary>
        /// Löscht gelöschte Rückmeldungen.
        /// </summary>
        internal bool Delete()
        {
            // Errors is created lazily, so earlier messages from the same run are kept rather than
            // replaced.
            if (Errors == null)
                Errors = new ApplicationStateInfo();
            if (RueckmeldungenDeleted != null)
            {
                // Deletes every record that is not a Fertigmeldung first; Fertigmeldung records
                // follow in a second pass.
                foreach (var rm in RueckmeldungenDeleted.Values.Where(rm => rm.RueckmeldungTyp != RueckmeldeTyp.Fertigmeldung).Select(rm => rm))
                {
                    if (!rm.Delete())
                    {
                        // nicht exterer Aufruf den übergebenen Errors hinzufügen.
                        if (!rm.IstExternerAufruf)
                            if (rm.Errors != null && rm.Errors.Count > 0)
                                foreach (ApplicationStateInfoItem appErr in rm.Errors)
                                    Errors.AppendError(appErr.Number, appErr.Description);
                        // Stops at the first failed deletion, so records after it stay undeleted
                        // and Save writes nothing.
                        return false;
                    }
                }
                // Second pass: only Fertigmeldung records, each handled the same way as in the
                // first pass.
                foreach (var rm in RueckmeldungenDeleted.Values.Where(rm => rm.RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung).Select(rm => rm))
                {
                    if (!rm.Delete())
                    {
                        if (!rm.IstExternerAufruf)
                            if (rm.Errors != null && rm.Errors.Count > 0)
                                foreach (ApplicationStateInfoItem appErr in rm.Errors)
                                    Errors.AppendError(appErr.Number, appErr.Description);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Überprüft zuerst nach gelöschten Batch.Rückmeldungen.
        /// </summary>
        /// <returns>false = nicht alle Rückmeldungen konnten gelöscht werden.</returns>
        public bool Save()
        {
            // A failed deletion ends the run before any lock is taken or anything is written.
            if (!Delete())
                return false;
            try
            {
                // The locks are taken in a fixed order, "MEK-Berechnung" before "Lagerbuchung",
                // and the using blocks release them in reverse, even when an exception leaves the
                // block.
                using (SerializationWaitHandle.GetLockedHandle(_mandant.MultiUserServiceMain, "MEK-Berechnung"))
                {
                    using (SerializationWaitHandle.GetLockedHandle(_mandant.MultiUserServiceMain, "Lagerbuchung"))
                    {
                        foreach (var rm in RueckmeldungenSaved.Values)
                        {
                            // Only stock jobs that have a new handle (JobHandleNew > 0) are saved.
                            // The resulting JobHandle is copied to the record and, for a
                            // Fertigmeldung, to its split.
                            if (rm.LagerJob != null && rm.LagerJob.JobHandleNew > 0)
                            {
                                rm.LagerJob.SaveJob();
                                rm.LagerJobHandle = rm.LagerJob.JobHandle;
                                if ((rm.RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung) && (rm.Split != null))
                                {
                                    rm.Split.LagerjobHandle = rm.LagerJobHandle;
                                }
                            }
                        }
                        // The stock batch is shared through Globals and is posted only when it
                        // holds at least one booking.
                        if (Globals.LagerbuchungBatchlauf != null)
                            if (Globals.LagerbuchungBatchlauf.Lagerbuchungen.Count > 0)
                            {
                                // Each booking that stays unsaved is traced back to its record
                                // through lgb.LagerPosition.RueckmeldungHandle; a handle missing
                                // from RueckmeldungenSaved throws and lands in the catch below.
                                Globals.LagerbuchungBatchlauf.SaveBatch(false, false, false);
                                foreach (var lgb in Globals.LagerbuchungBatchlauf.Lagerbuchungen)
                                {
                                    // Überprüfung auf Batchfehler
                                    RueckmeldungInternal rm = RueckmeldungenSaved[Convert.ToString(lgb.LagerPosition.RueckmeldungHandle)];
                                    if (!lgb.IstGespeichert)
                                        if (lgb.Errors != null)
                                        {
                                            foreach (ApplicationStateInfoItem part in lgb.Errors)
                                            {
                                                // Only a record's first error carries the prefix
                                                // naming the order (FA) and the record (RM). Later
                                                // errors add just the Kurzbezeichnung and the text,
                                                // and a Kurzbezeichnung of "*" is left out.
                                                if (rm.Errors.Count == 0)
                                                    // Beginn Fehlertext
                                                    rm.Errors.AppendError(part.Number,
                                                        (lgb.LagerPosition.Kurzbezeichnung == "*")
                                                            ? $"Die Lagerbuchung konnte nicht verbucht werden FA:{rm.BelegHandle}, RM:{rm.RueckmeldungsHandle} |{part.Description}"
                                                            // Artikelnummer wird von VSA nicht gesetzt 
                                                            : $"Die Lagerbuchung konnte nicht verbucht werden FA:{rm.BelegHandle}, RM:{rm.RueckmeldungsHandle} |{lgb.LagerPosition.Kurzbezeichnung + " " + part.Description}");
                                                else
                                                    // Artikelnummer wird von VSA nicht gesetzt 
                                                    if (lgb.LagerPosition.Kurzbezeichnung == "*")
                                                    rm.Errors.AppendError(part.Number, part.Description);
                                                else
                                                    rm.Errors.AppendError(part.Number, lgb.LagerPosition.Kurzbezeichnung + " " + part.Description);
                                            }
                                            // Clearing the booking handle marks the stock position
                                            // as not booked after its booking failed.
                                            lgb.LagerPosition.LagerbuchungHandle = 0;
                                            // Flag Fehler in Rückmeldung setzen
                                            rm.Status = Sagede.Core.Tools.BitOperations.SetBit(rm.Status, 2048, true);
                                        }
                                }
                                // Erstmal nur anhand letzter Batchbuchung Datum von Lagerbewegungsprotokoll updaten. Prinzipell sollte das letzte Datum(out Methode)
                                // in der Regel identisch sein, aber aus Sicherheitsgründen updaten anhand des letzten ausgegeben Datums aus einer Lagerbuchung.
                                var dt = Globals.LagerbuchungBatchlauf.LagerBewegungProtokollDatum;
                                // The batch's protocol date is passed by ref and written back, so
                                // the shared batch holds whatever date the update returns.
                                BasicFunctions.UpdateDatumLagerBewegungsProtokoll(_mandant, 0, ref dt);
                                Globals.LagerbuchungBatchlauf.LagerBewegungProtokollDatum = dt;
                            }

                        // wegen FK_KHKPpsFrame0Rueckmeldungsinformationen muss KHKPpsRueckmeldungsinformationen vor KHKPpsFrame0Rueckmeldungsinformationen gespeichert werden
                        foreach (var rm in RueckmeldungenSaved.Values.Where(rm => rm.RueckmeldungTyp != RueckmeldeTyp.Fertigmeldung).Select(rm => rm))
                        {
                            // Written before UpdateDispo and before any Fertigmeldung, keeping the
                            // order the foreign-key comment above needs.
                            rm.Write(); // KHKPpsRueckmeldungsinformationen
                        }
                        // Runs after the material and scrap records are written and before the
                        // Fertigmeldung records.
                        UpdateDispo();
                        // Fertigmeldung 
                        foreach (var rm in RueckmeldungenSaved.Values.Where(rm => rm.RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung).Select(rm => rm))
                        {
                            rm.Write();
                        }
                        // Lagerzugang dispoupdate für jeden Auftrag
                        RueckmeldungInternal rueckmeldungsInternalLast = null;
                        // Sorting by BelegHandle groups records per order, so
                        // LagerzugangDispoUpdate runs once for each order. For handles 5, 5, 7 it
                        // runs for 5 when 7 first appears, and the call after the loop covers 7.
                        foreach (var rm in RueckmeldungenSaved.Values.Where(rm => rm.RueckmeldungTyp == RueckmeldeTyp.Fertigmeldung).Select(rm => rm).OrderBy(rm => rm.BelegHandle))
                        {
                            if (rueckmeldungsInternalLast == null)
                                rueckmeldungsInternalLast = rm;
                            if (rm.BelegHandle != rueckmeldungsInternalLast.BelegHandle)
                            {
                                Tools.LagerzugangDispoUpdate(_mandant, rueckmeldungsInternalLast.BelegHandle, 0, rueckmeldungsInternalLast.NksBasis, rueckmeldungsInternalLast.UmrechnungsfaktorLagermengeneinheit);
                                rueckmeldungsInternalLast = rm;
                            }
                        }
                        // Stays null when no Fertigmeldung was saved, and then no update is made.
                        if (rueckmeldungsInternalLast != null)
                            Tools.LagerzugangDispoUpdate(_mandant, rueckmeldungsInternalLast.BelegHandle, 0, rueckmeldungsInternalLast.NksBasis, rueckmeldungsInternalLast.UmrechnungsfaktorLagermengeneinheit);
                    }
                }
                return true;

            }
            catch (Exception ex)
             {
                // Any exception inside the locks ends up here as error 4858 carrying the message,
                // and Save returns false.
                if (Errors == null)
                    Errors = new ApplicationStateInfo();
                Errors.AppendError(4858, "RueckmeldungenBatchlauf.bSave " + ex.Message);
                return false;
            }
        }
        #endregion
        #region Private Members
        /// <summary>
        /// Anzahl in VPos CntLaufendeRück setzen. Wenn Buchungsart = Verschnitt dann zusätzlich in VPos setzen.
        /// </summary>
        private void UpdateDispo()
        {
            // Only Material and Verschnitt records linked to a document position
            // (BelegPositionsHandle not 0) can update dispo.
            foreach (var pos in RueckmeldungenSaved.Values.Where(r => (r.RueckmeldungTyp == RueckmeldeTyp.Material || r.RueckmeldungTyp == RueckmeldeTyp.Verschnitt) & r.BelegPositionsHandle != 0).Select(r => r))
            {
                decimal lgZugang = 0;
                // With stock keeping and a real first storage place, only places that got a
                // booking handle count. For example, places of 3 (booked) and 2 (handle 0) give 3.
                // Otherwise the record's whole Menge is used.
                if (pos.MitLagerfuehrung && pos.Lagerplaetze != null && pos.Lagerplaetze.Count > 0 && pos.Lagerplaetze[0].PlatzHandle != 0)
                {
                    foreach (var lp in pos.Lagerplaetze)
                    {
                        if (lp.LagerbuchungHandle != 0)
                            lgZugang += lp.Menge;
                    }
                }
                else lgZugang += pos.Menge;

                // A position is updated only for a non-zero amount and an empty Entnahmeverfahren;
                // note that the amount itself is not passed on, only the record.
                if (lgZugang != 0 && pos.Entnahmeverfahren == string.Empty)
                {
                    Tools.UpdatePositionDispo(_mandant, pos);
                }
            }
        }
        #endregion
    }
}
