/*
 * Windows service that hosts AgentUpdaterServer at this machine's own net.tcp address. On start it
 * creates the server, attaches an AgentUpdaterServiceHandler, and opens a ServiceHost around that
 * one instance with the shared binding. On stop it closes the host.
 */
using System;
using System.ServiceProcess;

namespace SelsaRen.Backup.AgentUpdater
{
    internal class AgentUpdaterService : ServiceBase
    {
        #region Constants

        internal const string SERVICE_DISPLAY_NAME = "SelsaRen Backup Agent Updater Service";
        /// <summary>
        /// The service name reuses the endpoint's path segment, so the installed name and the URI
        /// path are the same string.
        /// </summary>
        internal const string SERVICE_NAME = SelsaRen.Backup.AgentUpdater.AgentUpdaterServer.SERVER_ADDRESS;

        private const int ADDITONAL_STARTUP_TIME = 30000;

        #endregion Constants

        #region Fields

        System.ServiceModel.ServiceHost m_serviceHost;
        private System.ComponentModel.IContainer components;

        #endregion Fields

        #region Constructors

        public AgentUpdaterService()
        {
            InitializeComponent();
        }

        #endregion Constructors

        #region Methods
        protected override void OnStart(string[] args)
        {
            // Closes a host left over from an earlier start before the field is replaced.
            if (m_serviceHost != null)
            {
                m_serviceHost.Close();
            }

            var agentUpdaterServer = new SelsaRen.Backup.AgentUpdater.AgentUpdaterServer();
            SelsaRen.Backup.AgentUpdater.AgentUpdaterServiceHandler serviceHandler = new SelsaRen.Backup.AgentUpdater.AgentUpdaterServiceHandler();
            agentUpdaterServer.SetServiceHandler(serviceHandler);


            System.ServiceModel.NetTcpBinding binding = AgentUpdaterServer.GetTcpBinding();
            string serverUri = AgentUpdaterServer.GetUri(System.Environment.MachineName);
            // The host is given an existing instance rather than a type, as the Single instance
            // mode on AgentUpdaterServer requires.
            m_serviceHost = new System.ServiceModel.ServiceHost(agentUpdaterServer, new Uri(serverUri));
            m_serviceHost.AddServiceEndpoint(typeof(IAgentUpdater), binding, serverUri);

            // If Open throws, the exception leaves OnStart and the service fails to start.
            m_serviceHost.Open();
        }

        protected override void OnStop()
        {
            if (m_serviceHost != null)
            {
                m_serviceHost.Close();
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "AgentUpdaterService";
        }
        #endregion Methods
    }
}
