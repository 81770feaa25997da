/*
 * Declares the WCF service contract for an agent, with 35 request-reply operations covering
 * connection checks and syncing, file and folder browsing, job runs and monitoring, backup history
 * and usage queries, process control and agent-updater management. The interface holds no state.
 * 19 operations name their target with a SqlInstanceAddress, and five take a SqlConnectionInfo
 * instead.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.Shared.Info;

namespace SelsaRen.Backup.Communication
{
    [ServiceContract]
    public interface IAgent
    {
        [OperationContract]
        bool Ping();

        /// <summary>
        /// The byte array comes back to the caller in the reply message, together with the bool
        /// result.
        /// </summary>
        [OperationContract]
        bool GetLogFile(out byte[] data);

        [OperationContract]
        bool TestConnection(SqlConnectionInfo connection);

        [OperationContract]
        void SyncCrdConnection(SqlConnectionInfo connection);

        [OperationContract]
        void Sync(SyncFlags flags);

        /// <summary>
        /// The C# compiler inserts the default values at call sites compiled against this
        /// interface, so every call still sends all six arguments in its message.
        /// </summary>
        [OperationContract]
        List<FilesAndFolders> ExtractFilesAndFolders(SqlInstanceAddress instanceAddress, SearchLocation locationType, string path = null, string defaultLocation = null, bool includeFiles = false, bool excludeSqlServerForNetwork = false);

        [OperationContract]
        List<FilesAndFolders> CreateFolder(SqlInstanceAddress instanceAddress, string path);

        [OperationContract]
        bool CheckFilepath(SqlInstanceAddress instanceAddress, string path);

        /// <summary>
        /// Jobs here are identified by an int, while ExecuteCommand identifies its run by a Guid.
        /// </summary>
        [OperationContract]
        void RunJobNow(int jobId);

        [OperationContract]
        List<int> GetRunningJobs();

        [OperationContract]
        SqlServerInfo GetServerInfo(SqlInstanceAddress instanceAddress);

        /// <summary>
        /// Both bounds are nullable, so a caller can leave either one open by passing null. How a
        /// null bound is handled is up to the implementation.
        /// </summary>
        [OperationContract]
        List<BackupInfo> GetBackupHistoryDateTime(SqlInstanceAddress instanceAddress, string database, DateTime? start, DateTime? end);

        [OperationContract]
        List<BackupInfo> GetBackupHistory(SqlInstanceAddress instanceAddress, string database);

        [OperationContract]
        List<BackupInfo> GetBackupHistoryFileGroup(SqlInstanceAddress instanceAddress, string database);

        [OperationContract]
        List<BackupInfo> GetServerHistory(SqlInstanceAddress instanceAddress, DateTime? start, DateTime? end);

        [OperationContract]
        List<string> GetDatabaseNames(SqlInstanceAddress instanceAddress);

        /// <summary>
        /// Although it returns nothing, the operation is not marked one-way, so the caller still
        /// waits for the reply. Its Guid and OperationStatus types match the pair taken by
        /// IUI.NotifyCommandExecuted.
        /// </summary>
        [OperationContract]
        void ExecuteCommand(Guid jobId, JobInfo job);

        /// <summary>
        /// Returns the OperationStatus directly instead of taking a caller-supplied Guid.
        /// </summary>
        [OperationContract]
        OperationStatus ExecuteCommandSync(JobInfo job);

        [OperationContract]
        Version GetVersion();

        /// <summary>
        /// The whole payload travels in a single message, so the binding's message size limits cap
        /// how large it can be.
        /// </summary>
        [OperationContract]
        bool UpdateAgentUpdater(byte[] data);

        [OperationContract]
        bool StartAgentUpdater();

        [OperationContract]
        bool StopAgentUpdater();

        [OperationContract]
        ResourceUsageInfo ExtractResourceUsageInfo(SqlInstanceAddress instanceAddress);

        [OperationContract]
        ServerStatisticsInfo ExtractDatabaseBackupDiskUsageInfo(SqlInstanceAddress instanceAddress, string database, DateTime? rangeStart, DateTime? rangeEnd);

        [OperationContract]
        void StoreAgentInfo(SqlConnectionInfo connection);

        [OperationContract]
        bool IsServerRunning(SqlConnectionInfo connection);

        [OperationContract]
        void KillProcess(SqlInstanceAddress instanceAddress, int id, string dbName);

        [OperationContract]
        List<CurrentJobInfo> GetProcessID(SqlInstanceAddress instanceAddress, string dbName);

        [OperationContract]
        List<CurrentJobInfo> GetAllBackupRestore(SqlInstanceAddress instanceAddress);

        [OperationContract]
        bool LoadObject(SqlInstanceAddress instanceAddress, string backupLocation, string fileLocation, string dbName);

        [OperationContract]
        List<string> ReturnTables(SqlInstanceAddress instanceAddress, string dbName);

        [OperationContract]
        List<string> ReturnLinkedServers(SqlInstanceAddress instanceAddress);

        [OperationContract]
        bool IsAzure(SqlConnectionInfo sqlConnectionInfo);

        [OperationContract]
        bool IsAzureVM(SqlInstanceAddress instanceAddress);

        [OperationContract]
        bool AddColumn(SqlInstanceAddress instanceAddress, string database, string table, string column, string type);
    }

}
