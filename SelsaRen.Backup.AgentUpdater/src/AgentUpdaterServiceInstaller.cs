/*
 * Installer that RunInstaller(true) exposes to the install tooling. It registers the updater as an
 * automatically starting Windows service. The name and display text are fixed in the constructor,
 * while the run-as account is chosen just before installing from the "Account" install parameter.
 * "Username" and "Password" are read only when the account is User.
 */
using System.ServiceProcess;
using System.Configuration.Install;
using System.ComponentModel;

namespace SelsaRen.Backup.AgentUpdater
{
    [RunInstaller(true)]
    public class AgentUpdaterServiceInstaller : Installer
    {
        #region Fields

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The process installer sets the account and the service installer sets the name and start
        /// mode. Both must be in Installers for the service to be registered.
        /// </summary>
        ServiceProcessInstaller m_processInstaller = new ServiceProcessInstaller();
        ServiceInstaller m_serviceInstaller = new ServiceInstaller();

        #endregion Fields

        #region Constructors

        public AgentUpdaterServiceInstaller()
        {
            InitializeComponent();

            // The account is chosen in BeforeInstall because install parameters are available in
            // Context only when installation runs.
            this.BeforeInstall += new InstallEventHandler(AgentInstaller_BeforeInstall);

            m_serviceInstaller.DisplayName = AgentUpdaterService.SERVICE_DISPLAY_NAME;
            m_serviceInstaller.Description = AgentUpdaterService.SERVICE_DISPLAY_NAME;
            m_serviceInstaller.ServiceName = AgentUpdaterService.SERVICE_NAME;
            m_serviceInstaller.StartType = ServiceStartMode.Automatic;

            Installers.Add(m_serviceInstaller);
            Installers.Add(m_processInstaller);
        }

        #endregion Constructors

        #region Methods

        private void AgentInstaller_BeforeInstall(object sender, InstallEventArgs e)
        {
            try
            {
                // A missing Account parameter gives null, which matches no case and reaches
                // default. Any unlisted value does the same, so both install as LocalSystem.
                switch (Context.Parameters["Account"])
                {
                    case "LocalService":
                        m_processInstaller.Account = ServiceAccount.LocalService;
                        break;
                    case "LocalSystem":
                    default:
                        m_processInstaller.Account = ServiceAccount.LocalSystem;
                        break;
                    case "NetworkService":
                        m_processInstaller.Account = ServiceAccount.NetworkService;
                        break;
                    case "User":
                        m_processInstaller.Account = ServiceAccount.User;
                        m_processInstaller.Username = Context.Parameters["Username"];
                        m_processInstaller.Password = Context.Parameters["Password"];
                        break;
                }
            }
            catch
            {
                // Any exception while reading the parameters also falls back to LocalSystem.
                m_processInstaller.Account = ServiceAccount.LocalSystem;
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
        }
        #endregion Methods
    }
}
