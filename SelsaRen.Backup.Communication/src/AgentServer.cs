/*
 * Exposes the agent's IAgent operations as a WCF service over net.tcp. GetTcpBinding and GetUri
 * give the binding and address a host or client uses, both built from the constants here. One
 * AgentServer instance serves all callers, and SetServiceHandler must be given the working
 * implementation before requests arrive. Every operation except Ping simply forwards its arguments
 * and result to that handler, and exceptions from the handler are not caught here.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.Shared.Info;

namespace SelsaRen.Backup.Communication
{
    /// <summary>
    /// InstanceContextMode.Single keeps one object, and so one m_serviceHandler, for all sessions.
    /// ConcurrencyMode.Multiple lets requests run on several threads at once, so the handler
    /// receives concurrent calls. MaxItemsInObjectGraph at Int32.MaxValue lifts the serializer's
    /// object-count limit for large results such as history lists.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
    ConcurrencyMode = ConcurrencyMode.Multiple,
    MaxItemsInObjectGraph = Int32.MaxValue)]
    public class AgentServer : IAgent
    {
        #region Fields

        /// <summary>
        /// This is the path segment of the endpoint address, not a host name; GetUri appends it
        /// after the port.
        /// </summary>
        public const string SERVER_ADDRESS = "SelsaRenBackupAgent";
        /// <summary>
        /// Kept as a string because GetUri only formats it into the address.
        /// </summary>
        public const string SERVER_PORT = "8086";
        /// <summary>
        /// Null until SetServiceHandler runs, so any forwarded call made before then throws
        /// NullReferenceException.
        /// </summary>
        IAgent m_serviceHandler;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Returns a new binding on each call. Security mode None sends messages without transport
        /// or message security. Size, buffer and reader-quota limits are all Int32.MaxValue, and
        /// with buffered transfer a whole message is held in memory, so payloads such as log file
        /// bytes are bounded by that maximum rather than the defaults. All four timeouts are one
        /// hour (TimeSpan(1, 0, 0)), and MaxConnections is 50.
        /// </summary>
        public static System.ServiceModel.NetTcpBinding GetTcpBinding()
        {
            return new System.ServiceModel.NetTcpBinding()
            {
                Security = new System.ServiceModel.NetTcpSecurity()
                {
                    Mode = SecurityMode.None
                },
                MaxConnections = 50,
                MaxReceivedMessageSize = Int32.MaxValue,
                MaxBufferSize = Int32.MaxValue,
                MaxBufferPoolSize = Int32.MaxValue,
                CloseTimeout = new TimeSpan(1, 0, 0),
                OpenTimeout = new TimeSpan(1, 0, 0),
                ReceiveTimeout = new TimeSpan(1, 0, 0),
                SendTimeout = new TimeSpan(1, 0, 0),
                TransferMode = TransferMode.Buffered,
                ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas()
                {
                    MaxBytesPerRead = Int32.MaxValue,
                    MaxStringContentLength = Int32.MaxValue,
                    MaxNameTableCharCount = Int32.MaxValue,
                    MaxDepth = Int32.MaxValue,
                    MaxArrayLength = Int32.MaxValue
                }
            };
        }

        public static string GetUri(string machineAddress)
        {
            return string.Format("net.tcp://{0}:{1}/{2}", machineAddress, AgentServer.SERVER_PORT, AgentServer.SERVER_ADDRESS);
        }

        public void SetServiceHandler(IAgent serviceHandler)
        {
            m_serviceHandler = serviceHandler;
            // The field is assigned before the check, so passing null both leaves the field null
            // and throws.
            if (m_serviceHandler == null)
            {
                throw new NullReferenceException("Agent service handler cannot be null");
            }
        }

        #endregion Methods
        #region IAgent Members

        /// <summary>
        /// Answers without the handler, so a caller can check that the endpoint is reachable even
        /// before SetServiceHandler has run.
        /// </summary>
        public bool Ping()
        {
            return true;
        }

        /// <summary>
        /// Both the out array and the bool result come straight from the handler.
        /// </summary>
        public bool GetLogFile(out byte[] data)
        {
            return m_serviceHandler.GetLogFile(out data);
        }

        public bool TestConnection(SqlConnectionInfo connection)
        {
            return m_serviceHandler.TestConnection(connection);
        }

        public void SyncCrdConnection(SqlConnectionInfo connection)
        {
            m_serviceHandler.SyncCrdConnection(connection);
        }

        public void Sync(SyncFlags flags)
        {
            m_serviceHandler.Sync(flags);
        }

        /// <summary>
        /// Every argument, including the optional ones, is forwarded as received. The defaults here
        /// apply only when this method is called directly from C#.
        /// </summary>
        public List<FilesAndFolders> ExtractFilesAndFolders(SqlInstanceAddress instanceAddress, SearchLocation locationType, string path = null, string defaultLocation = null, bool includeFiles = false, bool excludeSqlServerForNetwork = false)
        {
            return m_serviceHandler.ExtractFilesAndFolders(instanceAddress, locationType, path, defaultLocation, includeFiles, excludeSqlServerForNetwork);
        }

        public List<FilesAndFolders> CreateFolder(SqlInstanceAddress instanceAddress, string path)
        {
            return m_serviceHandler.CreateFolder(instanceAddress, path);
        }

        public bool CheckFilepath(SqlInstanceAddress instanceAddress, string path)
        {
            return m_serviceHandler.CheckFilepath(instanceAddress, path);
        }

        /// <summary>
        /// Void operations like this one return once the handler returns, and any exception from
        /// the handler propagates out of this method.
        /// </summary>
        public void RunJobNow(int jobId)
        {
            m_serviceHandler.RunJobNow(jobId);
        }

        public List<int> GetRunningJobs()
        {
            return m_serviceHandler.GetRunningJobs();
        }

        public SqlServerInfo GetServerInfo(SqlInstanceAddress instanceAddress)
        {
            return m_serviceHandler.GetServerInfo(instanceAddress);
        }

        public List<BackupInfo> GetBackupHistoryDateTime(SqlInstanceAddress instanceAddress, string database, DateTime? start, DateTime? end)
        {
            return m_serviceHandler.GetBackupHistoryDateTime(instanceAddress, database, start, end);
        }

        public List<BackupInfo> GetBackupHistory(SqlInstanceAddress instanceAddress, string database)
        {
            return m_serviceHandler.GetBackupHistory(instanceAddress, database);
        }

        public List<BackupInfo> GetBackupHistoryFileGroup(SqlInstanceAddress instanceAddress, string database)
        {
            return m_serviceHandler.GetBackupHistoryFileGroup(instanceAddress, database);
        }

        public List<BackupInfo> GetServerHistory(SqlInstanceAddress instanceAddress, DateTime? start, DateTime? end)
        {
            return m_serviceHandler.GetServerHistory(instanceAddress, start, end);
        }

        public List<string> GetDatabaseNames(SqlInstanceAddress instanceAddress)
        {
            return m_serviceHandler.GetDatabaseNames(instanceAddress);
        }

        /// <summary>
        /// Takes the caller-supplied jobId along with the job and returns nothing, unlike
        /// ExecuteCommandSync below, which returns the handler's OperationStatus.
        /// </summary>
        public void ExecuteCommand(Guid jobId, JobInfo job)
        {
            m_serviceHandler.ExecuteCommand(jobId, job);
        }

        public OperationStatus ExecuteCommandSync(JobInfo job)
        {
            return m_serviceHandler.ExecuteCommandSync(job);
        }

        public Version GetVersion()
        {
            return m_serviceHandler.GetVersion();
        }

        /// <summary>
        /// The data bytes are handed to the handler unchanged; this class does not check their size
        /// or content.
        /// </summary>
        public bool UpdateAgentUpdater(byte[] data)
        {
            return m_serviceHandler.UpdateAgentUpdater(data);
        }

        public bool StartAgentUpdater()
        {
            return m_serviceHandler.StartAgentUpdater();
        }

        public bool StopAgentUpdater()
        {
            return m_serviceHandler.StopAgentUpdater();
        }

        public ResourceUsageInfo ExtractResourceUsageInfo(SqlInstanceAddress instanceAddress)
        {
            return m_serviceHandler.ExtractResourceUsageInfo(instanceAddress);
        }

        public ServerStatisticsInfo ExtractDatabaseBackupDiskUsageInfo(SqlInstanceAddress instanceAddress, string database, DateTime? rangeStart, DateTime? rangeEnd)
        {
            return m_serviceHandler.ExtractDatabaseBackupDiskUsageInfo(instanceAddress, database, rangeStart, rangeEnd);
        }

        public void StoreAgentInfo(SqlConnectionInfo connection)
        {
            m_serviceHandler.StoreAgentInfo(connection);
        }

        public bool IsServerRunning(SqlConnectionInfo connection)
        {
            return m_serviceHandler.IsServerRunning(connection);
        }

        /// <summary>
        /// The instance, process id and database name are forwarded unchanged, with no check on id
        /// here.
        /// </summary>
        public void KillProcess(SqlInstanceAddress instanceAddress, int id, string dbName)
        {
            m_serviceHandler.KillProcess(instanceAddress, id, dbName);
        }

        public List<CurrentJobInfo> GetProcessID(SqlInstanceAddress instanceAddress, string dbName)
        {
            return m_serviceHandler.GetProcessID(instanceAddress, dbName);
        }

        public List<CurrentJobInfo> GetAllBackupRestore(SqlInstanceAddress instanceAddress)
        {
            return m_serviceHandler.GetAllBackupRestore(instanceAddress);
        }

        public bool LoadObject(SqlInstanceAddress instanceAddress, string backupLocation, string fileLocation, string dbName)
        {
            return m_serviceHandler.LoadObject(instanceAddress, backupLocation, fileLocation, dbName);
        }

        public List<string> ReturnTables(SqlInstanceAddress instanceAddress, string dbName)
        {
            return m_serviceHandler.ReturnTables(instanceAddress, dbName);
        }

        public List<string> ReturnLinkedServers(SqlInstanceAddress instanceAddress)
        {
            return m_serviceHandler.ReturnLinkedServers(instanceAddress);
        }

        public bool IsAzure(SqlConnectionInfo sqlConnectionInfo)
        {
            return m_serviceHandler.IsAzure(sqlConnectionInfo);
        }

        public bool IsAzureVM(SqlInstanceAddress instanceAddress)
        {
            return m_serviceHandler.IsAzureVM(instanceAddress);
        }

        /// <summary>
        /// The table, column and type strings are passed through exactly as received.
        /// </summary>
        public bool AddColumn(SqlInstanceAddress instanceAddress, string database, string table, string column, string type)
        {
            return m_serviceHandler.AddColumn(instanceAddress, database, table, column, type);
        }

        #endregion
    }
}
