/*
 * Static helpers for production orders in the Office Line database. They read an order's project,
 * compute the break minutes to deduct from a work span using shift calendars, and rebuild
 * requirement-planning rows in KHKDispoArtikel for an order's stock receipt and for one of its
 * positions. PauseGet uses the employee or workstation flags to decide whose shift plan applies.
 * GetPausenFromSchichtModell then resolves that day's shift model, and PausenAdd sums the breaks
 * lying fully inside the span. Both dispo updaters delete the matching existing rows first, then
 * re-read the order data and insert at most one new row.
 */
using System;
using System.Data.SqlTypes;
using System.Globalization;
using Sagede.OfficeLine.Data;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.Tools;
using Sagede.OfficeLine.Wawi.Utilities;
using Sagede.OfficeLine.Pps.Tool;
using Sagede.OfficeLine.Pps.Kalender;

namespace garsavan.Basics.Sage.Wrappers.PPS.Helpers
{
    public static class Tools
    {
        #region "Public"

        /// <summary>
        /// Gibt ggf. die vorhandene Projektnummer zurück
        /// </summary>
        /// <param name="belegHandleFa"></param>
        /// <param name="mandant"></param>
        public static string ProjektnummerGetFromFa(int belegHandleFa, Mandant mandant)
        {
            // Returns the Projekt column of the order header matching the client and BelID, or an
            // empty string when no header row exists. A null mandant throws ArgumentNullException
            // before any query runs.
            string projektnummer = string.Empty;

            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            // Angaben aus dem Belegkopf durch Selectstatement ermitteln
            string sql =
                "SELECT Projekt FROM KHKPpsFaBelege WITH(Readuncommitted) \r\n" +
                        "WHERE Mandant = " + Convert.ToString(mandant.Id) + " \r\n" +
                        "AND BelID = " + Convert.ToString(belegHandleFa);

            // The numeric ids are concatenated straight into the SQL text. SingleRow reads only
            // the first matching header, and the ReadUncommitted hint lets the query see data that
            // is not yet committed.
            using (IGenericReader genReader = mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow | GenericReaderBehaviour.Optimize))
            {
                if (genReader.Read())
                {
                    projektnummer = genReader.GetString("Projekt");
                }
                else
                {
                    // Kein passender Eintrag in der Tabelle
                    return projektnummer;
                }
            }

            return projektnummer;
        }

        /// <summary>
        /// Ermittelt die abzuziehende Pausenzeit in Minuten
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="mitarbeiternummer"></param>
        /// <param name="arbeitsplatznummer"></param>
        /// <param name="datumZeitStart"></param>
        /// <param name="datumZeitEnde"></param>
        /// <param name="typ"></param>
        public static decimal PauseGet(Mandant mandant, string mitarbeiternummer, string arbeitsplatznummer, DateTime datumZeitStart, DateTime datumZeitEnde, short typ)
        {
            // SchichtplanTyp and SchichtplanKey select whose shift plan supplies the breaks. For a
            // typ other than 1 or 2 they stay empty, so GetPausenFromSchichtModell finds no plan
            // and the result is 0.
            string SchichtplanTyp = string.Empty;
            string SchichtplanKey = string.Empty;
            if (mandant == null)
            {
                //Kein Mandant
                return 0;
            }

            // Any exception, including an unparsable break time inside PausenAdd, turns the whole
            // result into 0 instead of propagating.
            try
            {
                // Typ prüfen
                switch (typ)
                {
                    // Typ 1 uses the employee's shift plan. It needs a non-empty employee number
                    // whose KHKMitarbeiter row has Pausenabzug set; a missing row counts as false
                    // through the lookup default.
                    case 1:
                        if ((mitarbeiternummer == string.Empty) || (mandant.MainDevice.Lookup.GetBoolean("Pausenabzug", "KHKMitarbeiter", "Mandant = " + Convert.ToString(mandant.Id) + " AND Nummer = " + SqlStrings.ToSqlString(mitarbeiternummer), false) == false))
                        {
                            return 0;
                        }
                        SchichtplanTyp = "HR";
                        SchichtplanKey = mitarbeiternummer;
                        break;
                    // Typ 2 uses the workstation's shift plan. The workstation's Pausenabzug flag
                    // enables the deduction; if it is unset, the employee's flag can enable it
                    // instead, but the breaks still come from the workstation's plan.
                    case 2:
                        if (arbeitsplatznummer == string.Empty)
                        {
                            return 0;
                        }
                        if (mandant.MainDevice.Lookup.GetBoolean("Pausenabzug", "KHKPpsArbeitsplaetze", "Mandant = " + Convert.ToString(mandant.Id) + " AND Arbeitsplatznummer = " + SqlStrings.ToSqlString(arbeitsplatznummer), false) == false)
                        {
                            if ((mitarbeiternummer == string.Empty) || (mandant.MainDevice.Lookup.GetBoolean("Pausenabzug", "KHKMitarbeiter", "Mandant = " + Convert.ToString(mandant.Id) + " AND Nummer = " + SqlStrings.ToSqlString(mitarbeiternummer), false) == false))
                            {
                                return 0;
                            }
                        }
                        SchichtplanTyp = "AP";
                        SchichtplanKey = arbeitsplatznummer;
                        break;
                }

                // Breaks from the start day's shift model are placed on the start date.
                SchichtModellPositionCollection pausen = GetPausenFromSchichtModell(mandant, datumZeitStart, SchichtplanTyp, SchichtplanKey);
                decimal pause = 0;
                if (pausen != null)
                {
                    pause = PausenAdd(pausen, datumZeitStart, datumZeitEnde, false);
                }

                // When the span crosses midnight, the end day's shift model is added as well,
                // placed on the end date. Only the start and end days are looked up. Example: for
                // 22:00 Monday to 06:00 Tuesday, a Monday break 23:00–23:30 and a Tuesday break
                // 02:00–02:15 give 45 minutes.
                if (DateTime.Compare(datumZeitStart.Date, datumZeitEnde.Date) < 0)
                {
                    // Wo fängt der morgige Tag an, jetzt neue Schicht holen
                    pausen = GetPausenFromSchichtModell(mandant, datumZeitEnde, SchichtplanTyp, SchichtplanKey);

                    if (pausen != null)
                    {
                        pause += PausenAdd(pausen, datumZeitStart, datumZeitEnde, true);
                    }
                }

                return pause;

            }
            catch (Exception)
            {
                return 0;
            }
        }

        #endregion

        #region "Private"


        /// <summary>
        /// Time of day truncated to whole seconds; milliseconds are dropped.
        /// </summary>
        internal static TimeSpan GetTimeValue(DateTime value)
        {
            return new TimeSpan(value.Hour, value.Minute, value.Second);
        }

        /// <summary>
        /// Midnight, meaning zero ticks, counts as no time.
        /// </summary>
        internal static bool HasTime(TimeSpan value)
        {
            return (value.Ticks > 0);
        }

        /// <summary>
        /// True when the time of day, measured to the second, is after midnight; milliseconds alone
        /// do not count.
        /// </summary>
        internal static bool HasTime(DateTime value)
        {
            return HasTime(new TimeSpan(value.Hour, value.Minute, value.Second));
        }

        /// <summary>
        /// DateTime.MinValue is written as DBNull and any other value as it is; a null command
        /// throws ArgumentNullException.
        /// </summary>
        internal static void AppendInParameterOrDbNull(ref IGenericCommand command, string name, DateTime value)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            if (DateTime.Compare(value, DateTime.MinValue) == 0)
                command.AppendInParameter(name, typeof(DateTime), DBNull.Value);
            else
                command.AppendInParameter(name, typeof(DateTime), value);
        }

        /// <summary>
        /// Passes DBNull whenever Info.IsNullOrEmpty reports the value as null or empty, otherwise
        /// the value with the given type.
        /// </summary>
        internal static void AppendInParameterOrDbNull(ref IGenericCommand command, string name, Type dataType, object value)
        {
            if (command == null)
                throw new ArgumentNullException("command");

            command.AppendInParameter(name, dataType, Info.IsNullOrEmpty(value) ? DBNull.Value : value);
        }

        /// <summary>
        /// Sums the full length in minutes of every break lying completely inside the work span.
        /// Breaks are stored as de-DE strings and only their time of day is used. That time is
        /// placed on the start date, or on the end date when istTageswechsel is set.
        /// </summary>
        private static decimal PausenAdd(SchichtModellPositionCollection pausen, DateTime datumZeitStart, DateTime datumZeitEnde, bool istTageswechsel)
        {
            decimal pause = 0;

            foreach (var pausenEintrag in pausen)
            {
                // Parsing throws on text that is not a de-DE date or time; the only caller catches
                // this and returns 0.
                DateTime pauseStart = DateTime.Parse(pausenEintrag.PausenStart, new CultureInfo("de-DE"));
                DateTime pauseEnde = DateTime.Parse(pausenEintrag.PausenEnde, new CultureInfo("de-DE"));
                // Entries whose start or end parses to DateTime.MinValue are skipped.
                if ((DateTime.Compare(pauseStart, DateTime.MinValue) != 0) && (DateTime.Compare(pauseEnde, DateTime.MinValue) != 0))
                {
                    DateTime tage = istTageswechsel ? datumZeitEnde : datumZeitStart;

                    // Bug 20073: PausenAbzug erfolgt falsch wenn es eine Schicht über zwei Tage geht
                    // Schichtanfang
                    pauseStart = tage.Date.Add(Tools.GetTimeValue(pauseStart));
                    // Schichtende
                    if (pauseEnde == new DateTime(599265216000000000L))
                    {
                        // A break end equal to this fixed tick value is reset to
                        // DateTime.MinValue. Its time of day is zero, so the steps below place it
                        // at midnight of the following day.
                        pauseEnde = DateTime.MinValue;
                    }
                    pauseEnde = tage.Date.Add(Tools.GetTimeValue(pauseEnde));

                    // An end of 00:00:00 means the break runs up to midnight. It is moved to the
                    // next day so the length stays positive; for example, 23:30–00:00 gives 30
                    // minutes.
                    if (Tools.HasTime(pauseEnde) == false)
                    {
                        pauseEnde = pauseEnde.AddDays(1);
                    }

                    // Wenn Anfang vor der Pause und Ende nach der Pause, dann abziehen
                    if ((DateTime.Compare(datumZeitStart, pauseStart) < 0) & (DateTime.Compare(datumZeitEnde, pauseEnde) >= 0))
                    {
                        // A break counts in full only if work starts strictly before it and ends
                        // at or after its end; a partial overlap adds nothing. Example: work
                        // 06:00–14:00 with a break 12:00–12:30 adds 30 minutes, while work
                        // starting at 12:00 adds 0.
                        pause = pause + Convert.ToDecimal((double)(pauseEnde.Subtract(pauseStart).TotalMinutes));
                    }
                }
            }

            return pause;
        }

        /// <summary>
        /// Resolves the break list for one resource on one day. It takes the shift plan number from
        /// the employee (HR) or workstation (AP) master row, reads the shift calendar for that
        /// resource and date, then finds the plan's entry for the day and that day's shift model.
        /// Null is returned as soon as any step finds nothing, including for an unknown resource
        /// type.
        /// </summary>
        private static SchichtModellPositionCollection GetPausenFromSchichtModell(Mandant mandant, DateTime datumZeit, string ressourceTyp, string ressourceNummer)
        {
            string schichtplanNummer = string.Empty;

            SchichtRessource schichtRessource = new SchichtRessource();
            SchichtRessourceCollection schichtRessourcen = new SchichtRessourceCollection();

            switch (ressourceTyp)
            {
                case "HR":
                    schichtplanNummer = mandant.MainDevice.Lookup.GetString("Schichtplannummer", "KHKMitarbeiter", "Mandant = " + Convert.ToString(mandant.Id) + " AND Nummer = " + SqlStrings.ToSqlString(ressourceNummer), string.Empty);
                    break;
                case "AP":
                    schichtplanNummer = mandant.MainDevice.Lookup.GetString("Schichtplannummer", "KHKppsArbeitsplaetze", "Mandant = " + Convert.ToString(mandant.Id) + " AND Arbeitsplatznummer = " + SqlStrings.ToSqlString(ressourceNummer), string.Empty);
                    break;
            }

            if (schichtplanNummer == string.Empty)
            {
                return null;
            }

            // The calendar is read for this single resource only.
            schichtRessource.RessourceNummer = ressourceNummer;
            schichtRessource.RessourceTyp = ressourceTyp;

            schichtRessourcen.Add(schichtRessource);

            Schichtkalender schichtkalender = new Schichtkalender();
            schichtkalender.Initialize(mandant, false, false);

            string fehler = string.Empty;

            // The read starts at the requested date. The error text written into fehler is not
            // examined, so missing data shows up only through the Contains checks below.
            schichtkalender.Read(ref fehler, 1, schichtRessourcen, false, false, false, false, datumZeit.Date);

            SchichtPlan schichtplan = null;

            // A resource-specific plan wins over the plain plan number. It is keyed as
            // plan-type-number, for example S1-AP-100 for plan S1 and workstation 100.
            if (schichtkalender.Schichtplaene.Contains(schichtplanNummer + "-" + ressourceTyp + "-" + ressourceNummer))
            {
                // Für den Ressourcentyp und -nummer gibt es einen eigenen Schichtkalender
                schichtplan = schichtkalender.Schichtplaene[schichtplanNummer + "-" + ressourceTyp + "-" + ressourceNummer];
            }
            else
            {
                // Verwende Standardplan
                if (!schichtkalender.Schichtplaene.Contains(schichtplanNummer))
                {
                    return null;
                }

                schichtplan = schichtkalender.Schichtplaene[schichtplanNummer];
            }

            // A date without a shift day in the plan means no breaks.
            if (!schichtplan.Schichttage.Contains(datumZeit.Date))
            {
                return null;
            }

            SchichtTag schichtTag = schichtplan.Schichttage[datumZeit.Date];
            if (!schichtkalender.Schichtmodelle.Contains(schichtTag.Schichtmodell))
            {
                return null;
            }

            // Returns the break positions of the shift model assigned to that day.
            return schichtkalender.Schichtmodelle[schichtTag.Schichtmodell].SchichtmodellPausen;
        }

        #endregion
        /// <summary>
        /// Rebuilds the planned stock receipt of a production order in KHKDispoArtikel. The old
        /// FertigungLagerZugang row for the order is deleted, and a new row holds the still open
        /// quantity in stock units minus menge. A null mandant throws; handle 0 does nothing.
        /// </summary>
        public static void LagerzugangDispoUpdate(Mandant mandant, int belegHandleFa, decimal menge, short dezimalstellenBasis, decimal umrechnungsfaktorLme)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            if (belegHandleFa == 0)
            {
                return;
            }

            //delete first “bisherige”   => bisher wurde es ohne mengeneinheit (noch eine Ware eingelagert) abgezogen – das geht aber nicht mehr, da dann mischmasch enthalten ist
            string sql = "DELETE FROM KHKDispoArtikel WHERE Mandant = " + Convert.ToString(mandant.Id) + " AND Type = " + Convert.ToString((int)DispositionsTyp.FertigungLagerZugang) + " AND BelPosID = " + Convert.ToString(belegHandleFa);
            // The delete runs before any check. An order that is missing, inactive, not scheduled,
            // finished or fully produced is therefore left with no receipt row.
            mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);
            sql =
                "SELECT Artikelnummer, AuspraegungID, IstMenge, FertigungMenge, IstEingelastet, IstBeendet, Aktiv, " +
                "Fertigungsart, Sollendtermin, Projekt FROM KHKPpsFaBelege WITH(ReadUncommitted) " +
                "WHERE Mandant = " + Convert.ToString(mandant.Id)
                + " AND BelID = " + Convert.ToString(belegHandleFa);
            using (IGenericReader genReader = mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow | GenericReaderBehaviour.Optimize))
            {
                if (!genReader.Read())
                {
                    // Kein Datensatz vorhanden
                    return;
                }

                // Only active, scheduled (IstEingelastet) and unfinished orders get a new row.
                if (!genReader.GetDBBoolean("Aktiv")
                    || !genReader.GetDBBoolean("IstEingelastet")
                    || genReader.GetDBBoolean("IstBeendet"))
                {
                    return;
                }

                // Umrechungsfaktor von Basiseinheit zu Lagereinheit sowie Ferttigungsmenge

                decimal lagerzugangOffen = genReader.GetDecimal("Fertigungmenge") - genReader.GetDecimal("IstMenge");
                if (lagerzugangOffen <= 0)
                {
                    return;
                }
                // Worked example: FertigungMenge 100 and IstMenge 40 leave 60 open. With factor 2
                // that is 120, and minus menge 20 it leaves 100, which is then rounded to
                // dezimalstellenBasis places. A result of 0 or less writes nothing.
                lagerzugangOffen = (lagerzugangOffen * umrechnungsfaktorLme) - menge;
                lagerzugangOffen = BasicFunctions.RoundFix(lagerzugangOffen, dezimalstellenBasis, (short)1);
                if (lagerzugangOffen <= 0)
                    return;

                // Datensatz anlegen

                sql =
                    "INSERT INTO KHKDispoArtikel (Mandant, Type, BelPosID, Artikelnummer, Liefertermin, Lieferwoche, AuspraegungID, " +
                    "Projektnummer, Menge, Lieferant, Materialteileart) " +
                    "VALUES(@mandantId, @type, @belPosId, @artikelnummer, @liefertermin, @lieferwoche, @auspraegungId, " +
                    "@projektnummer, @menge, @lieferant, @materialteileart)";

                IGenericCommand gcWrite = mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sql, false);
                gcWrite.AppendInParameter("mandantId", typeof(int), mandant.Id);
                gcWrite.AppendInParameter("type", typeof(short), DispositionsTyp.FertigungLagerZugang);
                gcWrite.AppendInParameter("belPosId", typeof(int), belegHandleFa);
                gcWrite.AppendInParameter("artikelnummer", typeof(string), genReader.GetString("Artikelnummer"));
                // The delivery date is the order's planned end date without time, and the week is
                // its DIN 1355 calendar week.
                gcWrite.AppendInParameter("liefertermin", typeof(DateTime), genReader.GetDateTime("Sollendtermin").Date);
                gcWrite.AppendInParameter("lieferwoche", typeof(int), CalendarWeekDIN1355.FromDate(genReader.GetDateTime("Sollendtermin").Date).ToInt32);
                gcWrite.AppendInParameter("auspraegungId", typeof(int), genReader.GetInt32("AuspraegungID"));
                gcWrite.AppendInParameter("projektnummer", typeof(string), genReader.GetString("Projekt"));
                gcWrite.AppendInParameter("menge", typeof(decimal), lagerzugangOffen);

                // Fremdfertiger ermitteln, wenn Rüstzeit bzw. Abschätzfertigung
                string fremdfertiger = string.Empty;
                // For Fertigungsart FF, the supplier comes from an active FF position of the
                // order. Without such a supplier, lieferant and materialteileart are written as
                // null; with one, materialteileart is FF.
                if (genReader.GetString("Fertigungsart") == "FF")
                {
                    fremdfertiger = mandant.MainDevice.GenericConnection.Lookup.GetString(
                    "Fremdfertiger",
                    "KHKPpsFaBelegePositionen",
                    "Mandant = " + Convert.ToString(mandant.Id) + " AND BelID = " + Convert.ToString(belegHandleFa)
                    + " AND Aktiv = -1 AND Ressourcetyp = " + SqlStrings.ToSqlString("FF"),
                    string.Empty);
                }

                if (fremdfertiger != string.Empty)
                {
                    gcWrite.AppendInParameter("lieferant", typeof(string), fremdfertiger);
                    gcWrite.AppendInParameter("materialteileart", typeof(string), "FF");
                }
                else
                {
                    gcWrite.AppendInParameter("lieferant", typeof(string), DBNull.Value);
                    gcWrite.AppendInParameter("materialteileart", typeof(string), DBNull.Value);
                }

                gcWrite.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Aktualisiert die Dispositionseinträge einer Fertigungsauftragsposition
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="rueckmeldungInternal"></param>
        public static void UpdatePositionDispo(Mandant mandant, RueckmeldungInternal rueckmeldungInternal)
        {
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            // Forwards the feedback's position handle, order handle, article, characteristic,
            // stock unit factor and both decimal place counts to the overload below, widening the
            // handles to long.
            Tools.UpdatePositionDispo(mandant, (long)rueckmeldungInternal.BelegPositionsHandle, (long)rueckmeldungInternal.BelegHandle, rueckmeldungInternal.Artikelnummer, rueckmeldungInternal.AuspraegungsHandle, rueckmeldungInternal.UmrechnungsfaktorLagermengeneinheit, rueckmeldungInternal.NksBasis, rueckmeldungInternal.NksLager);
        }

        /// <summary>
        /// Aktualisiert die Dispositionseinträge einer Fertigungsauftragsposition
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="belegPositionHandle"></param>
        /// <param name="belegHandle"></param>
        /// <param name="artikelnummer"></param>
        /// <param name="auspraegungId"></param>
        /// <param name="umrechnungsfaktorLme"></param>
        /// <param name="nksBasis"></param>
        /// <param name="nksLager"></param>
        public static void UpdatePositionDispo(Mandant mandant, long belegPositionHandle, long belegHandle, string artikelnummer, int auspraegungId, decimal umrechnungsfaktorLme, short nksBasis, short nksLager)
        {
            // Rebuilds the requirement-planning row of one order position. Existing rows of types
            // 70, 80 and 81 for this order and position are deleted. Then, if the position is
            // still open, a row is inserted for the quantity still to be taken. A null mandant
            // throws; position handle 0 does nothing.
            if (mandant == null)
            {
                throw new ArgumentNullException("mandant");
            }

            if (belegPositionHandle == 0)
            {
                return;
            }

            //delete first “bisherige” 
            string sql =
                @"
                        DELETE FROM KHKDispoArtikel 
                        WHERE Mandant = " + Convert.ToString(mandant.Id) + @" 
                        AND BelPosID = " + Convert.ToString(belegHandle) + @" 
                        AND BelPosStID = " + Convert.ToString(belegPositionHandle) + @"
                        AND Type IN (70,80,81)";
            // As with the stock receipt, the delete comes before every check. A position that is
            // inactive, finished or fully consumed therefore keeps no row.
            mandant.MainDevice.GenericConnection.ExecuteNonQuery(sql);

            // Prüfen ob der Artikel einer Lagerführung unterliegt
            var lagerfuehrung = mandant.MainDevice.GenericConnection.Lookup.GetInt16("Lagerfuehrung", "KHKArtikel", "Artikelnummer=" + SqlStrings.ToSqlString(artikelnummer) + " AND Mandant=" + Convert.ToString((int)mandant.Id), 0) != 0;

            // Abfragen der bisher zugebuchten Lagerentnahmen
            string sqlLager = !lagerfuehrung ?
                "SELECT SUM(Menge) AS MengeEntnahme FROM KHKPpsRueckmeldungen " +
                " WHERE BelPosID=" + Convert.ToString(belegPositionHandle) + " AND Mandant=" + Convert.ToString(mandant.Id)
              :
                "SELECT SUM(LAGER.Menge) AS MengeEntnahme FROM KHKPpsRueckmeldungen RM" +
                " INNER JOIN KHKPpsRueckmeldungenLager LAGER ON RM.RueckmeldungID=LAGER.RueckmeldungID AND RM.Mandant=LAGER.Mandant" +
                " WHERE RM.Mandant=" + Convert.ToString(mandant.Id) + " AND RM.BelID=" + Convert.ToString(belegHandle) + " AND RM.BelPosID=" + Convert.ToString(belegPositionHandle) +
                " AND LAGER.LagerbuchungID<>0";



            // Quantity already booked. For articles without stock keeping (Lagerfuehrung 0 or no
            // article row), it is the sum of feedback Menge for the position. Otherwise it is the
            // sum of the feedback's stock rows whose LagerbuchungID is not 0. SUM yields NULL when
            // nothing matches, which leaves 0.
            decimal bisherigeMenge = 0;

            using (IGenericReader genReader = mandant.MainDevice.GenericConnection.ExecuteReader(sqlLager, GenericReaderBehaviour.Optimize))
            {
                if (genReader.HasRows)
                {
                    genReader.Read();
                    if (!genReader.IsDBNull("MengeEntnahme"))
                    {
                        bisherigeMenge = genReader.GetDecimal("MengeEntnahme");
                    }
                }
            }

            // Disporelevanten Belegpositionsinfos besorgen
            sql =
                "SELECT KHKPpsFaBelegePositionen.Sollmenge, KHKPpsFaBelegePositionen.Ressourcenummer, KHKPpsFaBelegePositionen.AuspraegungID, KHKPpsFaBelegePositionen.RessourceTyp, " +
                "KHKPpsFaBelegePositionen.IstMenge, KHKPpsFaBelegePositionen.Schwundart, KHKPpsFaBelegePositionen.Schwund, KHKPpsFaBelegePositionen.Bedarfstermin, KHKPpsFaBelegePositionen.Sollendtermin, " +
                "KHKPpsFaBelegePositionen.Aktiv,  KHKPpsFaBelege.Projekt, KHKPpsFaBelege.IstEingelastet, KHKPpsFaBelege.IstBeendet, KHKPpsFaBelegePositionen.Fremdfertiger, " +
                "KHKPpsFabelegePositionen.Materialteileart " +
                "FROM KHKPpsFaBelegePositionen WITH(Readuncommitted) " +
                "INNER JOIN KHKPpsFaBelege WITH(Readuncommitted) ON KHKPpsFaBelegePositionen.Mandant = KHKPpsFaBelege.Mandant AND KHKPpsFaBelegePositionen.BelID = KHKPpsFaBelege.BelID " +
                "WHERE KHKPpsFaBelegePositionen.Mandant = " + Convert.ToString(mandant.Id) + " " +
                "AND KHKPpsFaBelegePositionen.BelID = " + Convert.ToString(belegHandle) + " " +
                "AND KHKPpsFaBelegePositionen.BelPosID = " + Convert.ToString(belegPositionHandle);

            using (IGenericReader genReader = mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.SingleRow))
            {
                // A missing row, an inactive position, an order not scheduled or already finished,
                // or a position with Materialteileart IT all end here without a new row.
                if (!genReader.Read())
                {
                    // Kein Datensatz vorhanden
                    return;
                }

                // Position weder aktiv, nicht eingelastet oder beendet
                if (!genReader.GetDBBoolean("Aktiv") || !genReader.GetDBBoolean("IstEingelastet") || genReader.GetDBBoolean("IstBeendet") || genReader.GetString("Materialteileart") == "IT")
                {
                    return;
                }

                // Sollmenge zur Disporechnung eingelesen
                decimal sollmenge = genReader.GetDecimal("SollMenge");

                // Restmenge Entnahme berechnen
                decimal entnahmeOffen = sollmenge - bisherigeMenge;

                // Nur wenn es was rauszubuchen gilt
                if (entnahmeOffen > 0)
                {

                    // The open quantity is Sollmenge minus the booked quantity. It is used only
                    // when positive and is converted by the factor unless the factor is exactly 1.
                    if (umrechnungsfaktorLme != 1)
                        entnahmeOffen *= umrechnungsfaktorLme;

                    // Schwund zur Entnahmemenge dazurechnen und negieren wenn RessourceTyp MA                    
                    DispositionsTyp dispositionsTyp;
                    // Material positions (RessourceTyp MA) add shrinkage and are written as
                    // negative demand; other resource types stay positive as workstation load.
                    // Example: 6 open with Schwund 5 and Schwundart % gives 6 + 0.3 = 6.3, written
                    // as -6.3. An absolute Schwund of 2 gives -8.
                    if (genReader.GetString("RessourceTyp") == "MA")
                    {
                        if (genReader.GetString("Schwundart") != "%")
                        {
                            entnahmeOffen = entnahmeOffen + genReader.GetDecimal("Schwund");
                        }
                        else
                        {
                            // Percentage shrinkage is rounded to nksLager before it is added; the
                            // final amount is then rounded to nksBasis.
                            entnahmeOffen = entnahmeOffen + CommonTools.RoundLagerbestand(((entnahmeOffen / 100) * genReader.GetDecimal("Schwund")), nksLager);
                        }

                        entnahmeOffen = entnahmeOffen * -1;

                        dispositionsTyp = DispositionsTyp.MaterialbedarfFertigung;
                    }
                    else
                    {
                        dispositionsTyp = DispositionsTyp.ArbeitsplatzbelegungFertigung;
                    }

                    entnahmeOffen = BasicFunctions.RoundFix(entnahmeOffen, nksBasis, (short)1);

                    // Datensatz anlegen
                    sql =
                        @"INSERT INTO KHKDispoArtikel 
                        (Mandant, BelPosID, BelPosStID, Type, Artikelnummer, AuspraegungID, Liefertermin, Lieferwoche, Menge, Materialteileart, Lieferant, Projektnummer) 
                        VALUES  (@mandantId, @belegId, @belegPositionId, @type, @artikelnummer, @auspraegungId,  @liefertermin, @lieferwoche, @menge, @materialteileart, @lieferant, @projektnummer)";

                    IGenericCommand gcWrite = mandant.MainDevice.GenericConnection.CreateSqlStringCommand(sql);
                    gcWrite.AppendInParameter("mandantId", typeof(short), mandant.Id);
                    gcWrite.AppendInParameter("belegId", typeof(int), belegHandle);
                    gcWrite.AppendInParameter("belegPositionId", typeof(int), belegPositionHandle);
                    gcWrite.AppendInParameter("type", typeof(short), dispositionsTyp);
                    // The article comes from the position's Ressourcenummer; the artikelnummer
                    // parameter is used only for the stock-keeping lookup above.
                    gcWrite.AppendInParameter("artikelnummer", typeof(string), genReader.GetString("Ressourcenummer"));
                    gcWrite.AppendInParameter("auspraegungId", typeof(int), genReader.GetInt32("AuspraegungID"));
                    // Bedarfstermin is used when it holds a real date. A null or MinValue value
                    // falls back to the order's Sollendtermin. Either date is stored without time,
                    // together with its DIN 1355 week.
                    if (DateTime.Compare(genReader.GetNullableDateTime("Bedarfstermin").GetValueOrDefault(DateTime.MinValue), DateTime.MinValue) != 0)
                    {
                        gcWrite.AppendInParameter("liefertermin", typeof(DateTime), genReader.GetDateTime("Bedarfstermin").Date);
                        gcWrite.AppendInParameter("lieferwoche", typeof(int), CalendarWeekDIN1355.FromDate(genReader.GetDateTime("Bedarfstermin").Date).ToInt32);
                    }
                    else
                    {
                        gcWrite.AppendInParameter("liefertermin", typeof(DateTime), genReader.GetDateTime("Sollendtermin").Date);
                        gcWrite.AppendInParameter("lieferwoche", typeof(int), CalendarWeekDIN1355.FromDate(genReader.GetDateTime("Sollendtermin").Date).ToInt32);
                    }
                    gcWrite.AppendInParameter("menge", typeof(decimal), entnahmeOffen);
                    // Materialteileart, supplier and project are copied from the position and
                    // order row as read.
                    gcWrite.AppendInParameter("materialteileart", typeof(string), genReader.GetString("Materialteileart"));
                    gcWrite.AppendInParameter("lieferant", typeof(string), genReader.GetString("Fremdfertiger"));
                    gcWrite.AppendInParameter("projektnummer", typeof(string), genReader.GetString("Projekt"));


                    gcWrite.ExecuteNonQuery();
                }
            }
        }

    }
}
