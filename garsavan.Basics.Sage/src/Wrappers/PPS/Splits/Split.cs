/*
 * Loads and stores how a source article's quantity is divided among split articles for one
 * production feedback. SplitDatenRead first fills Positionen from the split template rows in
 * KHKPpsArtikelSplit, joined with article master data. When a feedback handle is set, it then
 * overlays the booked quantities from KHKPpsRueckmeldungenSplit, adds booked rows that match no
 * template position, and sums GesamtMenge. ReadArtikelData and LagerdetailsReadIn fill the booked
 * positions with article flags, storage places, batches and serial numbers. SplitbuchungenWrite
 * writes nothing until SplitDatenRead has set _isLoaded. It then replaces every stored split row
 * of the feedback and batch with the current positions.
 */
using System;
using System.Text;
using Sagede.OfficeLine.Data;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.Utilities;

namespace garsavan.Basics.Sage.Wrappers.PPS.Splits
{
    /// <summary>
    /// Split
    /// </summary>
    public class Split
    {
        /// <summary>
        /// Gibt an, ob die Daten des Splits erfolgreich eingelesen / gelesen wurden.
        /// </summary>
        private bool _isLoaded = false;

        /// <summary>
        /// LagerjobHandle der einzelnen Splittungsbewegungen
        /// </summary>
        public int LagerjobHandle
        { get; set; }

        /// <summary>
        /// Artikelnummer
        /// </summary>
        public string Artikelnummer
        { get; set; }
        
        /// <summary>
        /// RueckmeldungsHandle
        /// </summary>
        public int RueckmeldungsHandle
        { get; set; }

        /// <summary>
        /// Gesamtmenge
        /// </summary>
        public decimal GesamtMenge
        { get; set; }

        /// <summary>
        /// AuspraegungsHandle
        /// </summary>
        public int AuspraegungsHandle
        { get; set; }

        /// <summary>
        /// BatchHandle
        /// </summary>
        public int BatchHandle
        { get; set; }

        /// <summary>
        /// Mandant
        /// </summary>
        public Mandant Mandant
        { get; set; }

        /// <summary>
        /// Positionen - muss immer initialisiert werden, darf nicht null sein 
        /// </summary>
        public garsavan.Basics.Sage.Wrappers.PPS.Helpers.SplitPositionDictionary Positionen { get; set; } = new garsavan.Basics.Sage.Wrappers.PPS.Helpers.SplitPositionDictionary();

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="artikelnummer"></param>
        /// <param name="auspraegunsHandle"></param>
        /// <param name="rueckmeldungshandle"></param>
        /// <param name="batchHandle"></param>
        public Split(Mandant mandant, string artikelnummer, int auspraegunsHandle, int rueckmeldungshandle, int batchHandle = 0)
        {
            // The Mandant supplies both the company id used in every query and the connection that
            // runs them, so it is the only argument checked; the others are stored as given, and
            // batchHandle defaults to 0.
            if (mandant == null)
                throw new ArgumentNullException("mandant");
            Mandant = mandant;
            Artikelnummer = artikelnummer;
            AuspraegungsHandle = auspraegunsHandle;
            this.RueckmeldungsHandle = rueckmeldungshandle;
            this.BatchHandle = batchHandle;
        }

        /// <summary>
        /// Holt alle relevanten Spliteinträge aus den Datenbanken zu Quellartikel und falls vorhanden Rückmeldung
        /// </summary>        
        public int SplitDatenRead()
        {


            // The flag is set before any query runs, so the object counts as loaded for
            // SplitbuchungenWrite even if a later query in this method throws.
            _isLoaded = true;
            // Each call starts from a fresh dictionary and a zero total, so repeated reads do not
            // pile up positions or quantities.
            Positionen = new Helpers.SplitPositionDictionary();
            GesamtMenge = decimal.Zero;

            // Template rows for the source article and its variant come with the columns of the
            // split article from KHKArtikel, ordered by SplitIndex, so the dictionary is filled in
            // index order.
            string sql = "SELECT SPLIT.*, ART.Nachweispflicht, ART.Chargenpflicht, ART.PlatzID, ART.Matchcode, ART.Lagerplatzzuordnung, ART.DezimalstellenBasis, ART.DezimalstellenLager, ART.Lagermengeneinheit,  ART.Lagerfuehrung, ART.UmrechnungsfaktorLME FROM KHKPpsArtikelSplit AS SPLIT WITH(Readuncommitted)" +
                " INNER JOIN KHKArtikel AS ART WITH(ReadUncommitted) ON SPLIT.Mandant=ART.Mandant AND SPLIT.ArtikelnummerSplit=ART.Artikelnummer " +
                " WHERE SPLIT.Mandant = " + Convert.ToString(Mandant.Id) +
                " AND SPLIT.ArtikelnummerQuelle = " + SqlStrings.ToSqlString(Artikelnummer) +
                " AND SPLIT.AuspraegungIDQuelle = " + Convert.ToString(AuspraegungsHandle) +
                " ORDER BY SPLIT.SplitIndex";
            using (IGenericReader rdSplitPosition = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow))
            {
                while (rdSplitPosition.Read())
                {
                    SplitPosition splitPosition = new SplitPosition(Mandant);
                    splitPosition.Read(rdSplitPosition);
                    // Positions are keyed by the decimal text of SplitIndex, so index 3 is stored
                    // under "3"; every later lookup and renumbering uses the same conversion.
                    Positionen.Add(Convert.ToString(splitPosition.SplitIndex), splitPosition);
                }
            }

            // Without a positive feedback handle only the template is loaded, GesamtMenge stays
            // zero and no storage details are read.
            if (this.RueckmeldungsHandle > 0)
            {
                // Booked split quantities are restricted to this feedback and this batch, so a
                // BatchHandle of 0 matches only rows stored with BatchID 0.
                sql = "SELECT Menge, Artikelnummer, AuspraegungID, SplitIndex FROM KHKPpsRueckmeldungenSplit WITH(Readuncommitted)" +
                    " WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                    " AND RueckmeldungsID = " + Convert.ToString(this.RueckmeldungsHandle) +
                    " AND BatchID = " + Convert.ToString(this.BatchHandle);

                using (IGenericReader rdSplitRuckmeldung = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow))
                {
                    while (rdSplitRuckmeldung.Read())
                    {
                        bool backgroundPositionAdded = false;
                        // Each booked row is compared with every template position by article
                        // number, variant and SplitIndex; the loop does not stop at a hit, so each
                        // matching position takes the quantity and adds it to GesamtMenge.
                        foreach (SplitPosition currentPosition in Positionen.Values)
                        {
                            SplitPosition splitPosition = currentPosition;
                            if (Equals(splitPosition.Artikelnummer, rdSplitRuckmeldung.GetString("Artikelnummer")) && splitPosition.AuspraegungsHandle == rdSplitRuckmeldung.GetInt32("AuspraegungId") && splitPosition.SplitIndex == rdSplitRuckmeldung.GetInt16("SplitIndex"))
                            {
                                // The booked quantity replaces any template value, and MengeOld
                                // records that same value as the quantity read from the database.
                                splitPosition.Menge = rdSplitRuckmeldung.GetDecimal("Menge");
                                GesamtMenge = decimal.Add(GesamtMenge, splitPosition.Menge);
                                splitPosition.MengeOld = splitPosition.Menge;
                                splitPosition.AuspraegungsHandle = rdSplitRuckmeldung.GetInt32("AuspraegungId");
                                // Storage places, batches and serial numbers are read only for
                                // positions with a booked row; template-only positions keep what
                                // SplitPosition.Read set.
                                LagerdetailsReadIn(ref splitPosition);
                                backgroundPositionAdded = true;
                            }

                        }
                        // A booked row whose article, variant or index matches no template
                        // position becomes a new position, and its article data is fetched
                        // separately because it did not come through the template join.
                        if (!backgroundPositionAdded)
                        {
                            SplitPosition splitPosition = new SplitPosition(Mandant);
                            splitPosition.Artikelnummer = rdSplitRuckmeldung.GetString("Artikelnummer");
                            splitPosition.AuspraegungsHandle = rdSplitRuckmeldung.GetInt32("AuspraegungId");
                            splitPosition.SplitIndex = rdSplitRuckmeldung.GetInt16("SplitIndex");
                            // ReadArtikelData looks the article up by number, so Artikelnummer has
                            // to be assigned before this call.
                            ReadArtikelData(ref splitPosition);
                            splitPosition.Menge = rdSplitRuckmeldung.GetDecimal("Menge");
                            GesamtMenge = decimal.Add(GesamtMenge, splitPosition.Menge);
                            splitPosition.MengeOld = splitPosition.Menge;
                            LagerdetailsReadIn(ref splitPosition);
                            // Booked rows can reuse a SplitIndex that the template already
                            // occupies under another article. Such a row is renumbered to Count +
                            // 1, or the next free index above it, so with 3 positions it becomes
                            // index 4. The storage details read above still used the old index.
                            if (Positionen.ContainsKey(Convert.ToString(splitPosition.SplitIndex)))
                            {
                                splitPosition.SplitIndex = (short)(Positionen.Count + 1);
                                // The index climbs one step at a time until a key is free; with
                                // keys "1", "2" and "4", Count 3 gives 4, which is taken, so the
                                // row ends at 5.
                                while (Positionen.ContainsKey(Convert.ToString(splitPosition.SplitIndex)))
                                    splitPosition.SplitIndex++;
                                Positionen.Add(Convert.ToString(splitPosition.SplitIndex), splitPosition);
                            }
                            else
                            {
                                Positionen.Add(Convert.ToString(splitPosition.SplitIndex), splitPosition);
                            }                         

                        }
                    }
                }
            }
            // The count includes template positions and added booked positions; it is 0 when the
            // article has no split template and nothing was booked.
            return Positionen.Count;
        }

        /// <summary>
        /// Schreibt die Splittbuchungen
        /// </summary>
        /// <returns></returns>
        public bool SplitbuchungenWrite()
        {
            // Until SplitDatenRead has run the method returns false without touching the table, so
            // a new instance with its empty position list cannot delete stored rows.
            if (!_isLoaded)
            {
                return false;
            }

            // All stored split rows of this feedback and batch are deleted before the inserts, so
            // a position removed from Positionen is no longer in the table after the write.
            string sql = "DELETE  FROM KHKPpsRueckmeldungenSplit WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                " AND RueckmeldungsID = " + Convert.ToString(RueckmeldungsHandle) +
                " AND BatchID = " + Convert.ToString(BatchHandle);
            Mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            sql = "INSERT INTO KHKPpsRueckmeldungenSplit (Mandant, Artikelnummer, SplitIndex, Menge, LagerbuchID, Einzelpreis, AuspraegungID, RueckmeldungsID, BatchID, LagerJobID) " +
                "VALUES(@mandantId, @artikelnummer, @splitIndex, @menge, @lagerbuchId, @einzelpreis, @auspraegungId, @rueckmeldungsId, @batchId, @lagerJobId)";
            foreach (SplitPosition splitPosition in Positionen.Values)
            {
                // Every position gets a new command with its own parameter set, while the SQL text
                // is shared.
                IGenericCommand cmd = Mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sql);

                cmd.AppendInParameter("mandantId", typeof(short), Mandant.Id);
                cmd.AppendInParameter("artikelnummer", typeof(string), splitPosition.Artikelnummer);
                cmd.AppendInParameter("splitIndex", typeof(short), splitPosition.SplitIndex);
                cmd.AppendInParameter("menge", typeof(decimal), splitPosition.Menge);
                cmd.AppendInParameter("lagerbuchId", typeof(int), splitPosition.LagerbuchungsHandle);
                cmd.AppendInParameter("einzelpreis", typeof(decimal), splitPosition.Einzelpreis);
                cmd.AppendInParameter("auspraegungId", typeof(int), splitPosition.AuspraegungsHandle);
                cmd.AppendInParameter("rueckmeldungsId", typeof(int), RueckmeldungsHandle);
                cmd.AppendInParameter("batchId", typeof(int), BatchHandle);
                // LagerjobHandle is not set anywhere in this class, so each row gets the value the
                // caller assigned, or 0.
                cmd.AppendInParameter("lagerJobId", typeof(int), this.LagerjobHandle);
                
                cmd.ExecuteNonQuery();
                // After each insert MengeOld is set to the quantity just written.
                splitPosition.MengeOld = splitPosition.Menge;
            }

            return false;
        }

        /// <summary>
        /// Artikeldaten zu SplittPosition einlesen
        /// </summary>
        /// <param name="splitPosition"></param>
        private void ReadArtikelData(ref SplitPosition splitPosition)
        {
            // Reads the master flags for a position that had no template row, selecting the same
            // article columns as the template join, by company and article number, and using only
            // the first row.
            string sql = "SELECT Chargenpflicht,Nachweispflicht,Lagerplatzzuordnung,Matchcode,Lagermengeneinheit,DezimalstellenBasis,DezimalstellenLager,UmrechnungsfaktorLME,PlatzID,Lagerfuehrung FROM KHKArtikel" +
                " WITH(ReadUncommitted) WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                " AND Artikelnummer = " + SqlStrings.ToSqlString(splitPosition.Artikelnummer);
            using (IGenericReader rdArtikelDetails = this.Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow | GenericReaderBehaviour.KeepConnectionAlive))
            {
                rdArtikelDetails.Read();
                //Chargenpflicht
                splitPosition.HatChargen = (rdArtikelDetails.GetInt16("Chargenpflicht") == 3);//3=Zwingend erforderlich
                //SN Pflicht
                splitPosition.HatSeriennummer = (rdArtikelDetails.GetInt16("Nachweispflicht") == 3);
                //Lagerplatzzuordnung
                splitPosition.HatLagerplatzzuordnung = (bool)rdArtikelDetails.GetDBBoolean("Lagerplatzzuordnung");
                //Matchcode
                splitPosition.Matchcode = rdArtikelDetails.GetString("Matchcode");
                //LagerME
                splitPosition.LagerMe = rdArtikelDetails.GetString("Lagermengeneinheit");
                //NKSBasis
                splitPosition.NksBasis = rdArtikelDetails.GetInt16("DezimalstellenBasis");
                //NKSLager
                splitPosition.NksLager = rdArtikelDetails.GetInt16("DezimalstellenLager");
                //Umrechnungsfaktor
                splitPosition.UmrechnungsfaktorLagerMe = rdArtikelDetails.GetDecimal("UmrechnungsfaktorLME");
                //Lagerplatz
                splitPosition.LagerplatzHandle = rdArtikelDetails.GetInt32("PlatzID");
                //Lagerfuehrung
                splitPosition.HatLagerfuehrung = (bool)rdArtikelDetails.GetDBBoolean("Lagerfuehrung");
                // This runs after the database value was copied, so Lagerplatzzuordnung from
                // KHKArtikel is overridden whenever the LagerErweitert token is inactive.
                if (!Mandant.IsLicenseTokenActive("LagerErweitert"))
                {
                    //ohne Lizenz ist LP-Zuordnung zwingend aus!
                    splitPosition.HatLagerplatzzuordnung = false;
                }
            }
        }

        /// <summary>
        /// Liest die Lagerplatzdetails zur angegebenen <see cref="SplitPosition"/> aus
        /// </summary>
        /// <param name="splitPosition"></param>
        private void LagerdetailsReadIn(ref SplitPosition splitPosition)
        {
            // Storage rows of this feedback, batch and SplitIndex are joined to the storage places
            // for their short names and sorted by those names, which decides which place is read
            // first.
            string sql = "SELECT KHKPpsRueckmeldungenLager.*,KHKLagerplaetze.Kurzbezeichnung FROM KHKPpsRueckmeldungenLager WITH(Readuncommitted)" +
                " LEFT JOIN KHKLagerplaetze WITH(Readuncommitted) ON KHKPpsRueckmeldungenLager.Mandant = KHKLagerplaetze.Mandant AND KHKPpsRueckmeldungenLager.PlatzID = KHKLagerplaetze.PlatzID" +
                " WHERE KHKPpsRueckmeldungenLager.Mandant = " + Convert.ToString(Mandant.Id) +
                " AND KHKPpsRueckmeldungenLager.RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) +
                " AND KHKPpsRueckmeldungenLager.BatchID = " + Convert.ToString(BatchHandle) +
                " AND KHKPpsRueckmeldungenLager.SplitIndex = " + Convert.ToString(splitPosition.SplitIndex) +
                " ORDER BY KHKLagerplaetze.Kurzbezeichnung";
            // stufe is 0 before the first row. Without the LagerErweitert token it becomes 1 after
            // the first row and 2 once a later row has been merged. With the token it stays 0, so
            // each row creates its own place.
            short stufe = 0;

            using (IGenericReader readerLager = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow))
            {
                // Lagerplaetze is replaced only when storage rows exist; otherwise the position
                // keeps the collection it already had.
                if (readerLager.HasRows)
                {
                    splitPosition.Lagerplaetze = (new LagerPositionCollection());
                }
                while (readerLager.Read())
                {
                    // This branch is only reached without the token. It adds the row's quantity to
                    // the first place, so rows of 5 and 3 leave one place with Menge 8. Batches
                    // and serial numbers of these rows are gathered after the loop.
                    if (stufe > 0)//Hier kommen nur zusätzliche Lagerpositionen durch, diese werden im konkatiniert
                    {
                        LagerPosition LP = splitPosition.Lagerplaetze[0];
                        LP.Menge = decimal.Add(LP.Menge, readerLager.GetDecimal("Menge"));
                        stufe = 2;
                    }
                    else//Erste Lagerposition, hier setzen wir alle Eigenschaften normal
                    {
                        LagerPosition lagerPosition = new LagerPosition();
                        lagerPosition.PlatzHandle = readerLager.GetInt32("PlatzID");
                        // A PlatzID of 0 gets "*" as its short name instead of the joined value;
                        // the name is also passed when the place is added to Lagerplaetze.
                        lagerPosition.Kurzbezeichnung = lagerPosition.PlatzHandle == 0 ? "*" : readerLager.GetString("Kurzbezeichnung");
                        lagerPosition.Menge = readerLager.GetDecimal("Menge");
                        lagerPosition.LagerbuchungHandle = readerLager.GetInt32("LagerbuchungID");
                        lagerPosition.BestandBuchen = readerLager.GetDBBoolean("KZBestandBuchen");

                        // Batches are filtered by PlatzID as well as SplitIndex, so this query
                        // returns only the batches of the place in the current row.
                        sql = "SELECT Charge,Menge FROM KHKPpsRueckmeldungenChargen WITH(Readuncommitted)" +
                            " WHERE Mandant = " + Convert.ToString(Mandant.Id) + " AND RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) +
                            " AND BatchID = " + Convert.ToString(BatchHandle) +
                            " AND PlatzID = " + Convert.ToString(lagerPosition.PlatzHandle) +
                            " AND SplitIndex = " + Convert.ToString(splitPosition.SplitIndex);
                        using (IGenericReader readerChargen = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow))
                        {
                            // Finding batch rows marks the position as batch-managed, even if the
                            // article master said otherwise.
                            if (readerChargen.HasRows)
                            {
                                splitPosition.HatChargen = true;
                                lagerPosition.ChargenCollection = (new ChargenEintragCollection());
                            }

                            while (readerChargen.Read())
                            {
                                ChargenEintrag chargenEintrag = new ChargenEintrag();
                                chargenEintrag.Charge = readerChargen.GetString("Charge");
                                chargenEintrag.Menge = readerChargen.GetDecimal("Menge");
                                lagerPosition.ChargenCollection.Add(chargenEintrag);
                            }
                        }
                        sql = "SELECT Seriennummer FROM KHKPpsRueckmeldungenSerienNr WITH(Readuncommitted)" +
                            " WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                            " AND RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) +
                             " AND BatchID = " + Convert.ToString(BatchHandle) +
                            " AND PlatzID = " + Convert.ToString(lagerPosition.PlatzHandle) +
                            " AND SplitIndex = " + Convert.ToString(splitPosition.SplitIndex);

                        using (IGenericReader readerSerienr = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow))
                        {
                            // As with batches, stored serial numbers set HatSeriennummer
                            // regardless of the article's Nachweispflicht.
                            if (readerSerienr.HasRows)
                            {
                                //Hier haben wir Seriennummern
                                splitPosition.HatSeriennummer = true;
                                lagerPosition.SeriennummernEintraege = (new SeriennummernEintragCollection());
                            }
                            while (readerSerienr.Read())
                            {
                                SeriennummernEintrag seriennummernEintrag = new SeriennummernEintrag();
                                seriennummernEintrag.Seriennummer = readerSerienr.GetString("Seriennummer");
                                lagerPosition.SeriennummernEintraege.Add(seriennummernEintrag);
                            }
                        }
                        splitPosition.Lagerplaetze.Add(lagerPosition, lagerPosition.Kurzbezeichnung);

                        // The token is checked only on the first row, because stufe is no longer 0
                        // on later rows.
                        if (stufe == 0 && !Mandant.IsLicenseTokenActive("LagerErweitert"))
                        {
                            //Da wir nicht permanent auf Platztabellen gehen wollen und hier alle Lagerplätze gelsen werden, setzen wir die Verarsbeitung nach dem ersten LP außer man hat die unlimitierte Platzlizenz
                            stufe = 1;//1=Fertig - keine weiteren Lagerplätze auslesen 2 = ,mehr als 1, Ergebnis verdichtet
                        }
                    }
                }

                // After a merge, batches and serial numbers are read again across all places of
                // the SplitIndex and replace the first place's lists when rows exist; otherwise
                // the per-place lists from the loop stay.
                if (stufe == 2)//mehrere Lagerplätze mit Chargen oder SN
                {
                    #region Chargen
                    LagerPosition lagerPosition = splitPosition.Lagerplaetze[0];
                    // Batches are summed per Charge, so batch A with 2 on one place and 3 on
                    // another becomes one entry A with 5.
                    sql = "SELECT Charge,Sum(Menge) as SumMenge  FROM KHKPpsRueckmeldungenChargen WITH(Readuncommitted)" +
                        " WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                        " AND RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) +
                        " AND BatchID = " + Convert.ToString(BatchHandle) +
                        " AND SplitIndex = " + Convert.ToString(splitPosition.SplitIndex) +
                        " GROUP BY Charge";
                    using (IGenericReader readerChargen = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow))
                    {
                        //Es liegt Chargenartikel vor
                        if (readerChargen.HasRows)
                        {
                            splitPosition.HatChargen = true;
                            lagerPosition.ChargenCollection = (new ChargenEintragCollection());
                        }

                        while (readerChargen.Read())
                        {
                            ChargenEintrag chargenEintrag = new ChargenEintrag();
                            chargenEintrag.Charge = readerChargen.GetString("Charge");
                            chargenEintrag.Menge = readerChargen.GetDecimal("SumMenge");
                            lagerPosition.ChargenCollection.Add(chargenEintrag);
                        }
                    }
                    #endregion

                    #region Seriennummern
                    // Serial numbers are not grouped; every number of this SplitIndex, from any
                    // place, is listed on the first place.
                    sql = "SELECT Seriennummer FROM KHKPpsRueckmeldungenSerienNr WITH(Readuncommitted)" +
                           " WHERE Mandant = " + Convert.ToString(Mandant.Id) +
                           " AND RueckmeldungID = " + Convert.ToString(RueckmeldungsHandle) +
                            " AND BatchID = " + Convert.ToString(BatchHandle) +
                           " AND SplitIndex = " + Convert.ToString(splitPosition.SplitIndex);

                    using (IGenericReader readerSerienr = Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow))
                    {
                        //Es liegt Serienartikel vor
                        if (readerSerienr.HasRows)
                        {
                            //Hier haben wir Seriennummern
                            splitPosition.HatSeriennummer = true;
                            lagerPosition.SeriennummernEintraege = (new SeriennummernEintragCollection());
                        }
                        while (readerSerienr.Read())
                        {
                            SeriennummernEintrag seriennummernEintrag = new SeriennummernEintrag();
                            seriennummernEintrag.Seriennummer = readerSerienr.GetString("Seriennummer");
                            lagerPosition.SeriennummernEintraege.Add(seriennummernEintrag);
                        }
                    }
                    #endregion
                }
            }
        }
    }
}
