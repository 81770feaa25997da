namespace SelsaRen.Backup.Communication.UIServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UIServiceReference.IUI")]
    public interface IUI {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUI/Ping", ReplyAction="http://tempuri.org/IUI/PingResponse")]
        bool Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUI/Ping", ReplyAction="http://tempuri.org/IUI/PingResponse")]
        System.Threading.Tasks.Task<bool> PingAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUI/UpdateJobStatus", ReplyAction="http://tempuri.org/IUI/UpdateJobStatusResponse")]
        void UpdateJobStatus(int jobId, SelsaRen.Backup.Shared.JobStatus status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUI/UpdateJobStatus", ReplyAction="http://tempuri.org/IUI/UpdateJobStatusResponse")]
        System.Threading.Tasks.Task UpdateJobStatusAsync(int jobId, SelsaRen.Backup.Shared.JobStatus status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUI/NotifyCommandExecuted", ReplyAction="http://tempuri.org/IUI/NotifyCommandExecutedResponse")]
        void NotifyCommandExecuted(System.Guid jobId, SelsaRen.Backup.Shared.OperationStatus status);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUI/NotifyCommandExecuted", ReplyAction="http://tempuri.org/IUI/NotifyCommandExecutedResponse")]
        System.Threading.Tasks.Task NotifyCommandExecutedAsync(System.Guid jobId, SelsaRen.Backup.Shared.OperationStatus status);
    }
}
