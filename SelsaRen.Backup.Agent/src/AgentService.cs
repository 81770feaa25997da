/*
 * Runs a Windows service that sets up file logging when it starts, opens a WCF TCP listener for
 * the IAgent contract backed by an AgentServiceHandler, and then calls MainManager to load its
 * connection with a null argument. When it stops, it closes that listener. A companion installer
 * registers the service with fixed names and automatic start, and chooses the run-as account from
 * installer parameters just before installation. A failed start is logged, sets a nonzero exit
 * code and rethrows, so the start itself fails.
 */
using System;
using SelsaRen.Backup.Communication;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;
using System.ServiceModel;
using System.ServiceProcess;
using System.ComponentModel;

namespace SelsaRen.Backup.Agent
{
    internal class AgentService : ServiceBase
    {
        #region Constants

        internal const string SERVICE_DISPLAY_NAME = "SelsaRen Backup Agent Service";
        internal const string SERVICE_NAME = "SelsaRenBackupAgent";
        private const int ADDITONAL_STARTUP_TIME = 30000;

        #endregion

        #region Fields

        AgentServer m_agentService;
        /// <summary>
        /// Stays null until StartListener has run once; StopListener relies on that null check.
        /// </summary>
        ServiceHost m_serviceHost;

        /// <summary>
        /// Required field for the Component Designer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructor

        public AgentService()
        {
            InitializeComponent();
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Called when Windows Service gets started.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            try
            {
                // Logging is configured first, so a failure in the later steps is written to the
                // agent's log file.
                InitializeLogging();

                // If opening the listener throws, the connection load below is skipped and the
                // start fails.
                StartListener();

                MainManager.Instance.LoadCrdConnection(null);
            }
            catch (Exception exception)
            {
                Logger.Error("{0} failed to start: {1}", SERVICE_DISPLAY_NAME, exception.Message);
                // ExitCode 1 tells the service control manager that the start did not succeed.
                ExitCode = 1;
                throw exception;
            }
        }

        protected override void OnStop()
        {
            try
            {
                // Only the WCF host is closed; the AgentServer object stays referenced until the
                // next StartListener replaces it.
                StopListener();
            }
            catch (Exception exception)
            {
                Logger.Error("{0} has failed on stop: {1}", SERVICE_DISPLAY_NAME, exception.Message);
                throw exception;
            }
        }

        #endregion

        private void StopListener()
        {
            if (m_serviceHost != null)
            {
                m_serviceHost.Close();
            }
        }
        private void StartListener()
        {
            // Closing any earlier host first means repeated calls never leave two listeners bound
            // to the same address.
            StopListener();
            m_agentService = new AgentServer();
            m_agentService.SetServiceHandler(new AgentServiceHandler());

            var binding = AgentServer.GetTcpBinding();
            var uri = AgentServer.GetUri(Environment.MachineName);

            // Passing an object instance makes WCF route every call through this one AgentServer.
            m_serviceHost = new ServiceHost(m_agentService, new Uri(uri));
            // The endpoint address is the same URI as the host's base address.
            m_serviceHost.AddServiceEndpoint(typeof(IAgent), binding, uri);

            var behavior = new ErrorHandler();
            // The behavior must be in the description before Open, because behaviors are applied
            // while the host opens.
            m_serviceHost.Description.Behaviors.Add(behavior);

            // The handler is attached before Open so a fault during or after opening is logged; it
            // only logs and does not reopen the host.
            m_serviceHost.Faulted += WcfFaulted;
            m_serviceHost.Open();
            Logger.Info("SelsaRen Backup Agent listener opened");
        }
        private void WcfFaulted(object sender, EventArgs e)
        {
            Logger.Fatal("Communication has faulted");
        }

        private static void InitializeLogging()
        {
            // The folder is the agent folder plus a "Log" subfolder. The file name carries the
            // machine name, so on SRV01 it becomes SelsaRenBackupAgent_SRV01.log.
            Logger.LogFolder = string.Format(@"{0}\{1}", Utils.AgentFolder, "Log");
            Logger.LogFileName = string.Format(@"SelsaRenBackupAgent_{0}.log", Environment.MachineName);
            Logger.Level = Common.Logging.LoggingLevel.Verbose;
            // 10 * 1024 * 1024 is 10,485,760 bytes, the log size limit.
            Logger.MaxLogSize = 10 * 1024 * 1024;
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            //
            //AgentService
            //
            this.ServiceName = "Service1";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }

    /// <summary>
    /// RunInstaller(true) lets installer tools find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class AgentServiceInstaller : System.Configuration.Install.Installer
    {
        System.ServiceProcess.ServiceProcessInstaller m_processInstaller = new System.ServiceProcess.ServiceProcessInstaller();
        System.ServiceProcess.ServiceInstaller m_serviceInstaller = new System.ServiceProcess.ServiceInstaller();

        #region Component Designer generated code

        /// <summary>
        /// Required field for the Component Designer.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public AgentServiceInstaller()
        {
            InitializeComponent();

            // The account is chosen in BeforeInstall because it reads Context.Parameters, which
            // exist only during an install run.
            BeforeInstall += new System.Configuration.Install.InstallEventHandler(AgentInstaller_BeforeInstall);

            m_serviceInstaller.DisplayName = AgentService.SERVICE_DISPLAY_NAME;
            // The description reuses the display name.
            m_serviceInstaller.Description = AgentService.SERVICE_DISPLAY_NAME;
            m_serviceInstaller.ServiceName = AgentService.SERVICE_NAME;
            m_serviceInstaller.StartType = ServiceStartMode.Automatic;

            Installers.Add(m_serviceInstaller);
            Installers.Add(m_processInstaller);
        }

        private void AgentInstaller_BeforeInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            try
            {
                // For example, Account=NetworkService selects NetworkService. A missing parameter
                // gives null, which falls to the default case, as does any unrecognized value,
                // giving LocalSystem.
                switch (Context.Parameters["Account"])
                {
                    case "LocalService": m_processInstaller.Account = ServiceAccount.LocalService; break;
                    case "LocalSystem": m_processInstaller.Account = ServiceAccount.LocalSystem; break;
                    case "NetworkService": m_processInstaller.Account = ServiceAccount.NetworkService; break;
                    case "User":
                        m_processInstaller.Account = ServiceAccount.User;
                        // Username and Password are read only for the User account; if they are
                        // absent, null is assigned.
                        m_processInstaller.Username = Context.Parameters["Username"];
                        m_processInstaller.Password = Context.Parameters["Password"];
                        break;
                    default: m_processInstaller.Account = ServiceAccount.LocalSystem; break;
                }
            }
            catch (Exception exception)
            {
                // Any exception here, such as a missing Context, is logged and the account falls
                // back to LocalSystem, so installation still proceeds.
                Logger.Exception(exception);
                m_processInstaller.Account = ServiceAccount.LocalSystem;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }

        #endregion
    }
}
