namespace SelsaRen.Backup.Communication.AgentServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="AgentServiceReference.IAgent")]
    public interface IAgent {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/Ping", ReplyAction="http://tempuri.org/IAgent/PingResponse")]
        bool Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/Ping", ReplyAction="http://tempuri.org/IAgent/PingResponse")]
        System.Threading.Tasks.Task<bool> PingAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetLogFile", ReplyAction="http://tempuri.org/IAgent/GetLogFileResponse")]
        GetLogFileResponse GetLogFile(GetLogFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetLogFile", ReplyAction="http://tempuri.org/IAgent/GetLogFileResponse")]
        System.Threading.Tasks.Task<GetLogFileResponse> GetLogFileAsync(GetLogFileRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/TestConnection", ReplyAction="http://tempuri.org/IAgent/TestConnectionResponse")]
        bool TestConnection(SelsaRen.Backup.Shared.SqlConnectionInfo connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/TestConnection", ReplyAction="http://tempuri.org/IAgent/TestConnectionResponse")]
        System.Threading.Tasks.Task<bool> TestConnectionAsync(SelsaRen.Backup.Shared.SqlConnectionInfo connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/SyncCrdConnection", ReplyAction="http://tempuri.org/IAgent/SyncCrdConnectionResponse")]
        void SyncCrdConnection(SelsaRen.Backup.Shared.SqlConnectionInfo connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/SyncCrdConnection", ReplyAction="http://tempuri.org/IAgent/SyncCrdConnectionResponse")]
        System.Threading.Tasks.Task SyncCrdConnectionAsync(SelsaRen.Backup.Shared.SqlConnectionInfo connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/Sync", ReplyAction="http://tempuri.org/IAgent/SyncResponse")]
        void Sync(SelsaRen.Backup.Shared.SyncFlags flags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/Sync", ReplyAction="http://tempuri.org/IAgent/SyncResponse")]
        System.Threading.Tasks.Task SyncAsync(SelsaRen.Backup.Shared.SyncFlags flags);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExtractFilesAndFolders", ReplyAction="http://tempuri.org/IAgent/ExtractFilesAndFoldersResponse")]
        System.Collections.Generic.List<SelsaRen.Backup.Shared.Classes.FilesAndFolders> ExtractFilesAndFolders(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, SelsaRen.Backup.Shared.Classes.SearchLocation locationType, string path, string defaultLocation, bool includeFiles, bool excludeSqlServerForNetwork);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExtractFilesAndFolders", ReplyAction="http://tempuri.org/IAgent/ExtractFilesAndFoldersResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<SelsaRen.Backup.Shared.Classes.FilesAndFolders>> ExtractFilesAndFoldersAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, SelsaRen.Backup.Shared.Classes.SearchLocation locationType, string path, string defaultLocation, bool includeFiles, bool excludeSqlServerForNetwork);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/CreateFolder", ReplyAction="http://tempuri.org/IAgent/CreateFolderResponse")]
        System.Collections.Generic.List<SelsaRen.Backup.Shared.Classes.FilesAndFolders> CreateFolder(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/CreateFolder", ReplyAction="http://tempuri.org/IAgent/CreateFolderResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<SelsaRen.Backup.Shared.Classes.FilesAndFolders>> CreateFolderAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/CheckFilepath", ReplyAction="http://tempuri.org/IAgent/CheckFilepathResponse")]
        bool CheckFilepath(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/CheckFilepath", ReplyAction="http://tempuri.org/IAgent/CheckFilepathResponse")]
        System.Threading.Tasks.Task<bool> CheckFilepathAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string path);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/RunJobNow", ReplyAction="http://tempuri.org/IAgent/RunJobNowResponse")]
        void RunJobNow(int jobId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/RunJobNow", ReplyAction="http://tempuri.org/IAgent/RunJobNowResponse")]
        System.Threading.Tasks.Task RunJobNowAsync(int jobId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetRunningJobs", ReplyAction="http://tempuri.org/IAgent/GetRunningJobsResponse")]
        System.Collections.Generic.List<int> GetRunningJobs();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetRunningJobs", ReplyAction="http://tempuri.org/IAgent/GetRunningJobsResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<int>> GetRunningJobsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetServerInfo", ReplyAction="http://tempuri.org/IAgent/GetServerInfoResponse")]
        SelsaRen.Backup.Shared.SqlServerInfo GetServerInfo(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetServerInfo", ReplyAction="http://tempuri.org/IAgent/GetServerInfoResponse")]
        System.Threading.Tasks.Task<SelsaRen.Backup.Shared.SqlServerInfo> GetServerInfoAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetBackupHistoryDateTime", ReplyAction="http://tempuri.org/IAgent/GetBackupHistoryDateTimeResponse")]
        System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo> GetBackupHistoryDateTime(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, System.Nullable<System.DateTime> start, System.Nullable<System.DateTime> end);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetBackupHistoryDateTime", ReplyAction="http://tempuri.org/IAgent/GetBackupHistoryDateTimeResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo>> GetBackupHistoryDateTimeAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, System.Nullable<System.DateTime> start, System.Nullable<System.DateTime> end);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetBackupHistory", ReplyAction="http://tempuri.org/IAgent/GetBackupHistoryResponse")]
        System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo> GetBackupHistory(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetBackupHistory", ReplyAction="http://tempuri.org/IAgent/GetBackupHistoryResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo>> GetBackupHistoryAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetBackupHistoryFileGroup", ReplyAction="http://tempuri.org/IAgent/GetBackupHistoryFileGroupResponse")]
        System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo> GetBackupHistoryFileGroup(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetBackupHistoryFileGroup", ReplyAction="http://tempuri.org/IAgent/GetBackupHistoryFileGroupResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo>> GetBackupHistoryFileGroupAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetServerHistory", ReplyAction="http://tempuri.org/IAgent/GetServerHistoryResponse")]
        System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo> GetServerHistory(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, System.Nullable<System.DateTime> start, System.Nullable<System.DateTime> end);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetServerHistory", ReplyAction="http://tempuri.org/IAgent/GetServerHistoryResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo>> GetServerHistoryAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, System.Nullable<System.DateTime> start, System.Nullable<System.DateTime> end);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetDatabaseNames", ReplyAction="http://tempuri.org/IAgent/GetDatabaseNamesResponse")]
        System.Collections.Generic.List<string> GetDatabaseNames(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetDatabaseNames", ReplyAction="http://tempuri.org/IAgent/GetDatabaseNamesResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<string>> GetDatabaseNamesAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExecuteCommand", ReplyAction="http://tempuri.org/IAgent/ExecuteCommandResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.BackupCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RestoreCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.InstantRestoreCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.LogShippingBackupCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.LogShippingRestoreCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.BackupHistoryCleanupCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.ReorganizeIndexCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RebuildIndexCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.ShrinkDatabaseCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.ExecuteTSQLCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RestoreObjectTempCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RestoreObjectCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.OneTimeSchedule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RecurringSchedule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.DailySchedule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.WeeklySchedule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.MonthlySchedule))]
        void ExecuteCommand(System.Guid jobId, SelsaRen.Backup.Shared.JobInfo job);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExecuteCommand", ReplyAction="http://tempuri.org/IAgent/ExecuteCommandResponse")]
        System.Threading.Tasks.Task ExecuteCommandAsync(System.Guid jobId, SelsaRen.Backup.Shared.JobInfo job);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExecuteCommandSync", ReplyAction="http://tempuri.org/IAgent/ExecuteCommandSyncResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.BackupCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RestoreCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.InstantRestoreCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.LogShippingBackupCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.LogShippingRestoreCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.BackupHistoryCleanupCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.ReorganizeIndexCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RebuildIndexCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.ShrinkDatabaseCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.ExecuteTSQLCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RestoreObjectTempCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RestoreObjectCommand))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.OneTimeSchedule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.RecurringSchedule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.DailySchedule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.WeeklySchedule))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SelsaRen.Backup.Shared.MonthlySchedule))]
        SelsaRen.Backup.Shared.OperationStatus ExecuteCommandSync(SelsaRen.Backup.Shared.JobInfo job);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExecuteCommandSync", ReplyAction="http://tempuri.org/IAgent/ExecuteCommandSyncResponse")]
        System.Threading.Tasks.Task<SelsaRen.Backup.Shared.OperationStatus> ExecuteCommandSyncAsync(SelsaRen.Backup.Shared.JobInfo job);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetVersion", ReplyAction="http://tempuri.org/IAgent/GetVersionResponse")]
        System.Version GetVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetVersion", ReplyAction="http://tempuri.org/IAgent/GetVersionResponse")]
        System.Threading.Tasks.Task<System.Version> GetVersionAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/UpdateAgentUpdater", ReplyAction="http://tempuri.org/IAgent/UpdateAgentUpdaterResponse")]
        bool UpdateAgentUpdater(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/UpdateAgentUpdater", ReplyAction="http://tempuri.org/IAgent/UpdateAgentUpdaterResponse")]
        System.Threading.Tasks.Task<bool> UpdateAgentUpdaterAsync(byte[] data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/StartAgentUpdater", ReplyAction="http://tempuri.org/IAgent/StartAgentUpdaterResponse")]
        bool StartAgentUpdater();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/StartAgentUpdater", ReplyAction="http://tempuri.org/IAgent/StartAgentUpdaterResponse")]
        System.Threading.Tasks.Task<bool> StartAgentUpdaterAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/StopAgentUpdater", ReplyAction="http://tempuri.org/IAgent/StopAgentUpdaterResponse")]
        bool StopAgentUpdater();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/StopAgentUpdater", ReplyAction="http://tempuri.org/IAgent/StopAgentUpdaterResponse")]
        System.Threading.Tasks.Task<bool> StopAgentUpdaterAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExtractResourceUsageInfo", ReplyAction="http://tempuri.org/IAgent/ExtractResourceUsageInfoResponse")]
        SelsaRen.Backup.Shared.Info.ResourceUsageInfo ExtractResourceUsageInfo(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExtractResourceUsageInfo", ReplyAction="http://tempuri.org/IAgent/ExtractResourceUsageInfoResponse")]
        System.Threading.Tasks.Task<SelsaRen.Backup.Shared.Info.ResourceUsageInfo> ExtractResourceUsageInfoAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExtractDatabaseBackupDiskUsageInfo", ReplyAction="http://tempuri.org/IAgent/ExtractDatabaseBackupDiskUsageInfoResponse")]
        SelsaRen.Backup.Shared.Info.ServerStatisticsInfo ExtractDatabaseBackupDiskUsageInfo(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, System.Nullable<System.DateTime> rangeStart, System.Nullable<System.DateTime> rangeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ExtractDatabaseBackupDiskUsageInfo", ReplyAction="http://tempuri.org/IAgent/ExtractDatabaseBackupDiskUsageInfoResponse")]
        System.Threading.Tasks.Task<SelsaRen.Backup.Shared.Info.ServerStatisticsInfo> ExtractDatabaseBackupDiskUsageInfoAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, System.Nullable<System.DateTime> rangeStart, System.Nullable<System.DateTime> rangeEnd);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/StoreAgentInfo", ReplyAction="http://tempuri.org/IAgent/StoreAgentInfoResponse")]
        void StoreAgentInfo(SelsaRen.Backup.Shared.SqlConnectionInfo connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/StoreAgentInfo", ReplyAction="http://tempuri.org/IAgent/StoreAgentInfoResponse")]
        System.Threading.Tasks.Task StoreAgentInfoAsync(SelsaRen.Backup.Shared.SqlConnectionInfo connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/IsServerRunning", ReplyAction="http://tempuri.org/IAgent/IsServerRunningResponse")]
        bool IsServerRunning(SelsaRen.Backup.Shared.SqlConnectionInfo connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/IsServerRunning", ReplyAction="http://tempuri.org/IAgent/IsServerRunningResponse")]
        System.Threading.Tasks.Task<bool> IsServerRunningAsync(SelsaRen.Backup.Shared.SqlConnectionInfo connection);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/KillProcess", ReplyAction="http://tempuri.org/IAgent/KillProcessResponse")]
        void KillProcess(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, int id, string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/KillProcess", ReplyAction="http://tempuri.org/IAgent/KillProcessResponse")]
        System.Threading.Tasks.Task KillProcessAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, int id, string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetProcessID", ReplyAction="http://tempuri.org/IAgent/GetProcessIDResponse")]
        System.Collections.Generic.List<SelsaRen.Backup.Shared.Info.CurrentJobInfo> GetProcessID(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetProcessID", ReplyAction="http://tempuri.org/IAgent/GetProcessIDResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<SelsaRen.Backup.Shared.Info.CurrentJobInfo>> GetProcessIDAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetAllBackupRestore", ReplyAction="http://tempuri.org/IAgent/GetAllBackupRestoreResponse")]
        System.Collections.Generic.List<SelsaRen.Backup.Shared.Info.CurrentJobInfo> GetAllBackupRestore(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/GetAllBackupRestore", ReplyAction="http://tempuri.org/IAgent/GetAllBackupRestoreResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<SelsaRen.Backup.Shared.Info.CurrentJobInfo>> GetAllBackupRestoreAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/LoadObject", ReplyAction="http://tempuri.org/IAgent/LoadObjectResponse")]
        bool LoadObject(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string backupLocation, string fileLocation, string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/LoadObject", ReplyAction="http://tempuri.org/IAgent/LoadObjectResponse")]
        System.Threading.Tasks.Task<bool> LoadObjectAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string backupLocation, string fileLocation, string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ReturnTables", ReplyAction="http://tempuri.org/IAgent/ReturnTablesResponse")]
        System.Collections.Generic.List<string> ReturnTables(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ReturnTables", ReplyAction="http://tempuri.org/IAgent/ReturnTablesResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<string>> ReturnTablesAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string dbName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ReturnLinkedServers", ReplyAction="http://tempuri.org/IAgent/ReturnLinkedServersResponse")]
        System.Collections.Generic.List<string> ReturnLinkedServers(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/ReturnLinkedServers", ReplyAction="http://tempuri.org/IAgent/ReturnLinkedServersResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.List<string>> ReturnLinkedServersAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/IsAzure", ReplyAction="http://tempuri.org/IAgent/IsAzureResponse")]
        bool IsAzure(SelsaRen.Backup.Shared.SqlConnectionInfo sqlConnectionInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/IsAzure", ReplyAction="http://tempuri.org/IAgent/IsAzureResponse")]
        System.Threading.Tasks.Task<bool> IsAzureAsync(SelsaRen.Backup.Shared.SqlConnectionInfo sqlConnectionInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/IsAzureVM", ReplyAction="http://tempuri.org/IAgent/IsAzureVMResponse")]
        bool IsAzureVM(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/IsAzureVM", ReplyAction="http://tempuri.org/IAgent/IsAzureVMResponse")]
        System.Threading.Tasks.Task<bool> IsAzureVMAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/AddColumn", ReplyAction="http://tempuri.org/IAgent/AddColumnResponse")]
        bool AddColumn(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, string table, string column, string type);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IAgent/AddColumn", ReplyAction="http://tempuri.org/IAgent/AddColumnResponse")]
        System.Threading.Tasks.Task<bool> AddColumnAsync(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, string table, string column, string type);
    }
}
