/*
 * Checks document calculation, schema validation, data readers, encrypted config and client
 * helpers of garsavan.Basics.Sage against the rows SageFixture has put in its database. Calculate
 * builds a sales BelegCalculator with one article position per tuple and one tax entry per
 * distinct tax code. It then calculates for period 202601 in the given currency on a fresh
 * connection and fails the test at once if Calculate returns false. The expected amounts follow
 * from tax code 1 taking 19 % and code 2 taking 7 % (0.35 on 5.00). [Collection("Sage")] makes
 * these tests share the fixture without running in parallel with the rest of the collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using garsavan.Basics.Core.Data;
using garsavan.Basics.Sage.Data;
using garsavan.Basics.Sage.Extensions;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Helpers.BelegCalculate;
using garsavan.Basics.Sage.Helpers.PrintingV2;
using garsavan.Basics.Sage.Helpers.SageValidation;
using garsavan.Basics.Sage.Helpers.SageValidation.Schemas;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Data.Entities.Main;
using Sagede.OfficeLine.Wawi.BelegEngine;
using Sagede.OfficeLine.Wawi.Tools;
using Xunit;

namespace Sage.Tests
{
    /// <summary>Document calculation, schema validation, data readers and client helpers of garsavan.Basics.Sage against the SQL Server stand-in.</summary>
    [Collection("Sage")]
    public class JobTests
    {
        private readonly SageFixture f;
        public JobTests(SageFixture fixture) { f = fixture; }

        /// <summary>
        /// Preiseinheit 1 and two price decimals make each position's net amount Menge times
        /// Einzelpreis.
        /// </summary>
        private static BelegpositionCalculate Position(BelegCalculator beleg, decimal menge, decimal preis, short steuercode) =>
            new BelegpositionCalculate(beleg) { Menge = menge, Einzelpreis = preis, EinzelpreisNks = 2, Steuercode = steuercode, PositionstypCalculate = PositionstypCalculate.Artikel, Preiseinheit = 1 };

        private BelegCalculator Calculate(string wkz, params (decimal Menge, decimal Preis, short Steuercode)[] positionen)
        {
            var beleg = new BelegCalculator(ErfassungsartCalculate.Verkauf);
            foreach (var p in positionen) beleg.Positionen.Add(Position(beleg, p.Menge, p.Preis, p.Steuercode));
            var steuern = new BelegCalculateSteuerCollection();
            // Distinct gives each code one tax entry even when several positions share it.
            foreach (var code in positionen.Select(p => p.Steuercode).Distinct()) steuern.Add(new BelegCalculateSteuer(code));
            using (var conn = f.Open())
                Assert.True(beleg.Calculate(conn, 202601, wkz, steuern));
            return beleg;
        }

        [Fact]
        public void BelegCalculatorComputesNetTaxAndGrossFromTheTaxTable()
        {
            // Net is 2 × 10.00 + 1 × 5.00 = 25.00. Tax is 20.00 × 19 % = 3.80 plus 5.00 × 7 % =
            // 0.35. Gross is 29.15.
            var beleg = Calculate("EUR", (2m, 10.00m, (short)1), (1m, 5.00m, (short)2));

            Assert.Equal(25.00m, beleg.Nettobetrag);
            Assert.Equal(3.80m + 0.35m, beleg.Steuerbetrag);
            Assert.Equal(29.15m, beleg.Bruttobetrag);
            // In EUR the Ew net amount equals the plain net amount.
            Assert.Equal(beleg.Nettobetrag, beleg.NettobetragEw);
        }

        [Fact]
        public void BelegCalculatorRoundsTheTaxPerCodeToTheCurrency()
        {
            // 10.05 at 19 % is 1.9095: rounded to the currency's two places
            var beleg = Calculate("EUR", (1m, 10.05m, (short)1));
            Assert.Equal(1.91m, beleg.Steuerbetrag);
            // Gross is 10.05 + 1.91 = 11.96, so it is built from the rounded tax.
            Assert.Equal(11.96m, beleg.Bruttobetrag);
        }

        [Fact]
        public void BelegCalculatorRefusesAForeignCurrency()
        {
            // A foreign currency throws a plain Exception with this message rather than returning
            // false.
            Assert.Equal("Fremdwährung wird nicht supported", Assert.Throws<Exception>(() => Calculate("CHF", (1m, 10.00m, (short)1))).Message);
        }

        [Fact]
        public void BelegCalculatorRefusesWithoutPeriodOrCurrency()
        {
            var beleg = new BelegCalculator(ErfassungsartCalculate.Verkauf);
            using (var conn = f.Open())
            {
                // Period 0 and an empty currency both return false without throwing, even with no
                // positions.
                Assert.False(beleg.Calculate(conn, 0, "EUR", new BelegCalculateSteuerCollection()));
                Assert.False(beleg.Calculate(conn, 202601, "", new BelegCalculateSteuerCollection()));
            }
        }

        [Fact]
        public void ValidatorReportsTheFieldsThatBreakTheSchema()
        {
            var validator = new Validator();

            // Chargenpflicht 1 passes the schema while 5 fails it, so the field has a range check.
            var valid = validator.Validate<SageArtikel>(new ArtikelItem { Artikelnummer = "ART-1", Chargenpflicht = 1 }, f.Mandant);
            Assert.False(valid.HasError, valid.GetSummaryDescription());

            // Two broken fields give exactly two messages, one per field.
            var invalid = validator.Validate<SageArtikel>(new ArtikelItem { Artikelnummer = null, Chargenpflicht = 5 }, f.Mandant);
            Assert.Equal(2, invalid.ValidationResultMessages.Count);
            Assert.Contains(invalid.ValidationResultMessages, m => m.Message.Contains("Die Artikelnummer muss immer gefüllt sein!"));
            Assert.Contains(invalid.ValidationResultMessages, m => m.Message.Contains("'Chargenpflicht'"));
        }

        [Fact]
        public void ValidatorChecksLengthAndNull()
        {
            var validator = new Validator();
            // A 32-character number with a valid Chargenpflicht 0 yields exactly one message.
            var tooLong = validator.Validate<SageArtikel>(new ArtikelItem { Artikelnummer = new string('A', 32), Chargenpflicht = 0 }, f.Mandant);
            Assert.Single(tooLong.ValidationResultMessages);
            // A null instance is reported as an error, not thrown.
            var noInstance = validator.Validate<SageArtikel>(null, f.Mandant);
            Assert.True(noInstance.HasError);
        }

        /// <summary>
        /// Rows map onto these properties by column name. Mandant is short to match a smallint
        /// column.
        /// </summary>
        public class Variante
        {
            public string Artikelnummer { get; set; }
            public string EANNummer { get; set; }
            public short Mandant { get; set; }
        }

        [Fact]
        public void DataReadersDataStoreAndConfigGoThroughTheClientConnection()
        {
            // No Mandant filter here, so ART-2 of Mandant 2 appears as the second row.
            var viaDevice = f.Mandant.MainDevice.SqlQryToList<Variante>("SELECT Mandant, Artikelnummer, EANNummer FROM KHKArtikelVarianten ORDER BY Artikelnummer");
            Assert.Equal(new[] { "ART-1", "ART-2" }, viaDevice.Select(v => v.Artikelnummer));
            Assert.Equal((short)2, viaDevice[1].Mandant);

            var cmd = f.Mandant.MainDevice.ConnectionAdoNet.CreateSqlStringCommand("SELECT Artikelnummer, EANNummer FROM KHKArtikelVarianten WHERE Mandant = @Mandant");
            // Filtering by the fixture's Mandant leaves only ART-1.
            cmd.AppendInParameter("Mandant", typeof(short), f.Mandant.Id);
            var viaCommand = cmd.ExecuteReaderToList<Variante>();
            Assert.Equal("4000000000017", Assert.Single(viaCommand).EANNummer);

            var store = new DataStoreMandant(f.Mandant);
            var parameters = new CommandParameterCollection();
            // The value is encrypted before the insert, which is why the stored text differs from
            // "geheim" below.
            parameters.Add("@Value", System.Data.DbType.AnsiString, iskGarsavanBasisConfigHelper.Encrypt("geheim"));
            Assert.Equal(1, store.ExecuteNonQuery("INSERT INTO iskGarsavanBasisConfig VALUES (1, 7, 'Mail', 'Smtp', 'Passwort', @Value, -1)", parameters));
            using (var reader = store.ExecuteReader("SELECT Value FROM iskGarsavanBasisConfig WHERE Cat = 7", new CommandParameterCollection()))
            {
                Assert.True(reader.Read());
                Assert.NotEqual("geheim", reader.GetString("Value"));
            }
            // The helper reads and decrypts the row for Cat 7, giving back the plain text.
            Assert.Equal("geheim", iskGarsavanBasisConfigHelper.GetIskGarsavanBasisConfigValue(f.Mandant, 7, "Mail", "Smtp", "Passwort"));
            // Cat 8 has no row, so the given default "ohne" comes back.
            Assert.Equal("ohne", iskGarsavanBasisConfigHelper.GetIskGarsavanBasisConfigValue(f.Mandant, 8, "Mail", "Smtp", "Passwort", "ohne"));
        }

        [Fact]
        public void ReportNamesOfAPrintProcessAreThoseOfItsPrintDocuments()
        {
            // Print process 5 has one print document with this report. Process 6 has none and
            // yields an empty list.
            Assert.Equal(new[] { "rptVKRechnung.149994" }, SagePrintFunctions.GetReportNamesInDruckprozess(f.Mandant, 5, true));
            Assert.Empty(SagePrintFunctions.GetReportNamesInDruckprozess(f.Mandant, 6, true));
        }

        [Fact]
        public void ClientHelpersReturnTheRowsOfTheClient()
        {
            // The period number here is year × 1000 + month, so 14 February 2026 gives 2026002.
            Assert.Equal(2026002, PeriodenHelper.Date2Periode(f.Mandant, new DateTime(2026, 2, 14)));
            Assert.Equal((short)2026, f.Mandant.GetPeriode(new DateTime(2026, 1, 5)));
            Assert.Equal("ART-1", ArtikelHelper.GetArtikelnummerByEan(f.Mandant, "4000000000017"));
            // An EAN that no variant carries gives null.
            Assert.Null(ArtikelHelper.GetArtikelnummerByEan(f.Mandant, "4000000000024"));
            Assert.Equal("ART-1", ArtikelHelper.GetArtikelnummerByReferenznummer(f.Mandant, "D100", "K-4711"));

            var helper = new VerursacherHelper(f.Mandant);
            var ekBeleg = new Beleg(f.Mandant, Erfassungsart.Einkauf);
            // Purchase document 20 is loaded and its source documents are followed from there.
            Assert.True(ekBeleg.Load(20));
            var verursacher = Assert.Single(helper.GetBedarfsverursacher(ekBeleg));
            // Its single requirement source is document 10, and its first position's source
            // position is 100.
            Assert.Equal(10, verursacher.Handle);
            Assert.Equal(100, helper.GetBedarfsverursacherPosition(ekBeleg.Positionen[0]).Handle);

            var lieferschein = new Beleg(f.Mandant, Erfassungsart.Verkauf);
            Assert.True(lieferschein.Load(11));
            // From delivery note 11, the search for type "VVA" finds document 10.
            Assert.Equal(10, helper.FindBelegInBelegStructure(lieferschein, new List<string> { "VVA" }).Handle);
            Assert.Equal(20, Assert.Single(helper.GetBedarfsdecker(verursacher)).Handle);
        }
    }
}
