// The README's example for 012: the host's part. It makes a client database on the SQL Server stand-in, opens a
// Mandant on it and calls the entry classes of garsavan.Basis.Tools as Sage calls them, printing what they give.
using System.Data.SqlClient;
using System.IO;
using garsavan.Basis.Tools;
using Sagede.OfficeLine.Engine;
using Sagede.Shared.RealTimeData.Common;
var server = System.Environment.GetEnvironmentVariable("SAGE_STANDIN_CONNECTION");
System.Func<string, SqlConnection> Open = db => { var c = new SqlConnection(server + ";Initial Catalog=" + db); c.Open(); return c; };
using (var c = Open("master")) new SqlCommand("CREATE DATABASE OLTools", c).ExecuteNonQuery();
using (var c = Open("OLTools"))
    foreach (var batch in File.ReadAllText("tests/Sage.Tests/SageTables.sql").Split(new[] { "\nGO" }, System.StringSplitOptions.RemoveEmptyEntries))
        new SqlCommand(batch, c).ExecuteNonQuery();
var mandant = garsavan.Basics.Sage.Helpers.MandantSessionHelper.CreateMandant("OLTools", "Sage", "", 1);
mandant.License.SerialNumber = 4711;
// the Sage root (its Shared folder holds 012 and 020, its Buildinfo.xml the build) in the registry
var version = typeof(garsavan.Basics.Sage.Install.SysInstaller).Assembly.GetName().Version;
Microsoft.Win32.Registry.LocalMachine.CreateSubKey($@"Software\Sage\Office Line\{version.Major}.{version.Minor}").SetValue("Root", "/tmp/sage");
var installerFolder = Directory.CreateDirectory("/tmp/sage/Shared/garsavanInstaller");
File.WriteAllText("/tmp/sage/Buildinfo.xml", "<Main Buildname=\"9.0.3.123\" FixVersion=\"9.0.3\" TimeStamp=\"2026-11-30 10:15:00\" Major=\"9\" Minor=\"0\" Revision=\"123\" />");

// 1: the client is opened: licence check, then the installers
var entered = new DcmCallback().Entry(new Sagede.OfficeLine.Engine.MandantStructure.DCMContextAfterOpenMandant(mandant));
print($"1 Entry {entered}, Lizenz {garsavan.Basics.Core.License.LicenseCheck.CheckModul("{garsavan.Basis.Tools}")}, DCM "
    + System.Xml.Linq.XDocument.Load("/tmp/sage/Shared/OL.dcm").Descendants("TypeName").First().Value);
// 2: the COM entry runs a new installer step
File.WriteAllText("/tmp/sage/Shared/garsavanInstaller/Readme.xml", "<Installers><Installer><File>Readme</File><Install><Index>1</Index><Task>Command</Task><Mode>SQL</Mode><Execute><Method>CREATE TABLE iskReadme (Id int)</Method></Execute></Install></Installer></Installers>");
new Installer().Execute(new Sagede.OfficeLine.Interop90.Mandant(mandant));
using (var c = Open("OLTools")) print("2 iskSysInstall " + new SqlCommand("SELECT Addin + ' ' + CAST(IndexNr AS varchar) FROM iskSysInstall", c).ExecuteScalar());
// 3: a plug-in method of a small assembly beside 012, called with the client and the bag
var plugin = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters(new[] { "/tmp/sage/Shared/Sagede.StandIn.dll" }, "/tmp/sage/Shared/Beispiel.Plugin.dll"),
    "namespace Beispiel { public class Suche { public void Artikel(Sagede.OfficeLine.Engine.Mandant m, Sagede.OfficeLine.Engine.ParameterBag bag) { bag.StringValues[\"Artikelnummer\"] = m.MainDevice.Lookup.GetString(\"Artikelnummer\", \"KHKArtikelVarianten\", \"EANNummer = '\" + bag.StringValues[\"EAN\"] + \"'\"); } } }");
var bag = new ParameterBag();
foreach (var p in new[] { "PluginLibrary=Beispiel.Plugin.dll", "PluginClass=Beispiel.Suche", "PluginMethod=Artikel", "EAN=4000000000017" }) bag.StringValues[p.Split('=')[0]] = p.Split('=')[1];
new PluginCaller().Execute(new Sagede.OfficeLine.Interop90.Mandant(mandant), new Sagede.OfficeLine.Interop90.ParameterBag(bag));
print("3 Artikelnummer " + bag.StringValues["Artikelnummer"]);
// 4: menu actions: a URL and the support mail (its subject and first line here) go to the desktop's opener
var call = new AppDesignerCall();
try { call.News(mandant, bag); } catch (System.Exception e) { print("4 News: " + e.Message); }
try { call.Supportmail(mandant, bag); } catch (System.Exception e) { print("4 Supportmail: " + e.Message); }
var mail = new SupportMail(mandant);
print("4 " + mail.MailBetreff + " " + mail.MailText.Split('\r')[0]);
// 5: the macro encrypts a config value and decrypts it again
var parameters = new NamedParameters { new NamedParameter { Name = "_Aktion", Value = "MacroCallEncrypt" }, new NamedParameter { Name = "Value", Value = "geheim" }, new NamedParameter { Name = "IsEncrypted", Value = "False" } };
bool cancel = false; string message = null;
var macro = new MacroCallBasisConfigEncryptDecrypt();
parameters = macro.Run(parameters, ref cancel, ref message);
var encrypted = parameters.TryGetItem("Value").Value;
parameters.TryGetItem("_Aktion").Value = "MacroCallDecrypt";
parameters = macro.Run(parameters, ref cancel, ref message);
print($"5 {encrypted} -> {parameters.TryGetItem("Value").Value}, verschlüsselt {parameters.TryGetItem("IsEncrypted").Value}");
