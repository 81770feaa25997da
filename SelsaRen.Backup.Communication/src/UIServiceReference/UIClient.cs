namespace SelsaRen.Backup.Communication.UIServiceReference
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UIClient : System.ServiceModel.ClientBase<IUI>
    {

        public UIClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public void UpdateJobStatus(int jobId, SelsaRen.Backup.Shared.JobStatus status)
        {
            base.Channel.UpdateJobStatus(jobId, status);
        }

        public void NotifyCommandExecuted(System.Guid jobId, SelsaRen.Backup.Shared.OperationStatus status)
        {
            base.Channel.NotifyCommandExecuted(jobId, status);
        }
    }
}
