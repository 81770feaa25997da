// README example for 011: two customers in a Sage database on the SQL Server stand-in, the Kunde dialog, the second
// row picked and OK pressed (by a timer, as a user would), the key value printed.
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using garsavan.Basics.EntityFramework.Devexpress;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.UI;

var server = "Data Source=127.0.0.1,14330;User ID=sa;Password=StandIn#2026;Initial Catalog=";
using (var master = new SqlConnection(server + "master")) { master.Open(); new SqlCommand("IF DB_ID('SageDemo') IS NULL CREATE DATABASE SageDemo", master).ExecuteNonQuery(); }
var conn = new SqlConnection(server + "SageDemo");
conn.Open();
foreach (var sql in new[]
{
    "IF OBJECT_ID('KHKAdressen') IS NULL CREATE TABLE KHKAdressen (Mandant smallint, Adresse int, Name1 varchar(50), Name2 varchar(50), LieferLand varchar(6), LieferPLZ varchar(10), LieferOrt varchar(50), LieferStrasse varchar(50), LieferZusatz varchar(50))",
    "IF OBJECT_ID('KHKKontokorrent') IS NULL CREATE TABLE KHKKontokorrent (Mandant smallint, Kto varchar(20), KtoArt varchar(1), Adresse int, Matchcode varchar(50), Aktiv smallint, EULand varchar(3), Referenznummer varchar(50))",
    "DELETE FROM KHKAdressen", "DELETE FROM KHKKontokorrent",
    "INSERT INTO KHKAdressen VALUES (1, 100, 'Müller GmbH', NULL, 'D', '10115', 'Berlin', 'Hauptstr. 1', NULL), (1, 101, 'Schmidt KG', NULL, 'D', '20095', 'Hamburg', 'Hafenweg 2', NULL)",
    "INSERT INTO KHKKontokorrent VALUES (1, 'D10000', 'D', 100, 'MUELLER', -1, 'DE', NULL), (1, 'D10001', 'D', 101, 'SCHMIDT', -1, 'DE', NULL)",
})
    new SqlCommand(sql, conn).ExecuteNonQuery();

var timer = new Timer { Interval = 500 };
timer.Tick += (s, e) =>
{
    var form = Application.OpenForms.OfType<frmSuchklasseHost>().FirstOrDefault();
    var grid = form?.Controls.Find("gridControl", true).OfType<GridControl>().FirstOrDefault();
    var view = (DevExpress.XtraGrid.Views.Grid.GridView)grid?.MainView;
    if (view == null || view.GetRow(1) == null) return;
    timer.Stop();
    view.FocusedRowHandle = 1;
    Console.WriteLine("gewählt: " + ((iskVwCustomSuchklasseKunde)view.GetRow(1)).Matchcode);
    form.Controls.Find("simpleButtonOk", true).OfType<SimpleButton>().Single().PerformClick();
};
timer.Start();
string key;
var ok = SuchklassenDialog.OpenModal(Suchklasse.Kunde, null, conn, 1, out key);
Console.WriteLine("OpenModal: " + ok + ", KeyValue: " + key);
