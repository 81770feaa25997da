/*
 * Loads one split article position from a database row and attaches a single storage-place entry
 * with its current stock. Read takes the article, variant, tracking flags, unit data and storage
 * place from a row the caller has already positioned. It zeroes the quantities and price, then
 * calls LagerpositionenRead. That method relies on the article number, variant, place handle and
 * Mandant already being set, and queries the stock and short name for that place. The Mandant
 * passed to the constructor is required and supplies the license checks and database access.
 */
using System;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Wawi.LagerEngine;
using Sagede.Core.Tools;

namespace garsavan.Basics.Sage.Wrappers.PPS.Splits
{
     // Hilfsklasse um eine Position zu stemmeln
     public class SplitPosition
     {
          // Properties
          public string Artikelnummer { get; set; }
          public int AuspraegungsHandle { get; set; }
          public short SplitIndex { get; set; }
          public decimal Menge { get; set; }
          public decimal MengeOld { get; set; }
          public int LagerbuchungsHandle { get; set; }
          public decimal Einzelpreis { get; set; }
          public SeriennummernEintragCollection Seriennummern { get; set; }
          public ChargenEintragCollection ChargenEintraege { get; set; }
          public bool HatLagerzuordnung { get; set; }
          public LagerPositionCollection Lagerplaetze { get; set; }
          public bool HatSeriennummer { get; set; }
          public bool HatChargen { get; set; }
          public bool HatLagerplatzzuordnung { get; set; }
          public string Matchcode { get; set; }
          public string LagerMe { get; set; }
          public short NksBasis { get; set; }
          public short NksLager { get; set; }
          public decimal UmrechnungsfaktorLagerMe { get; set; }
          public bool HatLagerfuehrung { get; set; }
          public int LagerplatzHandle { get; set; }
          public Mandant Mandant { get; set; }

          /// <summary>
          /// A null Mandant throws ArgumentNullException, so the database and license code can use
          /// it without null checks.
          /// </summary>
          public SplitPosition(Sagede.OfficeLine.Engine.Mandant mandant)
          {     // ctor

               // Default-Belegung p wegen Verwendung in lvwReservierungen_ListItemGet
               Artikelnummer = string.Empty;
               this.Lagerplaetze = new LagerPositionCollection();
               Matchcode = string.Empty;
               LagerMe = string.Empty;
               this.Mandant = mandant ?? throw new ArgumentNullException(nameof(mandant));
          }
          /// <summary>
          /// Expects a reader already on a row that contains every column named below.
          /// </summary>
          public bool Read(IGenericReader reader)
          {
               // Lesen einer Position
               if (reader == null)
               {
                    throw new ArgumentNullException(nameof(reader));
               }

               // durchsplitte Artikelnummer
               this.Artikelnummer = reader.GetString("ArtikelnummerSplit");

               this.SplitIndex = reader.GetInt16("SplitIndex");

               // These values are not read from the row but reset on every Read, so Menge is still
               // 0 when LagerpositionenRead copies it into the storage entry.
               this.Menge = 0;
               this.LagerbuchungsHandle = 0;
               this.MengeOld = 0;
               this.Einzelpreis = 0;
               // auch aktuelle Auspraegungsangabe
               this.AuspraegungsHandle = reader.GetInt32("AuspraegungIDSplit");

               // Hat-Daten fuer Erweiterung
               this.HatChargen = reader.GetInt16("Chargenpflicht") == 3;
               // As with Chargenpflicht, only the value 3 sets the flag; any other value gives
               // false.
               this.HatSeriennummer = reader.GetInt16("Nachweispflicht") == 3;
               this.HatLagerplatzzuordnung = reader.GetDBBoolean("Lagerplatzzuordnung");
               this.Matchcode = reader.GetString("Matchcode");
               this.LagerMe = reader.GetString("Lagermengeneinheit");
               this.NksBasis = reader.GetInt16("DezimalstellenBasis");
               this.NksLager = reader.GetInt16("DezimalstellenLager");
               this.UmrechnungsfaktorLagerMe = reader.GetDecimal("UmrechnungsfaktorLME");
               this.LagerplatzHandle = reader.GetInt32("PlatzID");
               this.HatLagerfuehrung = reader.GetDBBoolean("Lagerfuehrung");

               // Without the LagerErweitert license token, the storage-place flag is forced off
               // whatever the column held.
               if (!this.Mandant.IsLicenseTokenActive("LagerErweitert"))
               {
                    this.HatLagerplatzzuordnung = false;
               }

               // Lagerplaetze lesen
               this.LagerpositionenRead();

               // Returns true whenever it finishes; failures show up as exceptions instead.
               return true;
          }
          /// <summary>
          /// Replaces Lagerplaetze with a new collection holding exactly one entry for
          /// LagerplatzHandle, dropping any earlier entries.
          /// </summary>
          private void LagerpositionenRead()
          {
               // Erstmal zuruecksetzen
               this.Lagerplaetze = new LagerPositionCollection();

               // Lager hinzufuegen
               LagerPosition lagerPos = new LagerPosition
               {
                    PlatzHandle = this.LagerplatzHandle,
                    Menge = this.Menge     // Im Augenblick einfach erstmal gesamte Bestandsmenge ins erste (einzige) Lager stellen
               };

               // A handle of 0 or less means no storage place, so the stock query is skipped and
               // the entry gets "*" as its short name.
               if (lagerPos.PlatzHandle > 0)
               {
                    string sql;

                    // Sums the stock of all matching rows for this article, variant, place and
                    // Mandant. The article number is quoted with SqlStrings.ToSqlString, while the
                    // numeric handles are inserted as plain text.
                    sql = "SELECT SUM(Bestand) AS Bestand FROM KHKLagerplatzbestaende " +
                          "WHERE Artikelnummer = " + SqlStrings.ToSqlString(this.Artikelnummer) + " " +
                          "AND AuspraegungID = " + Convert.ToString(this.AuspraegungsHandle) + " " +
                          "AND PlatzID = " + Convert.ToString(this.LagerplatzHandle) + " " +
                          "AND Mandant = " + Convert.ToString(this.Mandant.Id);

                    using (IGenericReader reader = this.Mandant.MainDevice.GenericConnection.ExecuteReader(sql, GenericReaderBehaviour.NextResult))
                    {
                         // If no row comes back, Bestand keeps whatever default LagerPosition
                         // gives it.
                         if (reader.Read())
                         {
                              lagerPos.Bestand = reader.GetDecimal("Bestand");
                         }
                    }

                    // The LagerErweitert token decides which column of the same KHKLagerplaetze
                    // row becomes the short name: Kurzbezeichnung with the token, Lagerkennung
                    // without it. The empty string is passed as the last argument in both cases.
                    if (this.Mandant.IsLicenseTokenActive("LagerErweitert"))
                    {
                         lagerPos.Kurzbezeichnung = this.Mandant.MainDevice.Lookup.GetString("Kurzbezeichnung", "KHKLagerplaetze", "Mandant = " + Convert.ToString(this.Mandant.Id) + " AND PlatzID = " + Convert.ToString(this.LagerplatzHandle), "");
                    }
                    else
                    {
                         lagerPos.Kurzbezeichnung = this.Mandant.MainDevice.Lookup.GetString("Lagerkennung", "KHKLagerplaetze", "Mandant = " + Convert.ToString(this.Mandant.Id) + " AND PlatzID = " + Convert.ToString(this.LagerplatzHandle), "");
                    }
               }
               else
               {
                    lagerPos.Kurzbezeichnung = "*";
               }

               // The short name also serves as the entry's key in the collection.
               Lagerplaetze.Add(lagerPos, lagerPos.Kurzbezeichnung);
          }
     }
}
