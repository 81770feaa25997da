/*
 * Builds WCF clients for the agent service and for the UI service, both on AgentServer's net.tcp
 * binding. Callers own the returned client and close or dispose it.
 */
using SelsaRen.Backup.Communication.AgentServiceReference;
using SelsaRen.Backup.Communication.UIServiceReference;

namespace SelsaRen.Backup.Communication.Utils
{
    public class ServiceUtils
    {
        #region Fields
        public const string UI_SERVER_ADDRESS = "SelsaRenBackupUI";
        public const string UI_SERVER_PORT = "8087";
        #endregion Fields

        #region Methods
        public static AgentClient GetAgentClient(string machineAddress)
        {
            System.ServiceModel.EndpointAddress serverAddress = new System.ServiceModel.EndpointAddress(AgentServer.GetUri(machineAddress));
            return new AgentClient(AgentServer.GetTcpBinding(), serverAddress);
        }

        public static UIClient GetUIClient(string consoleAddress)
        {
            System.ServiceModel.EndpointAddress serverAddress = new System.ServiceModel.EndpointAddress(string.Format("net.tcp://{0}:{1}/{2}", consoleAddress, UI_SERVER_PORT, UI_SERVER_ADDRESS));
            return new UIClient(AgentServer.GetTcpBinding(), serverAddress);
        }
        #endregion Methods
    }
}
