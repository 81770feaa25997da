using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace SelsaRen.Backup.Agent
{
    /// <summary>
    /// Defines a class to manage agent's main operations
    /// </summary>
    public class MainManager
    {
        #region Private members
        /// <summary>
        /// Lazy makes construction thread-safe, and the instance is created on first use.
        /// </summary>
        private static readonly Lazy<MainManager> m_instance =
            new Lazy<MainManager>(() => { return new MainManager(); });
        #endregion

        #region Public proeprties
        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static MainManager Instance
        {
            get
            {
                return m_instance.Value;
            }
        }

        /// <summary>
        /// Gets or sets the central repository connection information
        /// </summary>
        public SqlConnectionInfo CrdConnection { get; private set; }

        /// <summary>
        /// Gets or sets the central repository entity
        /// </summary>
        public CentralRepository CentralRepository { get; private set; }

        /// <summary>
        /// Gets the stored SQL instance and database info list
        /// </summary>
        public List<SqlConnectionInfo> AgentConnectionInfo { get; private set; } = new List<SqlConnectionInfo>();

        /// <summary>
        /// Gets the CRD connection path
        /// </summary>
        public static string CrdConnectionPath
        {
            get
            {
                return Path.Combine(Utils.CommonDataFolder, "crdconnection.dat");
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Loads the CRD connection
        /// </summary>
        /// <param name="connection">CRD connection</param>
        public void LoadCrdConnection(SqlConnectionInfo connection = null)
        {
            // When a connection is passed in, it is first saved encrypted and then read back from
            // the file, so the saved copy is the one that gets used.
            try
            {
                if(connection != null)
                {
                    CrdConnection = connection;
                    GenericDataContractSerializer.SerializeEncryptedSingle(CrdConnection,
                        MainManager.CrdConnectionPath);
                }

                // Without a saved file the repository is never created, and the managers that read
                // CentralRepository will fail.
                if (File.Exists(MainManager.CrdConnectionPath))
                {
                    CrdConnection =
                        GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(
                            MainManager.CrdConnectionPath);

                    CentralRepository = new CentralRepository(CrdConnection);
                    ConnectAndSync();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Connect & sync
        /// </summary>
        private async void ConnectAndSync()
        {
            // Waits in the background until the repository server answers and only then syncs the
            // managers. The calling thread is never blocked.
            await Task.Run(() =>
            {
                try
                {
                    while (!CentralRepository.IsServerAvailable)
                    {
                        // The availability check is repeated every 3 seconds with no limit on
                        // attempts.
                        System.Threading.Thread.Sleep(TimeSpan.FromSeconds(3));
                    }

                    OnCrdLoaded();
                }
                catch { }
            });
        }

        /// <summary>
        /// CRD loaded, perform required clean-ups
        /// </summary>
        private void OnCrdLoaded()
        {
            // JobManager must come after ConnectionManager, because it builds its job list from
            // the connections loaded here.
            EmailManager.Instance.Sync();
            AlertManager.Instance.Sync();
            ConnectionManager.Instance.Sync();
            JobManager.Instance.Sync();
        }

        /// <summary>
        /// Configures CRD connection
        /// </summary>
        /// <param name="info">Connection information</param>
        /// <returns>Updated SQL connection info</returns>
        private SqlConnectionInfo FixCrdConnectionString(SqlConnectionInfo info)
        {
            // Takes the remote address of the first active TCP connection whose local port is
            // 8086. If there is none, port is null and reading it below throws.
            TcpConnectionInformation port = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections()
                .Where(i => i.LocalEndPoint.Port == 8086).FirstOrDefault();

            SqlInstanceAddress instance = new SqlInstanceAddress(info.InstanceAddress);
            string database = info.Database.ToString();
            SqlConnectionParams connectionParams = new SqlConnectionParams(info.SqlParameters);
            
            instance.MachineAddress = port.RemoteEndPoint.Address.ToString();
            return new SqlConnectionInfo(instance, database, connectionParams);
        }

        /// <summary>
        /// Stores the SQL instance and database info
        /// </summary>
        /// <param name="connection">SQL instance and database info</param>
        public void StoreAgentInfo(SqlConnectionInfo connection)
        {
            // Contains uses SqlConnectionInfo equality, so whether duplicates are kept out depends
            // on how that type defines equality.
            if (!Instance.AgentConnectionInfo.Contains(connection))
            {
                Instance.AgentConnectionInfo.Add(connection);
            }
        }
        #endregion
    }
}
