/*
 * Maps an outside article identifier (a customer's reference number, a supplier's order number or
 * an EAN) to the internal article number. Each method builds one SQL query limited to the
 * Mandant's Id, puts its string inputs through ToSql() into the text, and reads at most one row
 * from a reader on the Mandant's main connection. When no row matches, the methods return null, so
 * callers must treat null as "not found".
 */
using garsavan.Basics.Core.CoreExtensions.Datentypen;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Helpers
{
    public static class ArtikelHelper
    {
        /// <summary>
        /// Liefert die Artikelnummer des Kunden-Artikels zurück
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="kto"></param>
        /// <param name="referenznummer"></param>
        /// <returns></returns>
        public static string GetArtikelnummerByReferenznummer(Mandant mandant, string kto, string referenznummer)
        {
            // The match needs customer account and reference number together within the Mandant;
            // kto is compared with the Kunde column.
            string sql = $@"select Artikelnummer from KHKArtikelKunden 
                                where Mandant={mandant.Id} and Kunde={kto.ToSql()} and Referenznummer={referenznummer.ToSql()}";

            using (IGenericReader r = mandant.MainDevice.ConnectionAdoNet.ExecuteReader(sql))
            {
                // Only the first row is read; any further rows are ignored, and the using block
                // disposes the reader on every path.
                if (r.Read())
                {
                    return r.GetString("Artikelnummer");
                }
            }

            return null;
        }

        /// <summary>
        /// Liefert die Artikelnummer des Lieferanten-Artikels zurück
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="kto"></param>
        /// <param name="bestellnummer"></param>
        /// <returns></returns>
        public static string GetArtikelnummerByBestellnummer(Mandant mandant, string kto, string bestellnummer)
        {
            // Same pattern as the customer lookup, but over supplier articles: kto is compared
            // with Lieferant and the supplier's order number with Bestellnummer.
            string sql = $@"select Artikelnummer from KHKArtikelLieferant 
                                where Mandant={mandant.Id} and Lieferant={kto.ToSql()} and Bestellnummer={bestellnummer.ToSql()}";

            using (IGenericReader r = mandant.MainDevice.ConnectionAdoNet.ExecuteReader(sql))
            {
                if (r.Read())
                {
                    return r.GetString("Artikelnummer");
                }
            }

            return null;
        }

        /// <summary>
        /// Liefert die Artikelnummer anhand der EAN-Nummer
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="eanNummer"></param>
        /// <returns></returns>
        public static string GetArtikelnummerByEan(Mandant mandant, string eanNummer)
        {
            // top 1 keeps a single article number when several variant rows carry the same EAN
            // within the Mandant.
            string sql = $@"select top 1 Artikelnummer from KHKArtikelVarianten
                                where Mandant={mandant.Id} and EANNummer={eanNummer.ToSql()}";

            using (IGenericReader r = mandant.MainDevice.ConnectionAdoNet.ExecuteReader(sql))
            {
                if (r.Read())
                {
                    return r.GetString("Artikelnummer");
                }
            }

            return null;
        }

    }
}
