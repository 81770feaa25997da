// The README's example for 020: makes the rows of a client database on the SQL Server stand-in, opens a Mandant on
// it as a tool outside Sage does, and calculates a document, validates it, reads data and runs the installer, printing each result.
using System.Data.SqlClient;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Helpers.BelegCalculate;
using garsavan.Basics.Sage.Install;
var server = System.Environment.GetEnvironmentVariable("SAGE_STANDIN_CONNECTION");
System.Action<string, string> Sql = (db, sql) => { using (var c = new SqlConnection(server + ";Initial Catalog=" + db)) { c.Open(); new SqlCommand(sql, c).ExecuteNonQuery(); } };
Sql("master", "CREATE DATABASE OLReadme");
foreach (var s in new[] {
    "CREATE TABLE KHKWaehrungen (WKz varchar(3), Umrechnung real, Nks smallint, Rundung money)", "INSERT INTO KHKWaehrungen VALUES ('EUR', 1, 2, 0.01)",
    "CREATE TABLE KHKSteuertabelle (Steuercode smallint, Steuersatz money)", "INSERT INTO KHKSteuertabelle VALUES (1, 19)",
    "CREATE TABLE KHKArtikelVarianten (Mandant smallint, Artikelnummer varchar(31), EANNummer varchar(20))", "INSERT INTO KHKArtikelVarianten VALUES (1, 'ART-1', '4000000000017')",
    "CREATE TABLE iskGarsavanBasisConfig (Mandant smallint, Cat int, Tag1 varchar(50), Tag2 varchar(50), Tag3 varchar(50), Value varchar(255), IsEncrypted smallint)",
    "INSERT INTO iskGarsavanBasisConfig VALUES (1, 1, 'Mail', 'Smtp', 'Passwort', '" + iskGarsavanBasisConfigHelper.Encrypt("geheim") + "', -1)",
    "CREATE TABLE iskSysInstall (Addin varchar(50), IndexNr int, Beschreibung varchar(255))" }) Sql("OLReadme", s);
var mandant = MandantSessionHelper.CreateMandant("OLReadme", "Sage", "", 1);
// the host's part: the Sage root (holding Shared, where 020 runs from) in the registry
var version = typeof(SysInstaller).Assembly.GetName().Version;
Microsoft.Win32.Registry.LocalMachine.CreateSubKey($@"Software\Sage\Office Line\{version.Major}.{version.Minor}").SetValue("Root", "/tmp/sage");
System.IO.Directory.CreateDirectory("/tmp/sage/Shared/garsavanInstaller").Create();

// 1: net, tax and gross of two positions at 19 %
var beleg = new BelegCalculator(ErfassungsartCalculate.Verkauf);
beleg.Positionen.Add(new BelegpositionCalculate(beleg) { Menge = 2, Einzelpreis = 10.05m, EinzelpreisNks = 2, Steuercode = 1, PositionstypCalculate = PositionstypCalculate.Artikel });
var steuern = new BelegCalculateSteuerCollection { new BelegCalculateSteuer(1) };
using (var conn = new SqlConnection(server + ";Initial Catalog=OLReadme")) beleg.Calculate(conn, 202601, "EUR", steuern);
print($"1 netto {beleg.Nettobetrag} steuer {beleg.Steuerbetrag} brutto {beleg.Bruttobetrag}");
// 2: an article without number and with a batch duty out of range
var result = new garsavan.Basics.Sage.Helpers.SageValidation.Validator().Validate<garsavan.Basics.Sage.Helpers.SageValidation.Schemas.SageArtikel>(
    new Sagede.OfficeLine.Data.Entities.Main.ArtikelItem { Chargenpflicht = 5 }, mandant);
print("2 " + result.GetSummaryDescription());
// 3: an XML-described SQL step from the installer folder beside 020, run once
System.IO.File.WriteAllText("/tmp/sage/Shared/garsavanInstaller/Readme.xml", "<Installers><Installer><File>Readme</File><Install><Index>1</Index><Task>Command</Task><Mode>SQL</Mode><Execute><Method>CREATE TABLE iskReadme (Id int)</Method></Execute></Install></Installer></Installers>");
using (var conn = new SqlConnection(server + ";Initial Catalog=OLReadme"))
{
    conn.Open();
    print($"3 zu tun {SysInstaller.IsTodo(mandant, conn)}, ausgeführt {SysInstaller.Execute(mandant, conn)}, noch zu tun {SysInstaller.IsTodo(mandant, conn)}");
}
// 4: rows through the client's connection, and a config value stored encrypted
print("4 " + mandant.MainDevice.SqlQryToList<Sagede.OfficeLine.Data.Entities.Main.ArtikelItem>("SELECT Artikelnummer FROM KHKArtikelVarianten")[0].Artikelnummer
    + ", Passwort " + iskGarsavanBasisConfigHelper.GetIskGarsavanBasisConfigValue(mandant, 1, "Mail", "Smtp", "Passwort"));
