namespace SelsaRen.Backup.Communication.AgentServiceReference
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLogFile", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetLogFileRequest
    {
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetLogFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class GetLogFileResponse
    {
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool GetLogFileResult;

        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public byte[] data;
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AgentClient : System.ServiceModel.ClientBase<IAgent>, System.IDisposable
    {
        /// <summary>
        /// Closes the channel, or aborts it where it faulted (closing a faulted channel throws, and so may
        /// aborting one that never connected, under Mono).
        /// </summary>
        void System.IDisposable.Dispose()
        {
            try
            {
                if (State == System.ServiceModel.CommunicationState.Faulted)
                    Abort();
                else
                    Close();
            }
            catch (System.Exception)
            {
                try
                {
                    Abort();
                }
                catch (System.Exception)
                {
                }
            }
        }


        public AgentClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public bool GetLogFile(out byte[] data)
        {
            GetLogFileResponse retVal = base.Channel.GetLogFile(new GetLogFileRequest());
            data = retVal.data;
            return retVal.GetLogFileResult;
        }

        public bool Ping()
        {
            return base.Channel.Ping();
        }

        public bool TestConnection(SelsaRen.Backup.Shared.SqlConnectionInfo connection)
        {
            return base.Channel.TestConnection(connection);
        }

        public void SyncCrdConnection(SelsaRen.Backup.Shared.SqlConnectionInfo connection)
        {
            base.Channel.SyncCrdConnection(connection);
        }

        public void Sync(SelsaRen.Backup.Shared.SyncFlags flags)
        {
            base.Channel.Sync(flags);
        }

        public System.Collections.Generic.List<SelsaRen.Backup.Shared.Classes.FilesAndFolders> ExtractFilesAndFolders(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, SelsaRen.Backup.Shared.Classes.SearchLocation locationType, string path, string defaultLocation, bool includeFiles, bool excludeSqlServerForNetwork)
        {
            return base.Channel.ExtractFilesAndFolders(instanceAddress, locationType, path, defaultLocation, includeFiles, excludeSqlServerForNetwork);
        }

        public System.Collections.Generic.List<SelsaRen.Backup.Shared.Classes.FilesAndFolders> CreateFolder(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string path)
        {
            return base.Channel.CreateFolder(instanceAddress, path);
        }

        public bool CheckFilepath(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string path)
        {
            return base.Channel.CheckFilepath(instanceAddress, path);
        }

        public void RunJobNow(int jobId)
        {
            base.Channel.RunJobNow(jobId);
        }

        public System.Collections.Generic.List<int> GetRunningJobs()
        {
            return base.Channel.GetRunningJobs();
        }

        public SelsaRen.Backup.Shared.SqlServerInfo GetServerInfo(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress)
        {
            return base.Channel.GetServerInfo(instanceAddress);
        }

        public System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo> GetBackupHistoryDateTime(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, System.Nullable<System.DateTime> start, System.Nullable<System.DateTime> end)
        {
            return base.Channel.GetBackupHistoryDateTime(instanceAddress, database, start, end);
        }

        public System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo> GetBackupHistory(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database)
        {
            return base.Channel.GetBackupHistory(instanceAddress, database);
        }

        public System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo> GetBackupHistoryFileGroup(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database)
        {
            return base.Channel.GetBackupHistoryFileGroup(instanceAddress, database);
        }

        public System.Collections.Generic.List<SelsaRen.Backup.Shared.BackupInfo> GetServerHistory(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, System.Nullable<System.DateTime> start, System.Nullable<System.DateTime> end)
        {
            return base.Channel.GetServerHistory(instanceAddress, start, end);
        }

        public System.Collections.Generic.List<string> GetDatabaseNames(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress)
        {
            return base.Channel.GetDatabaseNames(instanceAddress);
        }

        public void ExecuteCommand(System.Guid jobId, SelsaRen.Backup.Shared.JobInfo job)
        {
            base.Channel.ExecuteCommand(jobId, job);
        }

        public SelsaRen.Backup.Shared.OperationStatus ExecuteCommandSync(SelsaRen.Backup.Shared.JobInfo job)
        {
            return base.Channel.ExecuteCommandSync(job);
        }

        public System.Version GetVersion()
        {
            return base.Channel.GetVersion();
        }

        public bool UpdateAgentUpdater(byte[] data)
        {
            return base.Channel.UpdateAgentUpdater(data);
        }

        public bool StartAgentUpdater()
        {
            return base.Channel.StartAgentUpdater();
        }

        public bool StopAgentUpdater()
        {
            return base.Channel.StopAgentUpdater();
        }

        public SelsaRen.Backup.Shared.Info.ResourceUsageInfo ExtractResourceUsageInfo(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress)
        {
            return base.Channel.ExtractResourceUsageInfo(instanceAddress);
        }

        public SelsaRen.Backup.Shared.Info.ServerStatisticsInfo ExtractDatabaseBackupDiskUsageInfo(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, System.Nullable<System.DateTime> rangeStart, System.Nullable<System.DateTime> rangeEnd)
        {
            return base.Channel.ExtractDatabaseBackupDiskUsageInfo(instanceAddress, database, rangeStart, rangeEnd);
        }

        public bool IsServerRunning(SelsaRen.Backup.Shared.SqlConnectionInfo connection)
        {
            return base.Channel.IsServerRunning(connection);
        }

        public void KillProcess(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, int id, string dbName)
        {
            base.Channel.KillProcess(instanceAddress, id, dbName);
        }

        public System.Collections.Generic.List<SelsaRen.Backup.Shared.Info.CurrentJobInfo> GetProcessID(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string dbName)
        {
            return base.Channel.GetProcessID(instanceAddress, dbName);
        }

        public System.Collections.Generic.List<SelsaRen.Backup.Shared.Info.CurrentJobInfo> GetAllBackupRestore(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress)
        {
            return base.Channel.GetAllBackupRestore(instanceAddress);
        }

        public bool LoadObject(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string backupLocation, string fileLocation, string dbName)
        {
            return base.Channel.LoadObject(instanceAddress, backupLocation, fileLocation, dbName);
        }

        public System.Collections.Generic.List<string> ReturnTables(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string dbName)
        {
            return base.Channel.ReturnTables(instanceAddress, dbName);
        }

        public System.Collections.Generic.List<string> ReturnLinkedServers(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress)
        {
            return base.Channel.ReturnLinkedServers(instanceAddress);
        }

        public bool IsAzure(SelsaRen.Backup.Shared.SqlConnectionInfo sqlConnectionInfo)
        {
            return base.Channel.IsAzure(sqlConnectionInfo);
        }

        public bool IsAzureVM(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress)
        {
            return base.Channel.IsAzureVM(instanceAddress);
        }

        public bool AddColumn(SelsaRen.Backup.Shared.SqlInstanceAddress instanceAddress, string database, string table, string column, string type)
        {
            return base.Channel.AddColumn(instanceAddress, database, table, column, type);
        }
    }
}
