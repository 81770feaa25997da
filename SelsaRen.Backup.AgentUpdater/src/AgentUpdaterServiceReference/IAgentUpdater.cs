namespace SelsaRen.Backup.AgentUpdater.AgentUpdaterServiceReference {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AgentUpdaterServiceReference.IAgentUpdater")]
    public interface IAgentUpdater {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/Ping", ReplyAction="http://tempuri.org/IAgentUpdater/PingResponse")]
        bool Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/Ping", ReplyAction="http://tempuri.org/IAgentUpdater/PingResponse")]
        System.Threading.Tasks.Task<bool> PingAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/GetVersion", ReplyAction="http://tempuri.org/IAgentUpdater/GetVersionResponse")]
        System.Version GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/GetVersion", ReplyAction="http://tempuri.org/IAgentUpdater/GetVersionResponse")]
        System.Threading.Tasks.Task<System.Version> GetVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/StopAgentService", ReplyAction="http://tempuri.org/IAgentUpdater/StopAgentServiceResponse")]
        bool StopAgentService();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/StopAgentService", ReplyAction="http://tempuri.org/IAgentUpdater/StopAgentServiceResponse")]
        System.Threading.Tasks.Task<bool> StopAgentServiceAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/StartAgentService", ReplyAction="http://tempuri.org/IAgentUpdater/StartAgentServiceResponse")]
        bool StartAgentService();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/StartAgentService", ReplyAction="http://tempuri.org/IAgentUpdater/StartAgentServiceResponse")]
        System.Threading.Tasks.Task<bool> StartAgentServiceAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/CopyFileToServer", ReplyAction="http://tempuri.org/IAgentUpdater/CopyFileToServerResponse")]
        bool CopyFileToServer(string filename, byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgentUpdater/CopyFileToServer", ReplyAction="http://tempuri.org/IAgentUpdater/CopyFileToServerResponse")]
        System.Threading.Tasks.Task<bool> CopyFileToServerAsync(string filename, byte[] data);
    }
}
