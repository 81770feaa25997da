using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Generic;

namespace SelsaRen.Backup.Agent
{
    /// <summary>
    /// Defines a class to manage all the SQL instance connections
    /// </summary>
    public class ConnectionManager
    {
        #region Private members
        private static readonly Lazy<ConnectionManager> m_instance =
            new Lazy<ConnectionManager>(() => { return new ConnectionManager(); });
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static ConnectionManager Instance
        {
            get
            {
                return m_instance.Value;
            }
        }

        /// <summary>
        /// Gets the dictionary holding the SQL instance information indexed by instance address
        /// </summary>
        public Dictionary<SqlInstanceAddress, SqlConnectionInfo> Connections { get; private set; }
        #endregion
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ConnectionManager()
        {
            Connections = new Dictionary<SqlInstanceAddress, SqlConnectionInfo>();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Syncrhonizes
        /// </summary>
        public void Sync()
        {
            try
            {
                // The repository is read before the cache is cleared, so a failed read leaves the
                // previous connections in place.
                Dictionary<SqlInstanceAddress, SqlConnectionInfo> connections = MainManager.Instance
                    .CentralRepository.GetAllAgents();

                Connections.Clear();

                foreach (KeyValuePair<SqlInstanceAddress, SqlConnectionInfo> connection in connections)
                {
                    // Add throws on a duplicate key. That would leave the dictionary partly
                    // filled, and the error would only be logged.
                    Connections.Add(connection.Key, connection.Value);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }
        #endregion
    }
}
