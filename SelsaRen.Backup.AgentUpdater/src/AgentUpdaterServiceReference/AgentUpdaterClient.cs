using System;
using System.ServiceModel;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SelsaRen.Backup.AgentUpdater.AgentUpdaterServiceReference
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AgentUpdaterClient : System.ServiceModel.ClientBase<IAgentUpdater>, IAgentUpdater
    {

        public AgentUpdaterClient()
        {
        }

        public AgentUpdaterClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public AgentUpdaterClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public AgentUpdaterClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public AgentUpdaterClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public bool Ping()
        {
            return base.Channel.Ping();
        }

        public System.Threading.Tasks.Task<bool> PingAsync()
        {
            return base.Channel.PingAsync();
        }

        public Version GetVersion()
        {
            return base.Channel.GetVersion();
        }

        public System.Threading.Tasks.Task<Version> GetVersionAsync()
        {
            return base.Channel.GetVersionAsync();
        }

        public bool StopAgentService()
        {
            return base.Channel.StopAgentService();
        }

        public System.Threading.Tasks.Task<bool> StopAgentServiceAsync()
        {
            return base.Channel.StopAgentServiceAsync();
        }

        public bool StartAgentService()
        {
            return base.Channel.StartAgentService();
        }

        public System.Threading.Tasks.Task<bool> StartAgentServiceAsync()
        {
            return base.Channel.StartAgentServiceAsync();
        }

        public bool CopyFileToServer(string filename, byte[] data)
        {
            return base.Channel.CopyFileToServer(filename, data);
        }

        public System.Threading.Tasks.Task<bool> CopyFileToServerAsync(string filename, byte[] data)
        {
            return base.Channel.CopyFileToServerAsync(filename, data);
        }
    }
}
