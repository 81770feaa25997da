/*
 * Calls the tools library's entry classes the way the host application calls them: the DCM
 * callback on opening a client, the COM installer, the plugin caller, the support mail with
 * licence loading, and the encrypt/decrypt macro. Every test shares one SageFixture through the
 * collection. The constructor sets the client's serial number, has the registry name the test's
 * base directory, writes a build-info file, and deletes installer output, so each test sees those
 * files written anew. Dialogs are driven through Ui.Run with callbacks that act on the open form.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using garsavan.Basics.Core.License;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Install;
using garsavan.Basis.Tools;
using Microsoft.CSharp;
using Devexpress.Winforms.Tests;
using Sage.Tests;
using Sagede.Core.MultiUser;
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Engine.MandantStructure;
using Sagede.OfficeLine.Shared.Customizing;
using Sagede.Shared.RealTimeData.Common;
using Xunit;

namespace Basis.Tools.Tests
{
    /// <summary>
    /// The entry classes of 012 called as Sage calls them, on a client database on the SQL Server
    /// stand-in; 012 and 020 run from the Shared folder under the Sage root that the registry names.
    /// </summary>
    [Collection("Sage")]
    public class EntryTests
    {
        private readonly SageFixture f;
        /// <summary>
        /// The trailing slash is removed so the folder name is passed without it to Path.Combine
        /// and the registry.
        /// </summary>
        private static readonly string Root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        private static readonly string Shared = Path.Combine(Root, "Shared");
        /// <summary>
        /// A fixed temp folder that the registry names as the distribution source; the installer
        /// test writes its step file beneath it.
        /// </summary>
        private static readonly string Distribution = Path.Combine(Path.GetTempPath(), "Basis.Tools.Tests.distribution");

        public EntryTests(SageFixture fixture)
        {
            f = fixture;
            // Read back by the support mail test, which expects this licence number in the mail
            // body.
            f.Mandant.License.SerialNumber = 4711;
            SageFixture.NameSageRoot(Path.Combine(Path.GetTempPath(), "Basis.Tools.Tests.registry"), Root, Distribution);
            // The support mail test checks its version line against the build name, fix version,
            // revision and time stamp written here.
            File.WriteAllText(Path.Combine(Root, "Buildinfo.xml"),
                "<Main Buildname=\"9.0.3.123\" FixVersion=\"9.0.3\" TimeStamp=\"2026-11-30 10:15:00\" Major=\"9\" Minor=\"0\" Revision=\"123\" />");
            // the installer folder beside 012 and 020, as Sage installs it; the app installer's state
            // of an earlier run goes, so that it writes its entries anew
            Directory.CreateDirectory(Path.Combine(Shared, "garsavanInstaller"));
            // Deleting both files lets a test prove that the callback or installer wrote them
            // during that test.
            File.Delete(Path.Combine(Shared, "AppAbf.xml"));
            File.Delete(Path.Combine(Shared, "OL.dcm"));
        }

        /// <summary>
        /// Context for a DCM list other than after-open-client, used to show that the callback
        /// passes it through.
        /// </summary>
        private class SaveBeforeContext : IDcmContext
        {
            public DcmDefinitionManager.DcmListId ListId => DcmDefinitionManager.DcmListId.DcmKFAK_Save_Before;
        }

        [Fact]
        public void AfterOpenMandantInitialisesTheLicenceCheckWhichRefusesAndInstalls()
        {
            // other DCM lists pass through untouched
            Assert.True(new DcmCallback().Entry(new SaveBeforeContext()));
            // Nothing was registered for the unrelated list, so the DCM file still does not exist.
            Assert.False(File.Exists(Path.Combine(Shared, "OL.dcm")));

            Assert.True(new DcmCallback().Entry(new DCMContextAfterOpenMandant(f.Mandant)));

            // the licence check keeps its table on the client database; with no key and no
            // licence server it refuses, also when asked to go online
            Assert.NotNull(f.Scalar("SELECT COUNT(*) FROM iskLicense"));
            Assert.False(LicenseCheck.CheckModul("{garsavan.Basis.Tools}"));
            // 012's own DCM entry, registered by its CustomAppInstaller
            var dcm = File.ReadAllText(Path.Combine(Shared, "OL.dcm"));
            // Both the type name and the assembly identifier must appear, so the entry points back
            // at this DcmCallback in its own assembly.
            Assert.Contains("<TypeName>garsavan.Basis.Tools.DcmCallback</TypeName>", dcm);
            Assert.Contains("<AssemblyIdentifier>garsavan.Basis.Tools</AssemblyIdentifier>", dcm);
        }

        [Fact]
        public void ComInstallerRunsTheDistributedStepsAndRegistersTheAddins()
        {
            // The installer reads its step files from this folder under the distribution path
            // named in the registry.
            var source = Path.Combine(Distribution, "garsavan", "garsavanInstaller");
            Directory.CreateDirectory(source);
            // One SQL command step with index 1; the asserts below check both its effect and that
            // index 1 was recorded for the add-in.
            File.WriteAllText(Path.Combine(source, "BasisTools.xml"), @"<Installers>
  <Installer><File>BasisTools</File>
    <Install><Index>1</Index><Task>Command</Task><Mode>SQL</Mode>
      <Execute><Method>CREATE TABLE iskBasisTools (Id int NOT NULL)</Method></Execute>
    </Install>
  </Installer>
</Installers>");

            // The engine client is wrapped in the interop type that the COM entry takes.
            new Installer().Execute(new Sagede.OfficeLine.Interop90.Mandant(f.Mandant));

            // COUNT(*) returning 0 instead of failing shows that the step's CREATE TABLE ran.
            Assert.Equal(0, f.Scalar("SELECT COUNT(*) FROM iskBasisTools"));
            Assert.Equal(1, f.Scalar("SELECT IndexNr FROM iskSysInstall WHERE Addin = 'BasisTools'"));
            // The installer also registers the callback in the app installer file that the
            // constructor deleted.
            Assert.Contains("garsavan.Basis.Tools.DcmCallback", File.ReadAllText(Path.Combine(Shared, "AppAbf.xml")));
            // the host semaphore is given back
            using (var semaphore = f.Mandant.MultiUserServiceMain.AquireSemaphore("iskSysInstaller", ""))
                Assert.False(semaphore.Failed);
        }

        /// <summary>
        /// Builds the bag the plugin caller reads: the library file, the class and method to call,
        /// and an EAN for the example plugin to look up.
        /// </summary>
        private static ParameterBag Plugin(string library)
        {
            var bag = new ParameterBag();
            bag.StringValues["PluginLibrary"] = library;
            bag.StringValues["PluginClass"] = "Beispiel.Suche";
            bag.StringValues["PluginMethod"] = "Artikel";
            bag.StringValues["EAN"] = "4000000000017";
            return bag;
        }

        private void CallPlugin(ParameterBag bag) =>
            new PluginCaller().Execute(new Sagede.OfficeLine.Interop90.Mandant(f.Mandant), new Sagede.OfficeLine.Interop90.ParameterBag(bag));

        [Fact]
        public void PluginCallerCallsTheNamedMethodOfAPluginWithMandantAndBag()
        {
            // Compiles a plugin against the engine assembly and writes it into the Shared folder,
            // beside the library under test.
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { Path.Combine(Root, "Sagede.StandIn.dll") }, Path.Combine(Shared, "Beispiel.Plugin.dll")), @"
namespace Beispiel
{
    public class Suche
    {
        public void Artikel(Sagede.OfficeLine.Engine.Mandant mandant, Sagede.OfficeLine.Engine.ParameterBag bag)
        {
            bag.StringValues[""Artikelnummer""] = mandant.MainDevice.Lookup.GetString(""Artikelnummer"", ""KHKArtikelVarianten"", ""EANNummer = '"" + bag.StringValues[""EAN""] + ""'"");
        }
    }
}");
            Assert.False(compiled.Errors.HasErrors, string.Join("\n", compiled.Errors));
            var bag = Plugin("Beispiel.Plugin.dll");

            CallPlugin(bag);

            // The article number set by the plugin comes back in the bag the test passed in, so
            // the caller handed over that bag together with the client.
            Assert.Equal("ART-1", bag.StringValues["Artikelnummer"]);
        }

        [Fact]
        public void PluginCallerReportsAMissingLibraryInTheEventLogAndAMessageBox()
        {
            // Mono's local event log is redirected to a freshly emptied temp folder, so only this
            // run's entries are searched.
            var eventLog = Path.Combine(Path.GetTempPath(), "Basis.Tools.Tests.eventlog");
            if (Directory.Exists(eventLog)) Directory.Delete(eventLog, true);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + eventLog);
            var bag = Plugin("Fehlt.dll");

            // The error message box is closed by the callback so that the call can return.
            Ui.Run(() => { CallPlugin(bag); return true; }, d => d.Close());

            // The log entry names the plugin file and the class.method called, and the bag gets no
            // result.
            Assert.Contains(Directory.GetFiles(eventLog, "*.log", SearchOption.AllDirectories).Select(File.ReadAllText),
                e => e.Contains("Fehler beim Aufruf eines Plugins!\r\nPlugin: Fehlt.dll\r\nAufruf: Beispiel.Suche.Artikel"));
            Assert.False(bag.StringValues.ContainsKey("Artikelnummer"));
        }

        [Fact]
        public void SupportMailAddressesTheSupportAndALoadedLicenceFileIsStoredButRefused()
        {
            var mail = new SupportMail(f.Mandant);
            // Unescaped so that the subject and body can be compared as plain text.
            var mailTo = Uri.UnescapeDataString(mail.MailTo);

            Assert.StartsWith("mailto:Support-Sage100 <support-s100@helpdesk.example>?Subject=Supportanforderung in der Sage 100 Warenwirtschaft!&Body=", mailTo);
            Assert.Contains("Installierte Version: 9.0.3, Build 123 vom 2026-11-30 (Schlüssel 00900B123)", mailTo);
            Assert.Contains("License number:  4711", mailTo);

            // the client is open (its licence check set up); the user picks a made-up licence file
            new DcmCallback().Entry(new DCMContextAfterOpenMandant(f.Mandant));
            var file = Path.Combine(Path.GetTempPath(), "Basis.Tools.Tests.lic");
            File.WriteAllText(file, "keine echte Lizenz");
            // The file dialog is filled by typing the path into its editable combo box and
            // pressing Open; the second callback closes the next dialog.
            Ui.Run(() => { new AppDesignerCall().LicenseLoad(f.Mandant, new ParameterBag()); return true; }, d =>
            {
                d.Controls.OfType<System.Windows.Forms.ComboBox>().Single(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = file;
                d.Controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == "Open").PerformClick();
            }, d => d.Close());

            // The file's text is stored as it is, yet the module stays refused because the text is
            // not a valid licence.
            Assert.Equal("keine echte Lizenz", f.Scalar("SELECT License FROM iskLicense"));
            Assert.False(LicenseCheck.CheckModul("garsavan.Basis.Tools"));
        }

        /// <summary>
        /// Packs the action, value and encryption flag as named parameters and returns what the
        /// macro gives back; cancel and its message start as false and null, so the test sees only
        /// what the macro sets.
        /// </summary>
        private static NamedParameters Run(string aktion, string value, bool isEncrypted, out bool cancel, out string cancelMessage)
        {
            var parameters = new NamedParameters
            {
                new NamedParameter { Name = "_Aktion", Value = aktion },
                new NamedParameter { Name = "Value", Value = value },
                new NamedParameter { Name = "IsEncrypted", Value = isEncrypted.ToString() },
            };
            cancel = false;
            cancelMessage = null;
            return new MacroCallBasisConfigEncryptDecrypt().Run(parameters, ref cancel, ref cancelMessage);
        }

        [Fact]
        public void MacroEncryptsDecryptsAndReadsAConfigValue()
        {
            // Encrypting replaces Value with text that the config helper's Decrypt turns back into
            // the input, and sets IsEncrypted to true.
            var encrypted = Run("MacroCallEncrypt", "geheim", false, out var cancel, out _);
            Assert.False(cancel);
            var value = encrypted.TryGetItem("Value").Value;
            Assert.NotEqual("geheim", value);
            Assert.Equal("geheim", iskGarsavanBasisConfigHelper.Decrypt(value));
            Assert.True(bool.Parse(encrypted.TryGetItem("IsEncrypted").Value));

            // DecryptGetValue leaves Value encrypted and puts the plain text into _Plaintext.
            var read = Run("MacroCallDecryptGetValue", value, true, out _, out _);
            Assert.Equal("geheim", read.TryGetItem("_Plaintext").Value);
            Assert.Equal(value, read.TryGetItem("Value").Value);
            // an unencrypted value is handed back as it is
            Assert.Equal("offen", Run("MacroCallDecryptGetValue", "offen", false, out _, out _).TryGetItem("_Plaintext").Value);

            // Decrypt replaces Value with the plain text and sets IsEncrypted to false.
            var decrypted = Run("MacroCallDecrypt", value, true, out _, out _);
            Assert.Equal("geheim", decrypted.TryGetItem("Value").Value);
            Assert.False(bool.Parse(decrypted.TryGetItem("IsEncrypted").Value));
        }

        [Fact]
        public void MacroCancelsAnUnknownAction()
        {
            // An unknown action sets cancel with a generic error message and leaves Value as it
            // was passed in.
            var result = Run("MacroCallUnbekannt", "geheim", false, out var cancel, out var cancelMessage);

            Assert.True(cancel);
            Assert.Equal("Bei der Ausführung des Makros MacroCallBasisConfigEncryptDecrypt ist ein Fehler aufgetreten.", cancelMessage);
            Assert.Equal("geheim", result.TryGetItem("Value").Value);
        }
    }
}
