/*
 * Tests the core library against real stores: a temporary folder, the current user's registry,
 * SQLite files, a SQL Server whose port comes from SQLSTANDIN_PORT, and an SMTP server on port 25.
 * xUnit builds one instance per test, so the constructor gives each test a fresh GUID-named folder
 * and Dispose deletes it with everything written there. Most tests save with one object and check
 * the result with a new one, so values must survive a reload instead of staying in memory. The
 * plugin test loads PluginA, PluginB and PluginC from this test assembly, and they record their
 * calls in a RecordingContext.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using garsavan.Basics.Core.Data;
using garsavan.Basics.Core.Helpers;
using garsavan.Basics.Core.Helpers.FileSystem;
using garsavan.Basics.Core.Helpers.Registry;
using garsavan.Basics.Core.Helpers.SettingHandler;
using garsavan.Basics.Core.JobService;
using garsavan.Basics.Core.License;
using garsavan.Basics.Core.Modules.PluginSystem;
using garsavan.Basics.Core.Wrappers.Email;
using garsavan.Basics.Core.Wrappers.Encryption;
using garsavan.Basics.Core.Wrappers.Threading;
using Xunit;

namespace Garsavan.Core.Tests
{
    public class CoreTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "garsavan-core-" + Guid.NewGuid().ToString("N"));

        public CoreTests() => Directory.CreateDirectory(_dir);

        /// <summary>
        /// Deletes recursively, including the SQLite, XML and data files the tests leave behind.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        private string TempFile(string name) => Path.Combine(_dir, name);

        [Fact]
        public void ConfigHelper_reads_back_what_it_wrote_to_an_encrypted_config_file()
        {
            var file = TempFile("app.config.dat");
            // Calling Init a second time with the same file and password reloads from disk, so the
            // assert shows the value was written to the file and read back.
            ConfigHelper.Init(file, "geheim");
            ConfigHelper.Config.Default.Server = "127.0.0.1";

            ConfigHelper.Init(file, "geheim");

            Assert.Equal("127.0.0.1", (string)ConfigHelper.Config.Default.Server);
            // Machine is filled in by ConfigHelper; the test never sets it.
            Assert.Equal(Environment.MachineName, (string)ConfigHelper.Config.Default.Machine);
        }

        [Fact]
        public void SettingHandler_saves_and_reloads_settings()
        {
            var file = new FileInfo(TempFile("window.xml"));
            var handler = new SettingHandler<WindowConfig>(file);
            handler.LoadedSettings.Identifier = "Hauptfenster";
            handler.LoadedSettings.Width = 800;
            Assert.True(handler.Save());

            // A second handler on the same file must load the saved values without reporting
            // errors.
            var reloaded = new SettingHandler<WindowConfig>(file);

            Assert.Empty(reloaded.Errors);
            Assert.Equal("Hauptfenster", reloaded.LoadedSettings.Identifier);
            Assert.Equal(800, reloaded.LoadedSettings.Width);
        }

        [Fact]
        public void Crypt3Des_CryptAes_and_CryptRsa_round_trip()
        {
            var des = new Crypt3Des("schluessel", "salz");
            Assert.Equal("Geheimer Text", des.DecryptString(des.EncryptString("Geheimer Text")));
            // Decrypting with a different key does not throw here; it yields an empty string.
            Assert.Equal(string.Empty, new Crypt3Des("anders", "salz").DecryptString(des.EncryptString("Geheimer Text")));

            var data = Encoding.UTF8.GetBytes("Daten");
            Assert.Equal(data, new CryptAes("passwort").DecryptBytes(new CryptAes("passwort").EncryptBytes(data)));

            var rsa = new CryptRsa();
            // publicOnly is built from the key rsa exports. rsa decrypts what publicOnly
            // encrypted.
            var publicOnly = new CryptRsa(rsa.ExportKey());
            Assert.Equal("Lizenz", rsa.DecryptString(publicOnly.EncryptString("Lizenz")));
            // signed with the private key, read with the public one (the licence response format)
            Assert.Equal(data, publicOnly.DecryptDataPublicKey(rsa.EncryptDataPrivateKey(data)));
        }

        [Fact]
        public void RegistryHelper_writes_reads_and_clears_values()
        {
            // The GUID subkey under HKCU\Software keeps each run's values apart.
            var registry = new RegistryHelper(RegistryHelper.RegistryLocation.CurrentUser, "Software", "garsavanTests", Guid.NewGuid().ToString("N"));
            registry.Write("Mandant", "123");

            Assert.Equal("123", registry.Read("Mandant"));
            // Looking up the lower-case name finds the value that was written as "Mandant".
            Assert.Equal("123", registry.TryReadAll()["mandant"]);

            registry.ClearAll();
            // After ClearAll the value is gone, and TryRead returns the fallback it was given.
            Assert.Equal("fehlt", registry.TryRead("Mandant", "fehlt"));
        }

        [Fact]
        public void DataStoreSQLite_stores_and_loads_form_settings()
        {
            var file = TempFile("forms.db");
            // Storing the same form and key twice keeps the later value, as the reload below
            // shows. An unknown key loads as null.
            using (var store = new DataStoreSQLite(file, "anna", 1))
            {
                store.StoreFormSettings("Artikel", "Layout", "alt");
                store.StoreFormSettings("Artikel", "Layout", "neu");
                Assert.Null(store.LoadFormSettings("Artikel", "Fehlt"));
            }

            // Settings are kept per user name: anna sees hers, while bernd, opened on the same
            // file at the same time, sees none.
            using (var store = new DataStoreSQLite(file, "anna", 1))
            using (var other = new DataStoreSQLite(file, "bernd", 1))
            {
                Assert.Equal("neu", store.LoadFormSettings("Artikel", "Layout"));
                Assert.Null(other.LoadFormSettings("Artikel", "Layout"));
            }
        }

        [Fact]
        public void EmailClient_sends_to_the_smtp_server()
        {
            // EmailClient always uses port 25: tests/run.sh starts an SMTP sink on 127.0.0.1:25
            var settings = new EmailSettings { SmtpServer = Environment.GetEnvironmentVariable("SMTP_SINK_HOST") ?? "127.0.0.1", Absender = "service@example.org", Benutzername = "", Passwort = "" };
            var email = new Email(new[] { "kunde@example.org" }, "Beleg", "Zeile 1\r\nZeile 2", new[] { "kopie@example.org" }, null);

            Assert.True(new EmailClient(settings).Send(email));
        }

        [Fact]
        public void ThreadManager_starts_waiting_jobs_as_running_ones_end()
        {
            var release = new ManualResetEvent(false);
            var ran = 0;
            // With one active thread allowed, the second thread that is added stays unstarted
            // until the first one ends.
            var manager = new ThreadManager { MaxActiveThreads = 1 };
            var first = new Thread(() => { release.WaitOne(); Interlocked.Increment(ref ran); });
            var second = new Thread(() => Interlocked.Increment(ref ran));

            Assert.True(manager.Add("eins", first));
            Assert.True(manager.Add("zwei", second));
            // Names are compared without case, so "ZWEI" clashes with "zwei" and is refused.
            Assert.False(manager.Add("ZWEI", new Thread(() => { })));
            Assert.Equal(ThreadState.Unstarted, second.ThreadState);

            release.Set();
            first.Join();
            // A count of 1 after the first thread ends means the second has taken its place. The
            // count drops to 0 once the second ends, and ran reaches 2.
            Assert.Equal(1, manager.Count());
            second.Join();
            Assert.Equal(2, ran);
            Assert.Equal(0, manager.Count());
        }

        [Fact]
        public void ThreadManager_handles_background_threads()
        {
            var release = new ManualResetEvent(false);
            var manager = new ThreadManager { MaxActiveThreads = 1 };
            // The same hand-over, this time with background threads.
            var first = new Thread(() => release.WaitOne()) { IsBackground = true };
            var second = new Thread(() => { }) { IsBackground = true };

            Assert.True(manager.Add("eins", first));
            Assert.True(manager.Add("zwei", second));

            release.Set();
            first.Join();
            Assert.Equal(1, manager.Count());
            second.Join();
            Assert.Equal(0, manager.Count());
        }

        [Fact]
        public void GarsavanPluginManager_calls_the_plugins_of_a_definitions_file_in_priority_order()
        {
            // The plugin types are found in this test assembly through its file path.
            var assembly = typeof(CoreTests).Assembly.Location;
            // Three definitions share one context: priority 5 (enabled), priority 1 (enabled) and
            // priority 3 (disabled).
            File.WriteAllText(TempFile("plugins.xml"),
$@"<?xml version=""1.0"" encoding=""utf-8""?>
<ArrayOfDefinitionsFileContainer>
  <DefinitionsFileContainer><ContextName>BelegSpeichern</ContextName><Definition><Name>Zweiter</Name><Priority>5</Priority><TypeName>PluginA</TypeName><Description>zwei</Description><AssemblyIdentifier>{assembly}</AssemblyIdentifier><IsEnabled>true</IsEnabled></Definition></DefinitionsFileContainer>
  <DefinitionsFileContainer><ContextName>BelegSpeichern</ContextName><Definition><Name>Erster</Name><Priority>1</Priority><TypeName>PluginB</TypeName><Description>eins</Description><AssemblyIdentifier>{assembly}</AssemblyIdentifier><IsEnabled>true</IsEnabled></Definition></DefinitionsFileContainer>
  <DefinitionsFileContainer><ContextName>BelegSpeichern</ContextName><Definition><Name>Aus</Name><Priority>3</Priority><TypeName>PluginC</TypeName><Description>aus</Description><AssemblyIdentifier>{assembly}</AssemblyIdentifier><IsEnabled>false</IsEnabled></Definition></DefinitionsFileContainer>
</ArrayOfDefinitionsFileContainer>");
            var manager = new GarsavanPluginManager();
            manager.LoadDefinitionsFromFile(new ManagedFile(new DirectoryInfo(_dir), "plugins.xml"));

            var context = new RecordingContext();
            manager.Call("BelegSpeichern", context);

            // Plugins are called in ascending priority, so PluginB (1) comes before PluginA (5).
            // PluginC is disabled and never called.
            Assert.Equal(new[] { "PluginB:BelegSpeichern", "PluginA:BelegSpeichern" }, context.Calls.ToArray());
        }

        [Fact]
        public void ServiceJobList_is_saved_loaded_and_timestamped()
        {
            var file = TempFile("jobs.dat");
            var list = new ServiceJobList();
            // AddNew gives the job the Guid that is later used to find it in the file.
            var job = list.AddNew();
            job.Jobname = "Export";
            job.Aktiv = true;
            SerializerHelper.SaveServiceJobList(file, list);

            var stamp = new DateTime(2026, 1, 2, 3, 4, 5);
            // UpdateTimestamp changes the saved file by job Guid, so the reloaded list shows the
            // stamp in LetzterLauf.
            ServiceJobList.UpdateTimestamp(file, job.Guid, stamp);
            var loaded = SerializerHelper.LoadServiceJobList(file);

            Assert.Single(loaded);
            Assert.Equal("Export", loaded[0].Jobname);
            Assert.Equal(job.Guid, loaded[0].Guid);
            Assert.Equal(stamp, loaded[0].LetzterLauf);
        }

        [Fact]
        public void DataBasePluginStore_reads_back_the_enabled_definitions_it_saved()
        {
            // The port comes from SQLSTANDIN_PORT and defaults to 14330.
            using (var conn = new System.Data.SqlClient.SqlConnection("Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "14330") + ";Initial Catalog=master;User ID=sa;Password=StandIn#2026"))
            {
                conn.Open();
                // A GUID suffix gives each run its own store name.
                var store = new DataBasePluginStore("Plugins_" + Guid.NewGuid().ToString("N"), conn);
                Assert.True(store.SafePluginDefinitionToStore(conn, new PluginDefinition { Name = "Export", Priority = 5, TypeName = "PluginA", Description = "", AssemblyIdentifier = "a.dll", IsEnabled = true }));
                Assert.True(store.SafePluginDefinitionToStore(conn, new PluginDefinition { Name = "Aus", Priority = 3, TypeName = "PluginC", Description = "", AssemblyIdentifier = "a.dll", IsEnabled = false }));

                // Only the enabled definition is read back, with its name and priority.
                var read = Assert.Single(store.GetPluginDefinitionsFromStore(conn));
                Assert.Equal("Export", read.Name);
                Assert.Equal(5, read.Priority);
            }
        }

        /// <summary>
        /// The License attribute's Key names the licence this module needs, and constructing it is
        /// checked.
        /// </summary>
        [License(Key = "{A5C6B0E2-garsavan-Test}")]
        private class LizenzModul : Modul
        {
        }

        [Fact]
        public void LicenseCheck_refuses_modules_without_a_stored_licence()
        {
            // With no licence stored, constructing the module throws.
            Assert.Throws<EExceptionLicense>(() => new LizenzModul());

            using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + TempFile("license.db")))
            {
                connection.Open();
                // Init is given a new, empty SQLite file, so no licences are stored.
                LicenseCheck.Init(connection, "4711", 9, 0);
                // text after the closing brace: no licence request to the server is made
                Assert.False(LicenseCheck.CheckModul("{A5C6B0E2}Zusatz"));
                // An unlicensed key has no module data and returns an empty string.
                Assert.Equal("", LicenseCheck.GetModulData("{A5C6B0E2}Zusatz"));
            }
        }
    }

    /// <summary>
    /// Collects the entries the plugins write, in call order.
    /// </summary>
    public class RecordingContext : IPluginContext
    {
        public readonly System.Collections.Generic.List<string> Calls = new System.Collections.Generic.List<string>();
    }

    public abstract class RecordingPlugin : IGarsavanPluginBase
    {
        /// <summary>
        /// Each plugin records its type name and the context, for example PluginB:BelegSpeichern.
        /// </summary>
        public void Entry(IPluginContext context, string contextname) => ((RecordingContext)context).Calls.Add(GetType().Name + ":" + contextname);
    }

    /// <summary>
    /// These are the three types named in plugins.xml; they differ only by name.
    /// </summary>
    public class PluginA : RecordingPlugin { }
    public class PluginB : RecordingPlugin { }
    public class PluginC : RecordingPlugin { }
}
