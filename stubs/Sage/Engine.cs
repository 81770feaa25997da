// Stands in for Sage 100 (Office Line), Sagede.OfficeLine.Engine: sessions and clients (Mandant).
// A session's data source is the client database on the SQL Server that the setting
// SAGE_STANDIN_CONNECTION names (a SqlClient connection string without a database; default
// "Data Source=127.0.0.1;User ID=sa;Password=StandIn#2026"). Client, application and global device
// all work on that database.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Sagede.Core.MultiUser;
using Sagede.Core.Tools;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Data.Devices.Main;
using Sagede.OfficeLine.Shared;
using Sagede.OfficeLine.Shared.Customizing;

namespace Sagede.OfficeLine.Engine
{
    public class NamePasswordCredential
    {
        public NamePasswordCredential(string name, string password)
        {
            Name = name;
            Password = new System.Security.SecureString();
            foreach (var c in password ?? "") Password.AppendChar(c);
        }
        public string Name { get; }
        public System.Security.SecureString Password { get; }
        public bool UseIntegratedSecurity => false;
    }

    public static class ApplicationEngine
    {
        public static Session CreateSession(string datasource, ApplicationToken token, object options, NamePasswordCredential credential)
        {
            var builder = new SqlConnectionStringBuilder(Environment.GetEnvironmentVariable("SAGE_STANDIN_CONNECTION")
                ?? "Data Source=127.0.0.1;User ID=sa;Password=StandIn#2026") { InitialCatalog = datasource };
            return new Session(builder.ConnectionString, datasource, token, credential);
        }
    }

    public class Benutzer
    {
        private readonly Dictionary<string, string> preferences = new Dictionary<string, string>();
        public Benutzer(string name) { Name = name; }
        public string Name { get; }
        private static string Key(params string[] parts) => string.Join("\u0001", parts);
        /// <summary>A stored preference, or the default given.</summary>
        public string GetPreference(string application, string area, string form, string key, string defaultValue = null) =>
            preferences.TryGetValue(Key(application, area, form, key), out var v) ? v : defaultValue;
        public void SetPreference(string application, string area, string form, string key, string value) =>
            preferences[Key(application, area, form, key)] = value;
    }

    public class Periode
    {
        public int Jahr { get; set; }
        public int Value { get; set; }
    }

    /// <summary>The client's periods, read from KHKPerioden (Mandant, Jahr, Periode, Beginn, Ende).</summary>
    public class Perioden
    {
        private readonly Mandant mandant;
        internal Perioden(Mandant m) { mandant = m; }
        public Periode Date2Periode(DateTime date)
        {
            var cmd = mandant.MainDevice.GenericConnection.CreateSqlStringCommand("SELECT Jahr, Periode FROM KHKPerioden WHERE Mandant = @m AND Beginn <= @d AND Ende >= @d");
            cmd.AppendInParameter("m", typeof(short), mandant.Id);
            cmd.AppendInParameter("d", typeof(DateTime), date.Date);
            using (var r = cmd.ExecuteReader())
                return r.Read() ? new Periode { Jahr = r.GetInt32("Jahr"), Value = r.GetInt32("Periode") } : throw new OfficeLineException($"Keine Periode zum Datum {date:d}");
        }
    }

    public class PeriodenManager
    {
        internal PeriodenManager(Mandant m) { Perioden = new Perioden(m); }
        public Perioden Perioden { get; }
    }

    public class Waehrung
    {
        public string Wkz { get; set; }
    }

    /// <summary>The client's currencies; its own currency is the one of KHKMandanten's option "Eigenwaehrung".</summary>
    public class WaehrungsManager
    {
        private readonly Mandant mandant;
        internal WaehrungsManager(Mandant m) { mandant = m; }
        public Waehrung GetEigenwaehrung(int periode) =>
            new Waehrung { Wkz = mandant.MainDevice.Lookup.GetString("Wert", "KHKMandanten", $"Mandant = {mandant.Id} AND Eigenschaft = 'Eigenwaehrung'", "EUR") };
    }

    public class License
    {
        public int SerialNumber { get; set; }
        public int Clients { get; set; }
        public DateTime ValidTo { get; set; }
    }

    public class Mandant : IDisposable
    {
        internal Mandant(Session session, short id, string connectionString)
        {
            ParentSession = session;
            Id = id;
            MainDevice = new MainDevice(connectionString);
            ApplicationDevice = new GenericDevice(connectionString);
            GlobalDevice = new GenericDevice(connectionString);
            Benutzer = new Benutzer(session.Credential.Name);
            PeriodenManager = new PeriodenManager(this);
            WaehrungsManager = new WaehrungsManager(this);
            MultiUserServiceMain = new MultiUserServiceMain();
            Devices = new List<string> { "Main", "App", "Global" };
        }

        [ThreadStatic] private static Mandant current;
        public static Mandant Current => current;
        public static Mandant GetCurrent() => current;

        public short Id { get; }
        public Session ParentSession { get; }
        public ApplicationToken ApplicationToken => ParentSession.ApplicationToken;
        public string DatasetName => ParentSession.DatasetName;
        public NamePasswordCredential Credential => ParentSession.Credential;
        public MainDevice MainDevice { get; }
        public GenericDevice ApplicationDevice { get; }
        public GenericDevice GlobalDevice { get; }
        public List<string> Devices { get; }
        public Benutzer Benutzer { get; }
        public PeriodenManager PeriodenManager { get; }
        public WaehrungsManager WaehrungsManager { get; }
        public PropertyManager PropertyManager { get; } = new PropertyManager();
        public MultiUserServiceMain MultiUserServiceMain { get; }
        public License License { get; } = new License();

        /// <summary>No licence tokens are held here: every licensed part stays locked.</summary>
        public bool IsLicenseTokenActive(string token) => false;

        /// <summary>Runs the DCM entries registered for the list; none are registered here.</summary>
        public bool ExecuteDCM(DcmDefinitionManager.DcmListId listId, DcmContextEngine context) => true;

        public void Dispose()
        {
            MainDevice.GenericConnection.Close();
            ApplicationDevice.GenericConnection.Close();
            GlobalDevice.GenericConnection.Close();
        }
    }

    /// <summary>The client options the code reads (plain values, the host's defaults).</summary>
    public class PropertiesAllUsers
    {
        public short SchnittstelleRechnungswesenRechnungsuebergabe { get; set; }
        public short AuftragsbearbeitungSequentielleSpeicherung { get; set; }
        public short LagerwirtschaftLagerbestandNegativ { get; set; }
        public short LagerwirtschaftEinlagerungsmethode { get; set; }
        public short LagerwirtschaftAuslagerungsmethode { get; set; }
        public short PpsFaGemeinkostenZuschlagsArt { get; set; }
        public short PpsTeilfertigmeldungKostenberechnungsArt { get; set; }
        public short PpsMaterialentnahmeBuchen { get; set; }
        public short PpsRueckmeldungenTeilezugang { get; set; } = 1;
        public short PpsSeriennummernvergabe { get; set; }
        public short PpsSeriennummerncheckDuplicate { get; set; }
        public short PpsLagerplatzUebernahmeWert { get; set; }
        /// <summary>Option values that fall back to a default where unset.</summary>
        public short PpsLagerplatzUebernahme(short defaultValue) => PpsLagerplatzUebernahmeWert == 0 ? defaultValue : PpsLagerplatzUebernahmeWert;
        public short GetPpsFaGemeinkostenZuschlagsArt(short defaultValue) => PpsFaGemeinkostenZuschlagsArt == 0 ? defaultValue : PpsFaGemeinkostenZuschlagsArt;
        public short GetPpsTeilfertigmeldungKostenberechnungsArt(short defaultValue) => PpsTeilfertigmeldungKostenberechnungsArt == 0 ? defaultValue : PpsTeilfertigmeldungKostenberechnungsArt;
        private readonly Dictionary<int, bool> booleans = new Dictionary<int, bool>();
        public bool GetBoolean(int id, bool defaultValue) => booleans.TryGetValue(id, out var v) ? v : defaultValue;
        public void SetBoolean(int id, bool value) => booleans[id] = value;
    }

    public class PropertyManager
    {
        public PropertiesAllUsers PropertiesAllUsers { get; } = new PropertiesAllUsers();
    }

    public class ParameterBag
    {
        public Dictionary<string, short> ShortValues { get; } = new Dictionary<string, short>();
        public Dictionary<string, string> StringValues { get; } = new Dictionary<string, string>();
        public Dictionary<string, object> ObjectValues { get; } = new Dictionary<string, object>();
        public bool ExistParameter(string name) => ShortValues.ContainsKey(name) || StringValues.ContainsKey(name) || ObjectValues.ContainsKey(name);
    }

    /// <summary>The context handed to DCM entries.</summary>
    public class DcmContextEngine { }

    /// <summary>Base of an application library the host calls with a client and its data.</summary>
    public abstract class AppLibraryExecuteBase
    {
        public Mandant Mandant { get; set; }
        public Sagede.Core.Data.DataContainer Data { get; set; }
        protected abstract string Execute();
        /// <summary>What the host does: runs the library and returns its message.</summary>
        public string Run() => Execute();
    }
}

namespace Sagede.Core.Tools
{
    using Sagede.OfficeLine.Engine;
    using Sagede.OfficeLine.Shared;

    /// <summary>A session of the application on a data source.</summary>
    public class Session : IDisposable
    {
        private readonly string connectionString;
        internal Session(string connectionString, string datasource, ApplicationToken token, NamePasswordCredential credential)
        {
            this.connectionString = connectionString;
            DatasetName = datasource;
            ApplicationToken = token;
            Credential = credential;
        }
        public ApplicationToken ApplicationToken { get; }
        public NamePasswordCredential Credential { get; }
        public string DatasetName { get; }
        public Mandant CreateMandant(short id) => new Mandant(this, id, connectionString);
        public void Dispose() { }
    }
}

namespace Sagede.Core.MultiUser
{
    public enum SemaphoreLockMode { Read, Write, Wait, Until_Process_Ends }

    public class Semaphore : IDisposable
    {
        private readonly SemaphoreProvider provider;
        internal Semaphore(SemaphoreProvider p, string name, string atom, bool failed) { provider = p; Name = name; Atom = atom; Failed = failed; }
        public string Name { get; }
        public string Atom { get; }
        public bool Failed { get; }
        public string LockDescription => $"{Name} {Atom}" + (Failed ? " ist belegt" : "");
        /// <summary>Throws where the lock was not had.</summary>
        public void Validate() { if (Failed) throw new Sagede.OfficeLine.Shared.OfficeLineException(LockDescription); }
        public void Release() { if (!Failed) provider.ReleaseLock(Name, Atom, SemaphoreLockMode.Write); }
        public void Dispose() => Release();
    }

    /// <summary>Locks within this process (one host, no other users here).</summary>
    public class SemaphoreProvider
    {
        private readonly HashSet<string> held = new HashSet<string>();
        internal bool Take(string name, string atom) { lock (held) return held.Add(name + "/" + atom); }
        public void ReleaseLock(string name, string atom, SemaphoreLockMode mode) { lock (held) held.Remove(name + "/" + atom); }
    }

    public class NotificationProvider
    {
        public void Trigger(string name) { }
    }

    public interface ISemaphoreService
    {
        Semaphore AquireSemaphore(string name, string atom, SemaphoreLockMode mode);
    }

    public class MultiUserServiceMain : ISemaphoreService
    {
        public SemaphoreProvider SemaphoreProvider { get; } = new SemaphoreProvider();
        public NotificationProvider NotificationProvider { get; } = new NotificationProvider();

        /// <summary>The lock on name/atom; held by another, it is Failed (Wait first waits up to 30 s for it).</summary>
        public Semaphore AquireSemaphore(string name, string atom, SemaphoreLockMode mode)
        {
            var until = DateTime.Now.AddSeconds(mode == SemaphoreLockMode.Wait ? 30 : 0);
            bool taken;
            while (!(taken = SemaphoreProvider.Take(name, atom)) && DateTime.Now < until) System.Threading.Thread.Sleep(100);
            return new Semaphore(SemaphoreProvider, name, atom, !taken);
        }
    }
}
