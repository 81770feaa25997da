using System;
using System.Data.SqlClient;
using System.IO;
using garsavan.Basics.Sage.Helpers;
using garsavan.Basics.Sage.Install;
using Microsoft.Win32;
using Sagede.OfficeLine.Engine;
using Xunit;

namespace Sage.Tests
{
    /// <summary>
    /// A client database on the SQL Server stand-in with the host's tables the jobs read (made-up
    /// rows), and a Mandant opened on it through MandantSessionHelper, as a tool outside Sage does.
    /// </summary>
    public class SageFixture : IDisposable
    {
        public static readonly string Server = "Data Source=127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "14330")
            + ";User ID=sa;Password=StandIn#2026";
        public readonly string Database = "Sage" + DateTime.Now.Ticks;
        public Mandant Mandant { get; }

        public SageFixture()
        {
            Environment.SetEnvironmentVariable("SAGE_STANDIN_CONNECTION", Server);
            Exec("master", $"CREATE DATABASE [{Database}]");
            Exec(Database, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SageTables.sql")));
            Mandant = MandantSessionHelper.CreateMandant(Database, "Sage", "", 1);
        }

        public SqlConnection Open()
        {
            var conn = new SqlConnection(Server + ";Initial Catalog=" + Database);
            conn.Open();
            return conn;
        }

        public object Scalar(string sql)
        {
            using (var conn = Open())
            using (var cmd = new SqlCommand(sql, conn))
                return cmd.ExecuteScalar();
        }

        public static void Exec(string database, string sql)
        {
            using (var conn = new SqlConnection(Server + ";Initial Catalog=" + database))
            {
                conn.Open();
                foreach (var batch in sql.Split(new[] { "\nGO" }, StringSplitOptions.RemoveEmptyEntries))
                    using (var cmd = new SqlCommand(batch, conn))
                        cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Names the Sage root and the central add-in folder in (a registry of the test's own) as a Sage installation does.</summary>
        public static void NameSageRoot(string registry, string root, string distribution)
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            var version = typeof(SysInstaller).Assembly.GetName().Version;
            using (var key = Registry.LocalMachine.CreateSubKey($@"Software\Sage\Office Line\{version.Major}.{version.Minor}"))
            {
                key.SetValue("Root", root);
                key.CreateSubKey("Options").SetValue("CentralAddinDirectory", distribution);
            }
        }

        public void Dispose() => Mandant.Dispose();
    }

    [CollectionDefinition("Sage")]
    public class SageCollection : ICollectionFixture<SageFixture> { }
}
