/*
 * Computes how many units of a trade bill of materials can be built from current stock. It runs
 * one SQL statement against the Mandant's database and reads a single integer from the result. The
 * query explodes every bill recursively, multiplying quantities down the levels. It then sums the
 * need per component and variant, divides each component's converted stock by that need, and keeps
 * the smallest result.
 */
using System;

namespace garsavan.Basics.Sage.Helpers


{
    public static class LagerbestandHelper
    {

        public static int GetLagerbestandFromHandelsstueckliste(Sagede.OfficeLine.Engine.Mandant mandant, String artikelnummer)
        {
       
            // The recursion starts from every bill row, not just the requested article; the filter
            // on Mandant, Hauptartikel and Stuecklistentyp applies only to the final result, and
            // Hauptartikel carries the top article down all levels. Stuecklistentyp = 0 is checked
            // on the component's own article row, and stock of 0 or less gives 0. Example: a part
            // needed 2 per sub-bill, with the sub-bill used 3 times, gives Menge 6; with 20 in
            // stock floor(20/6) = 3, and MIN picks the bottleneck.
            String query = @"
            WITH 
            Rekurs AS
            (
                   SELECT P.Mandant, 
                         P.Stueckliste AS Hauptartikel, 
			             P.Stueckliste AS Vaterartikel, 
                         P.Element As Artikelnummer, 
			             P.AuspraegungID,
			             P.Menge as Menge,
                         1 LEVEL
                   FROM KHKArtikelStueckliste P

                   UNION ALL

                   SELECT Pos.Mandant,
                         Rekurs.Hauptartikel, 
			             Pos.Stueckliste AS Vaterartikel, 
                         Pos.Element As Artikelnummer, 
			             Pos.AuspraegungID,
			             Pos.Menge * Rekurs.Menge as Menge,
                         LEVEL + 1
                   FROM Rekurs
                   JOIN KHKArtikelStueckliste Pos ON Rekurs.Mandant = Pos.Mandant AND Rekurs.Artikelnummer = Pos.Stueckliste
            )

            Select Min(Verfuegbar) Verfuegbar From (
            Select Erg.*, Verfuegbar = IIF(Erg.Lagerbestand <= 0, 0, Floor(Erg.Lagerbestand / Erg.Gesamtmenge)) From(
            Select Sub.*, A.Stuecklistentyp, Lagerbestand = Floor(V.Lagerbestand * A.UmrechnungsFaktorLME) From
            (
	            SELECT Mandant, Hauptartikel, Artikelnummer, AuspraegungID, SUM(Menge) GesamtMenge
	            FROM
	            (
		            SELECT Rekurs.*
		            FROM Rekurs
		            JOIN KHKArtikel A ON Rekurs.Artikelnummer = A.Artikelnummer AND Rekurs.Mandant = A.Mandant
		            JOIN KHKArtikelVarianten AV ON A.Artikelnummer = AV.Artikelnummer AND A.Mandant = AV.Mandant AND AV.AuspraegungID = Rekurs.AuspraegungID
	            ) R
	            
	            
	            GROUP BY Mandant, Hauptartikel, Artikelnummer, AuspraegungID
            ) Sub
            join KHKArtikelVarianten V on Sub.Mandant = V.Mandant and Sub.Artikelnummer = V.Artikelnummer and Sub.AuspraegungID = V.AuspraegungID
            join KHKArtikel A on V.Artikelnummer = A.Artikelnummer and V.Mandant = A.Mandant
            ) Erg
            ) Erg
            WHERE Erg.Mandant = @Mandant AND Erg.Hauptartikel = @Artikelnummer and Stuecklistentyp = 0
            ";



            Sagede.OfficeLine.Data.IGenericCommand cmd = mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand(query);

            // Bound by name to @Mandant and @Artikelnummer in the query; the Mandant id goes in as
            // Int16.
            cmd.AppendInParameter("Mandant", typeof(Int16), mandant.Id);
            cmd.AppendInParameter("Artikelnummer", typeof(String), artikelnummer);

            int verfuegbar = 0;

            using (Sagede.OfficeLine.Data.IGenericReader reader = cmd.ExecuteReader()) {

                // MIN without GROUP BY yields one row, so the initial 0 remains only if Read
                // returns false.
                if (reader.Read()) {
                    verfuegbar = reader.GetInt32("Verfuegbar");
                }

               
                
            }



            return verfuegbar;


        }
    }
}
