/*
 * Declares a WCF contract with a ping, a status update for an int job id, and a completion notice
 * keyed by Guid.
 */
using System;
using System.ServiceModel;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.Communication
{
    [ServiceContract]
    public interface IUI
    {
        [OperationContract]
        bool Ping();

        [OperationContract]
        void UpdateJobStatus(int jobId, JobStatus status);

        [OperationContract]
        void NotifyCommandExecuted(Guid jobId, OperationStatus status);
    }
}
