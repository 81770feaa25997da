/*
 * Reports the progress and outcome of a job as a data contract, so every property marked
 * DataMember is serialized when the status is passed between processes.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared
{
    [DataContract]
    public class OperationStatus
    {
        [DataMember]
        public DateTime EndTime { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public int PercentDone { get; set; }

        [DataMember]
        public JobResult Result { get; set; }

        /// <summary>
        /// Server process id of the SQL Server session that runs the operation.
        /// </summary>
        [DataMember]
        public int SPID { get; set; }

        [DataMember]
        public DateTime StartTime { get; set; }
    }
}
