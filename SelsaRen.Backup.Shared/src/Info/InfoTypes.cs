/*
 * Data contracts reporting the live state of an instance: backup and restore requests running now,
 * resource usage, and backup storage totals per type. Their members use plain DataMember, so zero
 * and null values are still written.
 */
using System;
using System.Runtime.Serialization;

namespace SelsaRen.Backup.Shared.Info
{
    /// <summary>
    /// A backup or restore the instance is running now (sys.dm_exec_requests).
    /// </summary>
    [DataContract]
    public class CurrentJobInfo
    {
        /// <summary>
        /// SqlUtils fills this with the request's session_id, which is the number KillProcess
        /// takes.
        /// </summary>
        [DataMember] public int JobID { get; set; }
        [DataMember] public string Command { get; set; }
        [DataMember] public string DatabaseName { get; set; }
        /// <summary>
        /// Convert.ToInt32 rounds sys.dm_exec_requests.percent_complete to an integer, so 42.5
        /// becomes 42 and 43.5 becomes 44.
        /// </summary>
        [DataMember] public int PercentDone { get; set; }
        [DataMember] public DateTime StartTime { get; set; }
        /// <summary>
        /// An estimate, not a recorded time: the moment of the query plus estimated_completion_time
        /// in milliseconds, so 0 gives the query time.
        /// </summary>
        [DataMember] public DateTime EndTime { get; set; }
    }

    /// <summary>
    /// CPU and memory that SQL Server and the agent use.
    /// </summary>
    [DataContract]
    public class ResourceUsageInfo
    {
        [DataMember] public string SqlServerCpuUsage { get; set; }
        [DataMember] public string SqlServerMemoryUsage { get; set; }
        [DataMember] public string AgentCpuUsage { get; set; }
        [DataMember] public string AgentMemoryUsage { get; set; }
    }

    /// <summary>
    /// Backup disk usage of one database, per backup type.
    /// </summary>
    [DataContract]
    public class ServerStatisticsInfo
    {
        /// <summary>
        /// Sizes are totals over all backups of a type. Durations are carried as text, formatted by
        /// whoever fills the object.
        /// </summary>
        [DataMember] public long FullDatabaseTotalSize { get; set; }
        [DataMember] public long DifferentialDatabaseTotalSize { get; set; }
        [DataMember] public long TransactionLogTotalSize { get; set; }
        [DataMember] public long FullFilesOrFilegroupsTotalSize { get; set; }
        [DataMember] public long DifferentialFilesOrFilegroupsTotalSize { get; set; }
        [DataMember] public long FullDatabaseNumberOfBackups { get; set; }
        [DataMember] public long DifferentialDatabaseNumberOfBackups { get; set; }
        [DataMember] public long TransactionLogNumberOfBackups { get; set; }
        [DataMember] public long FullFilesOrFilegroupsNumberOfBackups { get; set; }
        [DataMember] public long DifferentialFilesOrFilegroupsNumberOfBackups { get; set; }
        [DataMember] public string FullDatabaseDuration { get; set; }
        [DataMember] public string DifferentialDatabaseDuration { get; set; }
        [DataMember] public string TransactionLogDuration { get; set; }
        [DataMember] public string FullFilesOrFilegroupsDuration { get; set; }
        [DataMember] public string DifferentialFilesOrFilegroupsDuration { get; set; }
        [DataMember] public string TotalDuration { get; set; }
    }
}
