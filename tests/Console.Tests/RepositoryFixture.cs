/*
 * Prepares the central repository for the console tests and points the program at it. The
 * constructor connects to master at the configured address, runs the bundled creation script only
 * when the repository database is missing, saves the bytes of any existing connection file, then
 * overwrites that file with an encrypted connection to the repository and registers master as an
 * agent instance. Dispose restores the saved bytes, or deletes the file when there was none, so
 * the order of saving before writing matters. Every connection info comes from Connection and uses
 * the same SQL Server login.
 */
using System;
using System.IO;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Shared;
using Xunit;

namespace Console.Tests
{
    /// <summary>
    /// The central repository on the SQL Server stand-in (started by tests/run.sh), named in the connection
    /// file the program reads, with the stand-in registered as an agent's instance. The file found before is
    /// put back afterwards.
    /// </summary>
    public sealed class RepositoryFixture : IDisposable
    {
        /// <summary>
        /// The port comes from SQLSTANDIN_PORT, with 14330 when it is unset, in the "host,port"
        /// form SQL Server clients accept.
        /// </summary>
        public readonly SqlInstanceAddress Address = new SqlInstanceAddress("127.0.0.1," + (Environment.GetEnvironmentVariable("SQLSTANDIN_PORT") ?? "14330"));
        public readonly CentralRepository Repository;
        /// <summary>
        /// Stays null when no connection file existed, which tells Dispose to delete instead of
        /// restore.
        /// </summary>
        readonly byte[] m_savedConnectionFile;

        public RepositoryFixture()
        {
            var crd = Connection(Utils.CRD_NAME);
            using (var master = new DatabaseConnection(Connection("master")))
            {
                // The fixture, and with it every test in the class, fails with this message when
                // master cannot be reached.
                Assert.True(master.Connect(), "SQL Server stand-in not reachable");
                // The script runs only for a missing database, so data from earlier runs stays,
                // which is why tests use unique names.
                if (!master.DatabaseExists(Utils.CRD_NAME))
                {
                    // The script is read from the test output directory.
                    master.ExecuteScript(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelsaRenBackupCentralRepository.sql")));
                }
            }
            if (File.Exists(Utils.CrdConnectionFile))
            {
                // Read before the file is overwritten below; reading afterwards would save the
                // fixture's own connection.
                m_savedConnectionFile = File.ReadAllBytes(Utils.CrdConnectionFile);
            }
            GenericDataContractSerializer.SerializeEncryptedSingle(crd, Utils.CrdConnectionFile);
            Repository = new CentralRepository(crd);
            // This registration makes the fixture's address the instance that scheduled jobs are
            // stored and looked up under.
            Repository.AddOrUpdateAgent(Connection("master"));
        }

        public SqlConnectionInfo Connection(string database)
        {
            // SQL Server authentication with the sa login; only the database name differs between
            // calls.
            return new SqlConnectionInfo(Address, database, new SqlConnectionParams(SqlServerAuthentication.SqlServer, new LoginInfo("sa", "StandIn#2026")));
        }

        public void Dispose()
        {
            if (m_savedConnectionFile != null)
            {
                File.WriteAllBytes(Utils.CrdConnectionFile, m_savedConnectionFile);
            }
            else
            {
                File.Delete(Utils.CrdConnectionFile);
            }
        }
    }
}
