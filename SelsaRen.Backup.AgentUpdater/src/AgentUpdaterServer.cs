/*
 * Declares the remote contract for pinging, reading a version, stopping and starting the agent
 * service, and writing a file, plus the net.tcp server object that answers it. The server answers
 * Ping itself and passes every other call to the handler given through SetServiceHandler, so that
 * handler must be set before the host opens. GetTcpBinding and GetUri are static so that the
 * hosting service and the client helper build the same binding and address.
 */
using System;
using System.Linq;
using System.ServiceModel;

namespace SelsaRen.Backup.AgentUpdater
{
    [ServiceContract]
    public interface IAgentUpdater
    {
        [OperationContract]
        bool Ping();

        [OperationContract]
        //operation THAT HANDLE version NUMBER FOR THIS EXE
        Version GetVersion();

        [OperationContract]
        //operation THAT STOPS Agent SERVICE
        bool StopAgentService();

        [OperationContract]
        //operation THAT STARTS Agent SERVICE
        bool StartAgentService();

        [OperationContract]
        //operation THAT COPIES A NEW VERSION OF Agent EXE AND SWITCH IT WITH ORIGINAL ONE
        bool CopyFileToServer(string filename, byte[] data);
    }


    /// <summary>
    /// Single instance mode with Multiple concurrency means one object serves every call, possibly
    /// on several threads at once, all reading the same m_serviceHandler.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
    ConcurrencyMode = ConcurrencyMode.Multiple,
    MaxItemsInObjectGraph = Int32.MaxValue)]
    public class AgentUpdaterServer : IAgentUpdater
    {
        #region Fields

        public const string SERVER_ADDRESS = "SelsaRenBackupAgentUpdater";
        public const string SERVER_PORT = "8088";
        /// <summary>
        /// Target of the four forwarded operations. It stays null until SetServiceHandler runs, and
        /// the forwarding methods assume it is set.
        /// </summary>
        IAgentUpdater m_serviceHandler;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Size limits, buffer sizes and reader quotas are all Int32.MaxValue, and every timeout is
        /// one hour, so a whole executable sent as a byte array to CopyFileToServer fits in one
        /// buffered message. A client must use this same binding for its channel to match the
        /// server's.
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
            return string.Format("net.tcp://{0}:{1}/{2}", machineAddress, AgentUpdaterServer.SERVER_PORT, AgentUpdaterServer.SERVER_ADDRESS);
        }

        public void SetServiceHandler(IAgentUpdater serviceHandler)
        {
            // The field is assigned before the null test, so a null argument leaves the field null
            // and then throws.
            m_serviceHandler = serviceHandler;
            if (m_serviceHandler == null)
            {
                throw new NullReferenceException("Agent service handler cannot be null");
            }
        }

        #endregion Methods
        #region IAgentUpdater Members

        public bool Ping()
        {
            // This is answered without the handler, so it shows only that the host is reachable.
            return true;
        }

        public bool StopAgentService()
        {
            return m_serviceHandler.StopAgentService();
        }

        public bool StartAgentService()
        {
            return m_serviceHandler.StartAgentService();
        }

        public bool CopyFileToServer(string filename, byte[] data)
        {
            return m_serviceHandler.CopyFileToServer(filename, data);
        }

        public Version GetVersion()
        {
            return m_serviceHandler.GetVersion();
        }

        #endregion
    }
}
