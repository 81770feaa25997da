/*
 * Finds and prepares print processes for documents. Druckprozess picks a process TAN that fits the
 * document's kind and form variant. DruckInit and Druckbelege both read the print documents of the
 * document's VKDruckprozess: DruckInit writes one print mark for each of them, and Druckbelege
 * loads them with the printer and tray assignments for the current user and machine. For purchase
 * documents, GetStapeldruckInfoEk reads a process's batch-print settings in whichever printer
 * control mode the Mandant has active, and InsertIntoStapeldruckEk uses them to queue documents
 * for batch printing. Druckprozess, DruckInit, GetStapeldruckInfoEk, Druckbelege and
 * DruckbelegZuordnung catch exceptions and fall back to 0, false, null, a partly filled collection
 * or unchanged values.
 */
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using garsavan.Basics.Sage.Extensions;
using garsavan.Basics.Sage.Helpers.Printing;
using garsavan.Logging;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.BelegEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garsavan.Basics.Sage.Helpers
{
    public static class DruckHelper
    {
        /// <summary>
        /// Standardprozess 
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="beleg"></param>
        /// <param name="standard">Nur Standardprozess?</param>
        /// <returns></returns>
        public static int Druckprozess(Mandant mandant, Beleg beleg, bool standard = true)
        {
            // standard arrives as a non-null value and batch is fixed to true, so this overload
            // always filters by IstStandard and only finds processes with batch-mode print
            // documents (Druckmodus 3).
            return Druckprozess(mandant, beleg, standard, batch: true);
        }
        /// <summary>
        /// Standardprozess 
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="beleg"></param>
        /// <param name="standard">Nur Standardprozess?</param>
        /// <param name="batch">Nur Stapeldruck, wenn true. </param>
        /// <returns></returns>
        public static int Druckprozess(Mandant mandant, Beleg beleg, bool? standard, bool? batch)
        {
            // A null standard or batch drops that filter entirely. For example, standard true,
            // batch null and an empty form variant give the clauses IstStandard=-1 and Variante is
            // null, with no Druckmodus condition.
            try
            {
                // The base query keeps processes that are shared by all Mandants (Mandant 0) or
                // belong to this one; every clause below is appended to this WHERE with AND.
                string sql = $@"
                    select distinct DPBA.DruckprozessTAN ,*
                    from KHKDruckprozesseBelegarten2 DPBA
                    left join KHKDruckprozesseDruckbelege2 DPDB
                    on DPBA.DruckprozessTAN=DPDB.DruckprozessTAN
                    left join KHKDruckprozesse2 DP
                    on DPBA.DruckprozessTAN=DP.TAN
                    where DPBA.Belegkennzeichen=@Belegkennzeichen and (DP.Mandant=0 or DP.Mandant=@Mandant)
                    ";

                IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand();
                if (standard.HasValue)
                {
                    sql += " and DPBA.IstStandard=@Standard";
                    // IstStandard stores true as -1 and false as 0, so standard true becomes the
                    // parameter value -1.
                    cmd.AppendInParameter("Standard", typeof(int), standard == true ? -1 : 0);
                }

                if (batch.HasValue)
                {
                    // Batch mode is Druckmodus 3: true keeps only print documents with 3, false
                    // only those with any other mode. The value is written straight into the SQL
                    // text, so no parameter is added.
                    sql += " and DPDB.Druckmodus" + (batch == true ? "=3" : "<>3");
                }

                // A document without a form variant matches only processes without one; a document
                // with a variant matches only processes with exactly that variant.
                if (string.IsNullOrWhiteSpace(beleg.Formularvariante))
                {
                    sql += " and DP.Variante is null";
                }
                else
                {
                    sql += " and DP.Variante=@Formularvariante";
                    cmd.AppendInParameter("Formularvariante", typeof(string), beleg.Formularvariante);
                }

                // For a positive Mandant Id, descending order puts a process defined for this
                // Mandant ahead of a shared one, so for Mandant 2 a row with Mandant 2 beats a row
                // with Mandant 0, and only the first row is read.
                sql += " order by DP.Mandant desc";

                // Standard and Formularvariante were added only together with their clauses above;
                // these two parameters are used by the base query and are always needed.
                cmd.CommandText = sql;
                cmd.AppendInParameter("Belegkennzeichen", typeof(string), beleg.Kennzeichen);
                cmd.AppendInParameter("Mandant", typeof(short), mandant.Id);

                using (IGenericReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        return reader.GetInt32("DruckprozessTAN");
                    }
                }
            }
            catch
            {
            }

            // Reached when no row matches or an exception occurred, so 0 stands for "no process
            // found".
            return 0;
        }

        /// <summary>
        /// Initialisiert diesen Beleg für den Ausdruck.
        /// </summary>
        /// <returns></returns>
        public static bool DruckInit(Mandant mandant, Beleg beleg)
        {
            // Writes one mark row per print document of the document's VKDruckprozess, tied to the
            // document's Handle. Existing marks are not removed here, so a second call for the
            // same document writes a second set.
            try
            {
                QueryParameterList qpl = new QueryParameterList();
                ClauseParameter cp = new ClauseParameter("DruckprozessTAN", beleg.VKDruckprozess);
                qpl.Add(cp);

                DruckprozesseDruckbelege2Set list = mandant.MainDevice.Entities.DruckprozesseDruckbelege2.GetList(qpl);
                foreach (DruckprozesseDruckbelege2Item druckitem in list)
                {
                    DruckbelegeKennzeichenItem it = mandant.MainDevice.Entities.DruckbelegeKennzeichen.CreateItem();
                    it.BelID = beleg.Handle;
                    it.Datum = DateTime.Today;
                    // Druckbeleg stays 0 and the print document is identified by DruckbelegTAN,
                    // the same split that InsertIntoStapeldruckEk uses when extended printer
                    // control is active.
                    it.Druckbeleg = 0;
                    it.Druckindex = druckitem.Druckindex;
                    // 6 is the mark value that the batch-print query in GetStapeldruckInfoEk
                    // labels "In Stapel".
                    it.Druckkennzeichen = 6;
                    it.Exemplare = druckitem.Exemplare;
                    it.Mandant = mandant.Id;
                    it.Mitarbeiter = mandant.Benutzer.Name;
                    it.Typ = (short)beleg.Erfassungsart;
                    it.BerichtName = druckitem.BerichtName;
                    it.DruckbelegTAN = druckitem.TAN;
                    it.Warten = druckitem.Warten;
                    it.Save();
                }

                // true only after every item has been saved; an exception in any lookup or Save
                // returns false, and items saved before it are not undone here.
                return true;
            }
            catch
            {

            }

            return false;
        }

        public static void InsertIntoStapeldruckEk(Mandant mandant, int druckprozessId, List<int> belIDs, string belegkennzeichen)
        {
            // When the settings can't be found (an id of 0 or less, no matching row, or a failed
            // query), the result is null and the overload below does nothing.
            DruckprozessData stapeldruckEkInfo = GetStapeldruckInfoEk(mandant, druckprozessId, belegkennzeichen);
            InsertIntoStapeldruckEk(mandant, stapeldruckEkInfo, belIDs);
        }
        public static void InsertIntoStapeldruckEk(Mandant mandant, DruckprozessData druckprozessInfo, List<int> belIDs)
        {
            // Requires settings and at least one positive ID; once this passes, the list is used
            // exactly as given.
            if (druckprozessInfo == null || belIDs == null || !belIDs.Any(x => x > 0))
            {
                return;
            }

            bool ek_erweiterteStapeldruckersteuerung = mandant.IsErweiterteDruckersteuerungAktiv();

            // Sets Status 1 on every listed purchase document of this Mandant; the IDs are joined
            // into an IN list, so [5, 9] gives IN (5,9).
            mandant.MainDevice.ConnectionAdoNet.ExecuteNonQuery(
$@"
			    UPDATE KHKEKBelege SET
			    [Status] = 1
			    WHERE Mandant = {mandant.Id} AND BelID IN ({string.Join(",", belIDs)})"
            );

            // Removes earlier purchase print marks (Typ 4100) for these documents first, so the
            // inserts below leave exactly one mark per document and queuing again does not pile up
            // rows.
            mandant.MainDevice.ConnectionAdoNet.ExecuteNonQuery(
$@"
			    DELETE FROM KHKDruckbelegeKennzeichen
			    WHERE Typ = 4100 AND Mandant = {mandant.Id} AND BelID IN ({string.Join(",", belIDs)})"
            );

            foreach (int belid in belIDs)
            {
                // In extended mode the number in Druckbeleg is the print document's TAN (see
                // GetStapeldruckInfoEk), so it goes into DruckbelegTan and Druckbeleg gets 0;
                // normal mode does the reverse. Example: Druckbeleg 17 in extended mode gives
                // Druckbeleg 0, DruckbelegTan 17 and the report name of TAN 17, or '*' if that
                // name is null.
                int druckbeleg = (ek_erweiterteStapeldruckersteuerung ? 0 : druckprozessInfo.Druckbeleg);
                int druckbelegTAN = (ek_erweiterteStapeldruckersteuerung ? druckprozessInfo.Druckbeleg : 0);
                // berichtname holds an SQL expression rather than a value: a subquery in extended
                // mode, the quoted literal '*' otherwise. It is pasted into the INSERT as written.
                string berichtname = (ek_erweiterteStapeldruckersteuerung ? $"ISNULL((SELECT TOP 1 BerichtName FROM KHKDruckprozesseDruckbelege2 WHERE [TAN] = {druckprozessInfo.Druckbeleg}), '*')" : "'*'");

                // Each ID gets one INSERT plus an UPDATE that stores the process number on the
                // document. Datum is taken from the database server's current date, not from
                // druckprozessInfo.Datum.
                mandant.MainDevice.ConnectionAdoNet.ExecuteNonQuery(
$@"
				    INSERT INTO KHKDruckbelegeKennzeichen (BelID, Druckbeleg, Mandant, Typ, Druckindex, Warten, Exemplare, Druckkennzeichen, Datum, Mitarbeiter, BerichtName, DruckbelegTan)
				    VALUES ({belid}, {druckbeleg}, {mandant.Id}, {druckprozessInfo.Typ}, {druckprozessInfo.Druckindex}, {druckprozessInfo.Warten}, {druckprozessInfo.Exemplare}, {druckprozessInfo.Druckkennzeichen}, {"CAST(GETDATE() AS DATE)"}, {mandant.Benutzer.Name.ToSql()}, {berichtname}, {druckbelegTAN});
                    UPDATE KHKEKBelege SET Druckprozess = {druckprozessInfo.Druckprozess} WHERE BelID = {belid} AND Mandant = {mandant.Id}"
                );
            }
        }

        public static DruckprozessData GetStapeldruckInfoEk(Mandant mandant, int druckprozessId, string belegkennzeichen)
        {
            // Ids of 0 or less return null without querying.
            if (druckprozessId <= 0)
            {
                return null;
            }

            // The mode selects which half of the UNION passes the outer filter, so only one table
            // family answers.
            bool ek_erweiterteStapeldruckersteuerung = mandant.IsErweiterteDruckersteuerungAktiv();

            // Created before the try, so after an exception the list is empty and the method
            // returns null.
            List<DruckprozessData> ret = new List<DruckprozessData>();

            try
            {
                // Both halves return the same columns. The normal half joins the KHKDruckprozesse
                // tables on Typ and Druckprozess. The extended half joins the tables ending in 2
                // on TAN and renames P.TAN and PD.TAN to Druckprozess and Druckbeleg. Both keep
                // only purchase processes (Typ 4100) with batch-print documents (Druckmodus 3) and
                // the given id.
                string query = $@"
		            SELECT *
                    FROM
                    (
	                    SELECT Druckersteuerung = 'normal', PBA.Belegkennzeichen, BA.Bezeichnung Belegart, P.Bezeichnung DruckprozessBezeichnung,
			                    P.Typ, P.Druckprozess, PD.Druckbeleg, PD.Druckindex, PD.Druckmodus, PD.Warten, PD.Exemplare,
			                    Druckkennzeichen = 6 /*In Stapel*/, Datum = CAST(GETDATE() AS DATE), Benutzer = {mandant.Benutzer.Name.ToSql()}
	                    FROM KHKDruckprozesse P 
	                    JOIN KHKDruckprozesseDruckbelege PD ON P.Typ = PD.Typ AND P.Druckprozess = PD.Druckprozess
	                    JOIN KHKDruckprozesseBelegarten PBA ON PD.Typ = PBA.Typ AND PD.Druckprozess = PBA.Druckprozess
	                    JOIN KHKEKBelegarten BA ON PBA.Belegkennzeichen = BA.Kennzeichen
	                    WHERE P.Typ = 4100 /*Einkauf*/ AND PD.Druckmodus = 3 /*Stapeldruck*/ AND P.Druckprozess = {druckprozessId}

	                    UNION ALL

	                    SELECT Druckersteuerung = 'erweitert', PBA.Belegkennzeichen, BA.Bezeichnung Belegart, P.Bezeichnung DruckprozessBezeichnung,
			                    P.Typ, P.[TAN] Druckprozess, PD.[TAN] Druckbeleg, PD.Druckindex, PD.Druckmodus, PD.Warten, PD.Exemplare,
			                    Druckkennzeichen = 6 /*In Stapel*/, Datum = CAST(GETDATE() AS DATE), Benutzer = {mandant.Benutzer.Name.ToSql()}
	                    FROM KHKDruckprozesse2 P 
	                    JOIN KHKDruckprozesseDruckbelege2 PD ON P.[TAN] = PD.DruckprozessTAN
	                    JOIN KHKDruckprozesseBelegarten2 PBA ON PD.DruckprozessTAN = PBA.DruckprozessTAN
	                    JOIN KHKEKBelegarten BA ON PBA.Belegkennzeichen = BA.Kennzeichen
	                    WHERE P.Typ = 4100 /*Einkauf*/ AND PD.Druckmodus = 3 /*Stapeldruck*/ AND P.[TAN] = {druckprozessId}
                    ) S
                    WHERE S.Druckersteuerung = {(ek_erweiterteStapeldruckersteuerung ? "erweitert" : "normal").ToSql()}";

                using (IGenericReader dr = mandant.MainDevice.ConnectionAdoNet.ExecuteReader(query))
                {
                    ret = new List<DruckprozessData>();
                    while (dr.Read())
                    {
                        // Druckkennzeichen is read as Int32 and narrowed to short because the
                        // literal 6 in the query comes back typed as int.
                        ret.Add(GetDruckprozessData(
                            dr.GetString("Belegkennzeichen"),
                            dr.GetString("Belegart"),
                            dr.GetString("DruckprozessBezeichnung"),
                            dr.GetInt16("Typ"),
                            dr.GetInt32("Druckprozess"),
                            dr.GetInt32("Druckbeleg"),
                            dr.GetInt16("Druckindex"),
                            dr.GetInt16("Druckmodus"),
                            dr.GetInt16("Warten"),
                            dr.GetInt16("Exemplare"),
                            (short)dr.GetInt32("Druckkennzeichen"),
                            dr.GetDateTime("Datum"),
                            dr.GetString("Benutzer"))
                            );
                    }
                }
            }
            catch (Exception) { }

            // If the process has several print documents, only the first row read is returned; no
            // rows give null.
            return ret.FirstOrDefault();
        }

        internal static DruckprozessData GetDruckprozessData(
            string belegkennzeichen,
            string belegart,
            string druckprozessBezeichnung,
            short typ,
            Int32 druckprozess,
            Int32 druckbeleg,
            short druckindex,
            short druckmodus,
            short warten,
            short exemplare,
            short druckkennzeichen,
            DateTime datum,
            string benutzer)
        {
            // Copies the reader values one to one into a new DruckprozessData.
            return new DruckprozessData
            {
                Belegkennzeichen = belegkennzeichen,
                Belegart = belegart,
                DruckprozessBezeichnung = druckprozessBezeichnung,
                Typ = typ,
                Druckprozess = druckprozess,
                Druckbeleg = druckbeleg,
                Druckindex = druckindex,
                Druckmodus = druckmodus,
                Warten = warten,
                Exemplare = exemplare,
                Druckkennzeichen = druckkennzeichen,
                Datum = datum,
                Benutzer = benutzer
            };
        }

        /// <summary>
        /// Liefert eine Collection mit alle Druckbelege eines DruckprozessID
        /// </summary>
        /// <returns></returns>
        public static DruckbelegCollection Druckbelege(Mandant mandant, Beleg beleg)
        {
            // Uses the document's VKDruckprozess as the process TAN.
            return Druckbelege(mandant, beleg.VKDruckprozess);
        }



        /// <summary>
        /// Liefert eine Collection mit alle Druckbelege eines DruckprozessID
        /// </summary>
        /// <returns></returns>
        public static DruckbelegCollection Druckbelege(Mandant mandant, int druckprozess)
        {
            // Returned on every path: with no matching rows it stays empty, and rows added before
            // an exception stay in it.
            DruckbelegCollection COL = new DruckbelegCollection();

            try
            {
                // Sorted by Druckindex, so the collection holds the print documents in their print
                // order.
                string sql = @"
select TAN, BerichtName, Exemplare, IstErstesExemplarEinOriginal
from KHKDruckprozesseDruckbelege2
where DruckprozessTAN=@TAN
order by Druckindex
";
                IGenericCommand cmd1 = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(sql);
                cmd1.AppendInParameter("TAN", typeof(Int32), druckprozess);

                using (IGenericReader r1 = cmd1.ExecuteReader())
                    while (r1.Read())
                    {
                        Druckbeleg druck;
                        // Each print document is added first and then receives its printer and
                        // tray assignment through DruckbelegZuordnung.
                        COL.Add(druck = new Druckbeleg(r1));
                        DruckbelegZuordnung(mandant, druck);
                    }
            }
            catch (Exception e)
            {
                // Logged, not rethrown, so callers get whatever was collected up to the error.
                Log.Error("Fehler in Druckbelege", e);
            }

            return COL;
        }

        public static void DruckbelegZuordnung(Mandant mandant, Druckbeleg druckbeleg)
        {
            // Fills the three printers and paper trays of one print document from an active
            // assignment row for its TAN.
            try
            {
                // Matches either the exact pair of user and machine or the '*'/'*' wildcard row.
                // '*' sorts before letters and digits, so descending by UserName puts the personal
                // row first, top 1 keeps it, and the wildcard row serves as fallback.
                string sql = @"
                    select top 1 Drucker1, Drucker2, Drucker3, Papierschacht1, Papierschacht2, Papierschacht3
                    from KHKDruckprozesseDruckbelegeBenutzer2
                    where DruckbelegTAN=@TAN and DruckerzuordnungAktiv!=0
                    and (
                    (UserName=@Username and ComputerName=@Computername)
                    or (UserName='*' and ComputerName='*')
                    )
                    order by UserName desc
                    ";
                IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(sql);
                cmd.AppendInParameter("TAN", typeof(Int32), druckbeleg.TAN);
                cmd.AppendInParameter("Username", typeof(string), mandant.Benutzer.Name);
                cmd.AppendInParameter("Computername", typeof(string), Environment.MachineName);

                using (IGenericReader r = cmd.ExecuteReader())
                {
                    // Without a matching row, the print document's printer and tray fields keep
                    // their previous values.
                    if (r.Read())
                    {
                        druckbeleg.Drucker1 = r.Get<string>("Drucker1");
                        druckbeleg.Drucker2 = r.Get<string>("Drucker2");
                        druckbeleg.Drucker3 = r.Get<string>("Drucker3");

                        druckbeleg.Fach1 = r.Get<string>("Papierschacht1");
                        druckbeleg.Fach2 = r.Get<string>("Papierschacht2");
                        druckbeleg.Fach3 = r.Get<string>("Papierschacht3");
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown; fields set before the failure keep their new
                // values.
                Log.Error("Fehler in DruckbelegZuordnung",e);
            }
        }

    }
}
