/*
 * Runs the installer of garsavan.Basics.Sage from the Shared folder under the test's base
 * directory, after SageFixture.NameSageRoot has named that directory as root and a temp folder as
 * the distribution source. The first test writes an XML install step into the distribution folder
 * and checks several things: FileDistribution copies it into Shared, IsTodo reports work, Execute
 * runs both SQL statements and records index 1 in iskSysInstall, and a second Execute runs nothing
 * again. The second test compiles a small AppInstallerBase subclass into garsavan.Example.dll
 * inside Shared. It then checks that AppInstaller writes the menu file, the USysMenu and
 * USysRegistry rows and the OL.dcm entry.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using garsavan.Basics.Sage.Install;
using Microsoft.CSharp;
using Xunit;

namespace Sage.Tests
{
    /// <summary>
    /// The installer of garsavan.Basics.Sage as the host runs it from its Shared folder (the test's Shared
    /// folder, named the Sage root in the registry): an XML-described SQL step is distributed, run
    /// once and recorded; the app installers of garsavan.*.dll write their menu and DCM entries.
    /// </summary>
    [Collection("Sage")]
    public class InstallerTests
    {
        private readonly SageFixture f;
        /// <summary>
        /// Dropping a trailing slash gives Root the same form as the paths combined from it below.
        /// </summary>
        private static readonly string Root = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        private static readonly string Shared = Path.Combine(Root, "Shared");
        /// <summary>
        /// The distribution folder lives in temp, outside Root, so copying from it into Shared is a
        /// real transfer.
        /// </summary>
        private static readonly string Distribution = Path.Combine(Path.GetTempPath(), "Sage.Tests.distribution");

        public InstallerTests(SageFixture fixture)
        {
            f = fixture;
            // Runs before every test, so each one finds the root registered. The registry state is
            // kept in its own temp path.
            SageFixture.NameSageRoot(Path.Combine(Path.GetTempPath(), "Sage.Tests.registry"), Root, Distribution);
        }

        [Fact]
        public void SysInstallerRunsADistributedSqlStepOnceAndRecordsIt()
        {
            var source = Path.Combine(Distribution, "garsavan", "garsavanInstaller");
            Directory.CreateDirectory(source);
            // Creating the target folder up front leaves FileDistribution only the copy to do.
            Directory.CreateDirectory(Path.Combine(Shared, "garsavanInstaller"));
            File.WriteAllText(Path.Combine(source, "Example.xml"), @"<Installers>
  <Installer><File>Example</File>
    <Install><Index>1</Index><Task>Command</Task><Mode>SQL</Mode>
      <Execute><Method>CREATE TABLE iskExample (Id int NOT NULL)</Method></Execute>
      <Execute><Method>INSERT INTO iskExample VALUES (42)</Method></Execute>
    </Install>
  </Installer>
</Installers>");

            using (var conn = f.Open())
            {
                // The source path is distribution/garsavan/garsavanInstaller, and the copy lands
                // in Shared/garsavanInstaller.
                Assert.True(SysInstaller.FileDistribution(f.Mandant, conn));
                Assert.True(File.Exists(Path.Combine(Shared, "garsavanInstaller", "Example.xml")));
                Assert.True(SysInstaller.IsTodo(f.Mandant, conn));

                Assert.True(SysInstaller.Execute(f.Mandant, conn));
                Assert.Equal(42, f.Scalar("SELECT Id FROM iskExample"));
                // IndexNr 1 is the <Index> of the one Install step, recorded under the File name
                // Example as Addin.
                Assert.Equal(1, f.Scalar("SELECT IndexNr FROM iskSysInstall WHERE Addin = 'Example'"));

                // known as done: nothing to do, and a second run does not repeat the step
                Assert.False(SysInstaller.IsTodo(f.Mandant, conn));
                Assert.True(SysInstaller.Execute(f.Mandant, conn));
                // A count of 1 shows that the INSERT of the step did not run again.
                Assert.Equal(1, f.Scalar("SELECT COUNT(*) FROM iskExample"));
            }
        }

        [Fact]
        public void AppInstallerWritesTheMenuAndDcmEntriesOfTheAddins()
        {
            var provider = new CSharpCodeProvider();
            // The compiled assembly references garsavan.Basics.Sage.dll for AppInstallerBase. It
            // is written straight into Shared, where AppInstaller looks for garsavan.*.dll.
            var options = new CompilerParameters(new[] { Path.Combine(Shared, "garsavan.Basics.Sage.dll") }, Path.Combine(Shared, "garsavan.Example.dll"));
            var compiled = provider.CompileAssemblyFromSource(options, @"
using garsavan.Basics.Sage.Install;
using garsavan.Basics.Sage.Install.Dcm;
using garsavan.Basics.Sage.Install.Menu;
public class ExampleInstaller : AppInstallerBase
{
    public override void Init()
    {
        Menu.Add(new AppMenuEntry(""Abf"", ""Beispiel"", ""garsavan"", ""Beispiel öffnen"", false, ""Open"", ""garsavan.Example.dll"", ""Example"", ""Run""));
        Dcm.Add(new AppDcmEntry(""AfterOpenMandant"", ""garsavanBasisExample"", ""Example.Callback"", 10, ""Beispiel"", 2, ""garsavan.Example"", false));
    }
}");
            // The compiler's errors are joined into the failure message so that a broken source
            // text shows why.
            Assert.False(compiled.Errors.HasErrors, string.Join("\n", compiled.Errors));
            // the host's build info, beside Shared; the state files of an earlier run go
            File.WriteAllText(Path.Combine(Root, "Buildinfo.xml"), "<Main Buildname=\"8.1.0.1\" />");
            // File.Delete does not throw on a missing file, so a first run passes here too.
            File.Delete(Path.Combine(Shared, "AppAbf.xml"));
            File.Delete(Path.Combine(Shared, "OL.dcm"));

            new AppInstaller().Execute(f.Mandant);

            Assert.Contains("Beispiel", File.ReadAllText(Path.Combine(Shared, "AppAbf.xml")));
            // The menu row's name joins garsavanBasis with the entry's name Beispiel, and its
            // caption is the entry's fourth argument.
            Assert.Equal("Beispiel öffnen", f.Scalar("SELECT Caption FROM USysMenu WHERE Name = 'garsavanBasisBeispiel'"));
            // The registry value carries the entry's library, class and method, followed by its
            // "Open" action.
            Assert.Contains("PluginLibrary:=garsavan.Example.dll;PluginClass:=Example;PluginMethod:=Run;Open",
                (string)f.Scalar("SELECT Value FROM USysRegistry WHERE Property = 'garsavanBasisBeispiel'"));
            Assert.Contains("Example.Callback", File.ReadAllText(Path.Combine(Shared, "OL.dcm")));
        }
    }
}
