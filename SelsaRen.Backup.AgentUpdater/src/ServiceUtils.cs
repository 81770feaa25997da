/*
 * Builds a WCF client proxy for the agent updater service on a given machine, taking the endpoint
 * URI and TCP binding from AgentUpdaterServer.
 */
using System.ServiceProcess;
using System.Security.Principal;
using SelsaRen.Backup.AgentUpdater.AgentUpdaterServiceReference;

namespace SelsaRen.Backup.AgentUpdater
{
    public class ServiceUtils
    {
        #region Methods
        public static AgentUpdaterClient GetAgentUpdaterClient(string machineAddress)
        {
            System.ServiceModel.EndpointAddress serverAddress = new System.ServiceModel.EndpointAddress(AgentUpdaterServer.GetUri(machineAddress));
            // The caller owns the returned client and is responsible for closing or disposing it.
            return new AgentUpdaterClient(AgentUpdaterServer.GetTcpBinding(), serverAddress);
        }
        #endregion Methods
    }
}
