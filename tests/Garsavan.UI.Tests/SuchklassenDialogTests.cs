/*
 * Creates a throwaway SQL Server database with customer, address, article, article-group and stock
 * rows, then opens the search dialogs through SuchklassenDialog.OpenModal and checks what their
 * grid or tree list shows and which key OK or Cancel hands back. OpenModal blocks until its dialog
 * closes, so each test first registers a callback with Ui.WhenShown. That callback returns false
 * while no row has loaded and true once it has read the rows and pressed a button. The fixture is
 * built once for the class, so every test reads the same rows. Column layouts go to a SQLite file
 * named after the database, which lets a test reopen a dialog and see its layout kept.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using garsavan.Basics.Core.Data;
using garsavan.Basics.EntityFramework.Devexpress;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.UI;
using Xunit;

namespace Garsavan.UI.Tests
{
    /// <summary>A Sage database on the SQL Server stand-in with the few KHK rows the customer view reads.</summary>
    public class SageDatabase
    {
        /// <summary>
        /// Set once in the constructor to the new database. Each test opens its own connection from
        /// it.
        /// </summary>
        public readonly string ConnectionString;

        public SageDatabase()
        {
            // The string ends in "Initial Catalog=" so that appending a database name completes
            // it. The port comes from SQLSTANDIN_PORT, or 14330 when that variable is unset.
            var server = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "14330") + ";User ID=sa;Password=StandIn#2026;Initial Catalog=";
            // Eight hex digits of a new GUID give each fixture its own database, so repeated runs
            // never meet an existing one. The "N" format has no hyphens, which keeps the name a
            // plain identifier for the concatenated CREATE DATABASE.
            var name = "Sage" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var master = new SqlConnection(server + "master"))
            {
                master.Open();
                new SqlCommand("CREATE DATABASE " + name, master).ExecuteNonQuery();
            }
            // Connecting to master first is needed because the database does not exist until the
            // CREATE above has run.
            ConnectionString = server + name;
            using (var db = new SqlConnection(ConnectionString))
            {
                db.Open();
                // Mandant 1 has two active debtor accounts (Aktiv -1), D10000 and D10001, plus an
                // inactive D10002 and a creditor K70000 (KtoArt 'K'). Mandant 2 repeats D10000.
                // Each test can therefore tell filtering by Mandant, Aktiv and KtoArt apart.
                // Article A-1 has stock on two storage places, A-3 on one, A-2 on none, and A-4 is
                // inactive.
                foreach (var sql in new[]
                {
                    "CREATE TABLE KHKAdressen (Mandant smallint NOT NULL, Adresse int NOT NULL, Name1 varchar(50), Name2 varchar(50), LieferLand varchar(6), LieferPLZ varchar(10), LieferOrt varchar(50), LieferStrasse varchar(50), LieferZusatz varchar(50))",
                    "CREATE TABLE KHKKontokorrent (Mandant smallint NOT NULL, Kto varchar(20) NOT NULL, KtoArt varchar(1) NOT NULL, Adresse int, Matchcode varchar(50), Aktiv smallint, EULand varchar(3), Referenznummer varchar(50))",
                    "INSERT INTO KHKAdressen VALUES (1, 100, 'Müller GmbH', NULL, 'D', '10115', 'Berlin', 'Hauptstr. 1', NULL)",
                    "INSERT INTO KHKAdressen VALUES (1, 101, 'Schmidt KG', 'Einkauf', 'D', '20095', 'Hamburg', 'Hafenweg 2', NULL)",
                    "INSERT INTO KHKAdressen VALUES (1, 102, 'Alt AG', NULL, 'D', '20095', 'Hamburg', 'Ring 3', NULL)",
                    "INSERT INTO KHKAdressen VALUES (2, 100, 'Anderer Mandant', NULL, 'D', '10115', 'Berlin', 'Weg 4', NULL)",
                    "INSERT INTO KHKKontokorrent VALUES (1, 'D10000', 'D', 100, 'MUELLER', -1, 'DE', NULL)",
                    "INSERT INTO KHKKontokorrent VALUES (1, 'D10001', 'D', 101, 'SCHMIDT', -1, 'DE', 'R-7')",
                    "INSERT INTO KHKKontokorrent VALUES (1, 'D10002', 'D', 102, 'ALTKUNDE', 0, 'DE', NULL)",
                    "INSERT INTO KHKKontokorrent VALUES (1, 'K70000', 'K', 101, 'SCHMIDT LIEFERUNG', -1, 'DE', NULL)",
                    "INSERT INTO KHKKontokorrent VALUES (2, 'D10000', 'D', 100, 'ANDERER', -1, 'DE', NULL)",
                    "CREATE TABLE KHKArtikel (Mandant smallint NOT NULL, Artikelnummer varchar(31) NOT NULL, Matchcode varchar(50), Bezeichnung1 varchar(50), Bezeichnung2 varchar(50), Basismengeneinheit varchar(10), Lagermengeneinheit varchar(10), Aktiv smallint, Hauptartikelgruppe varchar(12), Vaterartikelgruppe varchar(12), Artikelgruppe varchar(12))",
                    "CREATE TABLE KHKArtikelgruppen (Mandant smallint NOT NULL, Hauptartikelgruppe varchar(12), VaterArtikelgruppe varchar(12), Artikelgruppe varchar(12), Bezeichnung varchar(50))",
                    "CREATE TABLE KHKLagerplatzbestaende (Mandant smallint NOT NULL, Artikelnummer varchar(31) NOT NULL, Lagerplatz int, Bestand decimal(18,4))",
                    "INSERT INTO KHKArtikel VALUES (1, 'A-1', 'MUTTER', 'Mutter M8', NULL, 'Stk', 'Stk', -1, 'HG', 'HG', 'G1')",
                    "INSERT INTO KHKArtikel VALUES (1, 'A-2', 'SCHEIBE', 'Scheibe 8', NULL, 'Stk', 'Stk', -1, 'HG', 'HG', 'G1')",
                    "INSERT INTO KHKArtikel VALUES (1, 'A-3', 'SCHRAUBE', 'Schraube M8', NULL, 'Stk', 'Stk', -1, 'HG', 'HG', 'G1')",
                    "INSERT INTO KHKArtikel VALUES (1, 'A-4', 'ALT', 'Auslauf', NULL, 'Stk', 'Stk', 0, 'HG', 'HG', 'G1')",
                    "INSERT INTO KHKArtikelgruppen VALUES (1, 'HG', 'HG', 'G1', 'Kleinteile')",
                    "INSERT INTO KHKLagerplatzbestaende VALUES (1, 'A-1', 1, 10.25)",
                    "INSERT INTO KHKLagerplatzbestaende VALUES (1, 'A-1', 2, 2.25)",
                    "INSERT INTO KHKLagerplatzbestaende VALUES (1, 'A-3', 1, 7)",
                })
                    new SqlCommand(sql, db).ExecuteNonQuery();
            }
            // LayoutStore is static, so this store serves every dialog the process opens
            // afterwards. Its file name follows the database name.
            XtraUserControlBase.LayoutStore = new DataStoreSQLite(Path.Combine(Path.GetTempPath(), name + ".layouts.db"), "test", 1);
        }
    }

    /// <summary>011's search dialogs over the stand-in, driven in code under Xvfb.</summary>
    public class SuchklassenDialogTests : IClassFixture<SageDatabase>
    {
        private readonly SageDatabase _db;

        public SuchklassenDialogTests(SageDatabase db) { _db = db; }

        private SqlConnection Connection() => new SqlConnection(_db.ConnectionString);

        /// <summary>
        /// Single() throws unless the form holds exactly one grid, so a dialog that shows a tree
        /// list must be read another way.
        /// </summary>
        private static GridView View(Form form) => (GridView)Ui.Descendants(form).OfType<GridControl>().Single().MainView;

        /// <summary>
        /// The button is found by its caption, so "OK" and "Abbrechen" must match the dialog's text
        /// exactly.
        /// </summary>
        private static void Press(Form form, string button) => Ui.Descendants(form).OfType<SimpleButton>().Single(b => b.Text == button).PerformClick();

        /// <summary>
        /// Reads row handles 0 to 99 and stops at the first null row. The cast ties this helper to
        /// the customer view, and rows past the hundredth are not read.
        /// </summary>
        private static List<string> Keys(GridView view) =>
            Enumerable.Range(0, 100).Select(i => (iskVwCustomSuchklasseKunde)view.GetRow(i)).TakeWhile(row => row != null).Select(row => row.KeyValue).ToList();

        [Fact]
        public void Kunde_lists_the_active_customers_of_the_Mandant_and_OK_returns_the_picked_key()
        {
            List<string> listed = null;
            string result = null;
            var ok = false;
            Ui.Run(() =>
            {
                Ui.WhenShown<frmSuchklasseHost>(form =>
                {
                    var view = View(form);
                    // No first row yet means the data has not arrived, so the callback gives up
                    // for now.
                    if (view.GetRow(0) == null) return false;
                    listed = Keys(view);
                    // With the expected list, D10001 is at index 1. IndexOf would give -1 if it
                    // were missing.
                    view.FocusedRowHandle = listed.IndexOf("D10001");
                    Press(form, "OK");
                    return true;
                });
                // The 1 selects Mandant 1's rows.
                ok = SuchklassenDialog.OpenModal(Suchklasse.Kunde, null, Connection(), 1, out result);
            });
            // D10002 is inactive, K70000 is a creditor and the other D10000 belongs to Mandant 2,
            // so only these two remain.
            Assert.Equal(new[] { "D10000", "D10001" }, listed);
            // Both the return value and the out key are checked, because OK must give true
            // together with the focused row's key.
            Assert.True(ok);
            Assert.Equal("D10001", result);
        }

        [Fact]
        public void Artikel_lists_the_active_articles_with_their_stock_and_OK_returns_the_picked_key()
        {
            List<(string, decimal)> listed = null;
            string result = null;
            Ui.Run(() =>
            {
                Ui.WhenShown<frmSuchklasseHost>(form =>
                {
                    var view = View(form);
                    if (view.GetRow(0) == null) return false;
                    listed = Enumerable.Range(0, 100).Select(i => (iskVwCustomSuchklasseArtikel)view.GetRow(i)).TakeWhile(row => row != null)
                        .Select(row => (row.KeyValue, row.Lagerbestand)).ToList();
                    // Handle 1 is A-2 in the listed order.
                    view.FocusedRowHandle = 1;
                    Press(form, "OK");
                    return true;
                });
                SuchklassenDialog.OpenModal(Suchklasse.Artikel, null, Connection(), 1, out result);
            });
            // A-1's 12.5 is 10.25 + 2.25 summed over its two storage places. A-2 has no stock row
            // and shows 0. Inactive A-4 is absent.
            Assert.Equal(new[] { ("A-1", 12.5m), ("A-2", 0m), ("A-3", 7m) }, listed);
            Assert.Equal("A-2", result);
        }

        [Fact]
        public void A_given_filter_replaces_the_default_one_and_Cancel_returns_none()
        {
            List<string> listed = null;
            // Starting from a non-null value shows that OpenModal itself wrote null on Cancel.
            string result = "not set";
            // Starting true shows that OpenModal itself returned false.
            var ok = true;
            Ui.Run(() =>
            {
                Ui.WhenShown<frmSuchklasseHost>(form =>
                {
                    var view = View(form);
                    if (view.GetRow(0) == null) return false;
                    listed = Keys(view);
                    Press(form, "Abbrechen");
                    return true;
                });
                // The given filter keeps only Hamburg addresses. Because inactive D10002 appears,
                // the default filter on active accounts is gone. Creditor K70000, also at a
                // Hamburg address, is still not listed.
                ok = SuchklassenDialog.OpenModal(Suchklasse.Kunde, null, Connection(), 1, "Ort = 'Hamburg'", true, out result);
            });
            Assert.Equal(new[] { "D10002", "D10001" }, listed);
            Assert.False(ok);
            Assert.Null(result);
        }

        [Fact]
        public void Custom_sql_lists_its_rows_and_OK_returns_the_first_column_of_the_picked_one()
        {
            List<object> listed = null;
            string result = null;
            Ui.Run(() =>
            {
                Ui.WhenShown<frmSuchklasseHost>(form =>
                {
                    // Custom SQL is shown in a tree list, not in a grid.
                    var tree = Ui.Descendants(form).OfType<TreeList>().Single();
                    // The rows come in one by one from the control's background worker.
                    if (tree.Nodes.Count < 3) return false;
                    // Column 0 holds Kto, the first column of the query.
                    listed = tree.Nodes.Select(n => n.GetValue(tree.Columns[0])).ToList();
                    // Node 1 is D10001, the key the test expects back.
                    tree.FocusedNode = tree.Nodes[1];
                    Press(form, "OK");
                    return true;
                });
                SuchklassenDialog.OpenModal("SELECT Kto, Matchcode FROM KHKKontokorrent WHERE Mandant = 1 AND KtoArt = 'D' ORDER BY Kto", null, Connection(), false, out result);
            });
            Assert.Equal(new object[] { "D10000", "D10001", "D10002" }, listed);
            Assert.Equal("D10001", result);
        }

        [Fact]
        public void A_hidden_and_a_moved_column_stay_so_at_the_next_opening()
        {
            // Nullable values stay null if the second callback never runs, and the asserts then
            // fail.
            bool? name2Visible = null;
            int? ortIndex = null;
            Ui.Run(() =>
            {
                Ui.WhenShown<frmSuchklasseHost>(form =>
                {
                    var view = View(form);
                    if (view.GetRow(0) == null) return false;
                    // Hiding Name2 and moving Ort to the front are the two layout changes the
                    // second opening must find again.
                    view.Columns.Single(c => c.FieldName == "Name2").Visible = false;
                    view.Columns.Single(c => c.FieldName == "Ort").VisibleIndex = 0;
                    Press(form, "Abbrechen");
                    return true;
                });
                // The first opening is cancelled. The changes must still be stored, since nothing
                // else saves them.
                SuchklassenDialog.OpenModal(Suchklasse.Kunde, null, Connection(), 1, out _);

                // This callback does not wait for rows, because columns exist before the data
                // loads.
                Ui.WhenShown<frmSuchklasseHost>(form =>
                {
                    var view = View(form);
                    name2Visible = view.Columns.Single(c => c.FieldName == "Name2").Visible;
                    ortIndex = view.Columns.Single(c => c.FieldName == "Ort").VisibleIndex;
                    Press(form, "Abbrechen");
                    return true;
                });
                SuchklassenDialog.OpenModal(Suchklasse.Kunde, null, Connection(), 1, out _);
            });
            Assert.False(name2Visible);
            Assert.Equal(0, ortIndex);
        }
    }
}
