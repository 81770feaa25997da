extern alias WindowsServiceControl;
using ServiceController = WindowsServiceControl::System.ServiceProcess.ServiceController;
using ServiceControllerStatus = WindowsServiceControl::System.ServiceProcess.ServiceControllerStatus;
using SelsaRen.Backup.Communication;
using SelsaRen.Backup.CentralRepositoryDatabase;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.Shared.Info;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceProcess;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Linq;

namespace SelsaRen.Backup.Agent
{
    /// <summary>
    /// Class implementing IAgent contract.
    /// </summary>
    /// <remarks>
    /// Instances of this class will handle WCF calls.
    /// </remarks>
    public class AgentServiceHandler : IAgent
    {

        public const string AGENT_UPDATER_SERVICE_NAME = "SelsaRenBackupAgentUpdater";

        /// <summary>
        /// Check connection to the agent
        /// </summary>
        /// <returns>True if the connection was established, else false</returns>
        public bool Ping()
        {
            return true;
        }

        /// <summary>
        /// Get the current log file.
        /// </summary>
        /// <param name="data">Returned file byte array.</param>
        /// <returns>True if the operation was successful, else false.</returns>
        public bool GetLogFile(out byte[] data)
        {
            data = null;
            try
            {
                var logPath = Path.Combine(SelsaRen.Common.Logging.Logger.LogFolder, SelsaRen.Common.Logging.Logger.LogFileName);
                if (!File.Exists(logPath))
                {
                    return false;
                }

                var file = new FileStream(logPath, FileMode.Open, FileAccess.Read);
                var buffer = new byte[file.Length];
                file.Read(buffer, 0, (int)file.Length);
                file.Close();
                data = buffer;
                return true;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Try to connect to sql server instance.
        /// </summary>
        /// <param name="connection">SQL connection info</param>
        /// <returns>True if connection is established, else false.</returns>
        public bool TestConnection(SqlConnectionInfo connection)
        {
            try
            {
                return new DatabaseConnection(connection).Connect();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Ping the server to see if SQL Server is on.
        /// </summary>
        /// <param name="connection">SQL connection info</param>
        /// <returns>Return value whether the server is on</returns>
        public bool IsServerRunning(SqlConnectionInfo connection)
        {
            string serviceName = "";
            if (connection.InstanceAddress.InstanceName == "(local)")
            {
                serviceName = "MSSQLSERVER";
            }
            else
            {
                serviceName = ("MSSQL$" + connection.InstanceAddress.InstanceName);
            }
            ServiceController m_sc = new ServiceController(serviceName);
            if (m_sc.Status == ServiceControllerStatus.Running)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries to connect to Central Repository Database instance.
        /// </summary>
        /// <param name="connection">SQL connection info.</param>
        public void SyncCrdConnection(SqlConnectionInfo connection)
        {
            MainManager.Instance.LoadCrdConnection(connection);
        }

        /// <summary>
        /// Synchronizes the agent's job manager.
        /// </summary>
        /// <param name="flags">Flags to notify the agent which changes should synced.</param>
        public void Sync(SyncFlags flags)
        {
            if (flags.HasFlag(SyncFlags.Connections))
            {
                ConnectionManager.Instance.Sync();
            }

            if (flags.HasFlag(SyncFlags.Jobs))
            {
                JobManager.Instance.Sync();
            }

            if (flags.HasFlag(SyncFlags.EmailSettings))
            {
                EmailManager.Instance.Sync();
            }
        }

        /// <summary>
        /// Run backup or restore job now.
        /// </summary>
        /// <param name="jobId">Job ID.</param>
        public void RunJobNow(int jobId)
        {
            JobManager.Instance.RunJobNow(jobId);
        }

        /// <summary>
        /// Get a list of job IDs that are currently running.
        /// </summary>
        /// <returns>List of job ids currently running.</returns>
        public List<int> GetRunningJobs()
        {
            return JobManager.Instance.GetRunningJobs();
        }

        /// <summary>
        /// Check if the file or folder exists in the directory
        /// </summary>
        /// <param name="instanceAddress">Sql Instance Address</param>
        /// <param name="path">The path of the directory</param>
        /// <returns>True if the file or folder exists, else false</returns>
        public bool CheckFilepath(SqlInstanceAddress instanceAddress, string path)
        {
            var retval = false;
            try
            {
                using (
                    var connection =
                        new DatabaseConnection(ConnectionManager.Instance.Connections[instanceAddress]))
                {
                    if (connection.Connect())
                    {
                        retval = connection.CheckFilepath(path);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
            }

            return retval;
        }

        /// <summary>
        /// Gets list of all files and folders in the provided path. Return value set to null in case of exception.
        /// </summary>
        /// <param name="instanceAddress">Sql Instance Address</param>
        /// <param name="locationType">Search location type.</param>
        /// <param name="path">Path to be examined.</param>
        /// <param name="defaultLocation">Backup default location.</param>
        /// <param name="includeFiles">If true files will be returned, else only folders.</param>
        /// <param name="excludeSqlServerForNetwork">Exclude SQL Server option for network paths.</param>
        /// <returns>List of all files and folders in the provided path.</returns>
        public List<FilesAndFolders> ExtractFilesAndFolders(SqlInstanceAddress instanceAddress,
            SearchLocation locationType, string path = null, string defaultLocation = null, bool includeFiles = false, bool excludeSqlServerForNetwork = false)
        {
            List<FilesAndFolders> list;
            try
            {
                list = FilesAndFoldersExplorer.ExtractFilesAndFolders(ConnectionManager.Instance.Connections[instanceAddress], locationType, path, defaultLocation, includeFiles, excludeSqlServerForNetwork);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                list = null;
            }
            return list;
        }

        /// <summary>
        /// Creates folder on specified location.
        /// </summary>
        /// <param name="instanceAddress">Sql Instance Address</param>
        /// <param name="path">New folder name.</param>
        /// <returns>List of parent folder content.</returns>
        public List<FilesAndFolders> CreateFolder(SqlInstanceAddress instanceAddress, string path)
        {
            List<FilesAndFolders> list = null;
            try
            {
                var connection = ConnectionManager.Instance.Connections[instanceAddress];
                
                if (Directory.Exists(path))
                    throw new Exception(string.Format("The directory specified by path: {0} already exist.", path));

                Directory.CreateDirectory(path);
                
                var locationType = path.StartsWith("\\\\") ? SearchLocation.NetworkPath : SearchLocation.Disk;
                list = FilesAndFoldersExplorer.ExtractFilesAndFolders(connection, locationType, Path.GetDirectoryName(path), null, false, false);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
            }

            return list;
        }

        /// <summary>
        /// Returns SqlServerInfo object for provided instance.
        /// </summary>
        /// <param name="instanceAddress">Instance address</param>
        /// <returns>SqlServerInfo object for provided instance.</returns>
        public SqlServerInfo GetServerInfo(SqlInstanceAddress instanceAddress)
        {
            SqlServerInfo sqlServerInfo;
            try
            {
                sqlServerInfo = SqlUtils.GetServerInfo(ConnectionManager.Instance.Connections[instanceAddress], instanceAddress);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                sqlServerInfo = null;
            }
            return sqlServerInfo;
        }

        /// <summary>
        /// Returns list of backed up databases for specified instance and defined time period.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <param name="database">Database name.</param>
        /// <param name="start">Start date.</param>
        /// <param name="end">End date.</param>
        /// <returns>List of backed up databases for specified instance and defined time period.</returns>
        public List<BackupInfo> GetBackupHistoryDateTime(SqlInstanceAddress instanceAddress, string database, DateTime? start, DateTime? end)
        {
            List<BackupInfo> historyList;
            try
            {
                historyList = SqlUtils.GetBackupHistoryDateTime(ConnectionManager.Instance.Connections[instanceAddress], database, start, end);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                historyList = null;
            }
            return historyList;
        }

        /// <summary>
        /// Returns list of backed up databases for specified instance.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <param name="database">Database name.</param>
        /// <returns>List of backed up databases for specified instance.</returns>
        public List<BackupInfo> GetBackupHistory(SqlInstanceAddress instanceAddress, string database)
        {
            List<BackupInfo> historyList;
            try
            {
                historyList = SqlUtils.GetBackupHistory(ConnectionManager.Instance.Connections[instanceAddress], database);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                historyList = null;
            }
            return historyList;
        }

        /// <summary>
        /// Returns list of backed up databases for specified instance.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <param name="database">Database name.</param>
        /// <returns>List of backed up databases for specified instance.</returns>
        public List<BackupInfo> GetBackupHistoryFileGroup(SqlInstanceAddress instanceAddress, string database)
        {
            List<BackupInfo> historyList;
            try
            {
                historyList = SqlUtils.GetBackupHistoryFileGroup(ConnectionManager.Instance.Connections[instanceAddress], database);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                historyList = null;
            }
            return historyList;
        }

        /// <summary>
        /// Returns list of backed up databases for specified instance and defined time period.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <param name="start">Start date.</param>
        /// <param name="end">End date.</param>
        /// <returns>List of backed up databases for specified instance and defined time period.</returns>
        public List<BackupInfo> GetServerHistory(SqlInstanceAddress instanceAddress, DateTime? start, DateTime? end)
        {
            List<BackupInfo> historyList;
            try
            {
                historyList = SqlUtils.GetServerHistory(ConnectionManager.Instance.Connections[instanceAddress], start, end);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                historyList = null;
            }
            return historyList;
        }

        /// <summary>
        /// Returns list of database names for specified instance.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <returns>List of database names for specified instance.</returns>
        public List<string> GetDatabaseNames(SqlInstanceAddress instanceAddress)
        {
            List<string> databaseList;

            try
            {
                databaseList = SqlUtils.GetDatabaseNames(ConnectionManager.Instance.Connections[instanceAddress]);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                databaseList = null;
            }
            return databaseList;
        }

        /// <summary>
        /// Execute backup command.
        /// </summary>
        /// <param name="jobId">Job ID to register the job under.</param>
        /// <param name="job">DTO containing the job settings.</param>
        public void ExecuteCommand(Guid jobId, JobInfo job)
        {
            CommandExecutor.ExecuteCommand(jobId, job);
        }

        /// <summary>
        /// Execute backup command synchornously, the caller will wait untill finish.
        /// </summary>
        /// <param name="job">DTO containing the job settings.</param>
        public OperationStatus ExecuteCommandSync(JobInfo job)
        {
            return CommandExecutor.ExecuteCommand(job);
        }

        /// <summary>
        /// Gets the version of the agent.
        /// </summary>
        public Version GetVersion()
        {
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            return version;
        }

        /// <summary>
        /// Updates the Agent updater with the new version.
        /// </summary>
        /// <param name="data">New image.</param>
        /// <returns>True if the operation succeeded, false otherwise.</returns>
        public bool UpdateAgentUpdater(byte[] data)
        {
            try
            {
                var file = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "SelsaRen.Backup.AgentUpdater.exe");
                File.WriteAllBytes(file, data);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Starts the agent updater service.
        /// </summary>
        /// <returns>True if the operation succeeded, false otherwise.</returns>
        public bool StartAgentUpdater()
        {
            try
            {
                using (var service = new ServiceController(AGENT_UPDATER_SERVICE_NAME))
                {
                    if (service.Status == ServiceControllerStatus.Stopped)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 10));
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stops the agent updater service.
        /// </summary>
        /// <returns>True if the operation succeeded, false otherwise.</returns>
        public bool StopAgentUpdater()
        {
            try
            {
                using (var service = new ServiceController(AGENT_UPDATER_SERVICE_NAME))
                {
                    if (service.Status == ServiceControllerStatus.Running)
                    {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 10));
                    }
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Extracts sql server and agent resource usage.
        /// </summary>
        /// <param name="instanceAddress">Sql instance address.</param>
        /// <returns>Resource usage info for Sql and agent.</returns>
        public ResourceUsageInfo ExtractResourceUsageInfo(SqlInstanceAddress instanceAddress)
        {
            var info = new ResourceUsageInfo();
            
            try
            {
                //Sql resource usage.
                var pid = SqlUtils.ExtractSqlServerProcessId(ConnectionManager.Instance.Connections[instanceAddress]);
                var process = Process.GetProcessById(pid);
                
                using (var pcCpu = new PerformanceCounter("Process", "% Processor Time", process.ProcessName))
                using (var pcMem = new PerformanceCounter("Process", "Working Set - Private", process.ProcessName))
                {
                    float value = pcCpu.NextValue();
                    Thread.Sleep(500);
                    value = pcCpu.NextValue();

                    info.SqlServerCpuUsage = (value / Environment.ProcessorCount).ToString();

                    var mem = Convert.ToInt64(pcMem.NextValue()) / 1024;
                    info.SqlServerMemoryUsage = mem.ToString();
                }

                //Agent resource usage.
                process = Process.GetCurrentProcess();
                using (var pcCpu = new PerformanceCounter("Process", "% Processor Time", process.ProcessName))
                using (var pcMem = new PerformanceCounter("Process", "Working Set - Private", process.ProcessName))
                {
                    float value = pcCpu.NextValue();
                    Thread.Sleep(500);
                    value = pcCpu.NextValue();

                    info.AgentCpuUsage = (value / Environment.ProcessorCount).ToString();

                    var mem = Convert.ToInt64(pcMem.NextValue()) / 1024;
                    info.AgentMemoryUsage = mem.ToString();
                }
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return null;
            }

            return info;
        }

        /// <summary>
        /// Extracts database backup disk usage info.
        /// </summary>
        /// <param name="instanceAddress">Sql instance address.</param>
        /// <param name="database">Database name.</param>
        /// <param name="rangeStart">Backup history time range start.</param>
        /// <param name="rangeEnd">Backup history time range end.</param>
        /// <returns>Database backup disk usage info.</returns>
        public ServerStatisticsInfo ExtractDatabaseBackupDiskUsageInfo(SqlInstanceAddress instanceAddress, string database, DateTime? rangeStart, DateTime? rangeEnd)
        {
            var info = new ServerStatisticsInfo();
            
            try
            {
                //Get backup history
                var backupHistory = SqlUtils.GetBackupHistory(ConnectionManager.Instance.Connections[instanceAddress], database);
                var filteredHistory = new List<BackupInfo>();
                if (!rangeStart.HasValue && !rangeEnd.HasValue)
                {
                    filteredHistory = backupHistory;
                }
                else if (rangeStart.HasValue && rangeEnd.HasValue)
                {
                    filteredHistory = backupHistory.Where((item) => item.StartDate >= rangeStart.Value && item.EndDate <= rangeEnd.Value).ToList();
                }
                else if (!rangeStart.HasValue && rangeEnd.HasValue)
                {
                    filteredHistory = backupHistory.Where((item) => item.EndDate <= rangeEnd.Value).ToList();
                }
                else if (rangeStart.HasValue && !rangeEnd.HasValue)
                {
                    filteredHistory = backupHistory.Where((item) => item.StartDate >= rangeStart.Value).ToList();
                }
                
                //Total backupsize
                long fullDbFileSize = 0, differentialDbFileSize = 0, transactionLogFileSize = 0, fullFilesOrFilegroupsFileSize = 0, differentialFilesOrFilegroupsFileSize = 0;
                long fullDbCount = 0, differentialDbCount = 0, transactionLogCount = 0, fullFilesOrFilegroupsCount = 0, differentialFilesOrFilegroupsCount = 0;
                var fullDbTimeSpan = new TimeSpan();
                var differentialDbTimeSpan = new TimeSpan();
                var transactionLogTimeSpan = new TimeSpan();
                var fullFilesOrFilegroupsTimeSpan = new TimeSpan();
                var differentialFilesOrFilegroupsTimeSpan = new TimeSpan();

                foreach (var item in filteredHistory)
                {
                    foreach (var backupDevice in item.Location)
                    {
                        if (backupDevice.DeviceType == DeviceType.Disk)
                        {
                            if (File.Exists(backupDevice.Name))
                            {
                                switch (item.BackupType)
                                {
                                    case BackupType.DatabaseDifferential:
                                        differentialDbFileSize += item.Size;
                                        differentialDbCount++;
                                        differentialDbTimeSpan += item.EndDate - item.StartDate;
                                        break;
                                    case BackupType.FilesOrFilegroupsDifferential:
                                        differentialFilesOrFilegroupsFileSize += item.Size;
                                        differentialFilesOrFilegroupsCount++;
                                        differentialFilesOrFilegroupsTimeSpan += item.EndDate - item.StartDate;
                                        break;
                                    case BackupType.FilesOrFilegroups:
                                        fullFilesOrFilegroupsFileSize += item.Size;
                                        fullFilesOrFilegroupsCount++;
                                        fullFilesOrFilegroupsTimeSpan += item.EndDate - item.StartDate;
                                        break;
                                    case BackupType.DatabaseFull:
                                        fullDbFileSize += item.Size;
                                        fullDbCount++;
                                        fullDbTimeSpan += item.EndDate - item.StartDate;
                                        break;
                                    case BackupType.TransactionLog:
                                        transactionLogFileSize += item.Size;
                                        transactionLogCount++;
                                        transactionLogTimeSpan += item.EndDate - item.StartDate;
                                        break;
                                }
                            }
                        }
                    }
                }
                //statistics info
                info.FullDatabaseTotalSize = fullDbFileSize;
                info.DifferentialDatabaseTotalSize = differentialDbFileSize;
                info.TransactionLogTotalSize = transactionLogFileSize;
                info.FullFilesOrFilegroupsTotalSize = fullFilesOrFilegroupsFileSize;
                info.DifferentialFilesOrFilegroupsTotalSize = differentialFilesOrFilegroupsFileSize;

                info.FullDatabaseNumberOfBackups = fullDbCount;
                info.DifferentialDatabaseNumberOfBackups = differentialDbCount;
                info.TransactionLogNumberOfBackups = transactionLogCount;
                info.FullFilesOrFilegroupsNumberOfBackups = fullFilesOrFilegroupsCount;
                info.DifferentialFilesOrFilegroupsNumberOfBackups = differentialFilesOrFilegroupsCount;

                info.FullDatabaseDuration = fullDbTimeSpan.ToString();
                info.DifferentialDatabaseDuration = differentialDbTimeSpan.ToString();
                info.TransactionLogDuration = transactionLogTimeSpan.ToString();
                info.FullFilesOrFilegroupsDuration = fullFilesOrFilegroupsTimeSpan.ToString();
                info.DifferentialFilesOrFilegroupsDuration = differentialFilesOrFilegroupsTimeSpan.ToString();
                info.TotalDuration = (fullDbTimeSpan + differentialDbTimeSpan + transactionLogTimeSpan + fullFilesOrFilegroupsTimeSpan + differentialFilesOrFilegroupsTimeSpan).ToString();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return null;
            }

            return info;
        }

        /// <summary>
        /// Backup the information of the agent to Central Repository Database.
        /// </summary>
        /// <param name="connection">Central Repository Database connection.</param>
        public void StoreAgentInfo(SqlConnectionInfo connection)
        {
            MainManager.Instance.StoreAgentInfo(connection);
        }

        /// <summary>
        /// Kill Backup or Restore process on the server.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <param name="id">Job ID.</param>
        /// <param name="dbName">Database name.</param> 
        public void KillProcess(SqlInstanceAddress instanceAddress, int id, string dbName)
        {
            try
            {
                SqlUtils.KillProcess(ConnectionManager.Instance.Connections[instanceAddress], id, dbName);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);               
            }
        }

        /// <summary>
        /// Gets Backup or Restore ProcessID's on the server.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <param name="dbName">Database name.</param> 
        public List<CurrentJobInfo> GetProcessID(SqlInstanceAddress instanceAddress, string dbName)
        {
            try
            {
                return SqlUtils.GetProcessID(ConnectionManager.Instance.Connections[instanceAddress], dbName);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return null;
            }
        }

        /// <summary>
        /// Gets all Backup or Restore ProcessID's on the server.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        public List<CurrentJobInfo> GetAllBackupRestore(SqlInstanceAddress instanceAddress)
        {
            try
            {
                return SqlUtils.GetAllBackupRestore(ConnectionManager.Instance.Connections[instanceAddress]);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return null;
            }
        }


        /// <summary>
        /// Loads client file as object to the temporary table.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <param name="backupLocation">Backup file path.</param>
        /// <param name="fileLocation">Object file path.</param>
        /// <param name="dbName">Database name.</param>
        public bool LoadObject(SqlInstanceAddress instanceAddress, string backupLocation, string fileLocation, string dbName)
        {
            try
            {
               return SqlUtils.LoadObject(ConnectionManager.Instance.Connections[instanceAddress], backupLocation, fileLocation, dbName);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Returns a collection of table names from the loaded database object..
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        /// <param name="dbName">Database name.</param>
        public List<string> ReturnTables(SqlInstanceAddress instanceAddress, string dbName)
        {
            try
            {
                return SqlUtils.ReturnTables(ConnectionManager.Instance.Connections[instanceAddress], dbName);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return null;
            }
        }

        /// <summary>
        /// Returns a collection of LinkedServer names.
        /// </summary>
        /// <param name="instanceAddress">Insatnce Address.</param>
        public List<string> ReturnLinkedServers(SqlInstanceAddress instanceAddress)
        {
            try
            {
                return SqlUtils.ReturnLinkedServers(ConnectionManager.Instance.Connections[instanceAddress]);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return null;
            }
        }

        /// <summary>
        /// Checks if sql server is azure or not.
        /// </summary>
        /// <param name="sqlConnectionInfo">Sql connection info object.</param>
        public bool IsAzure(SqlConnectionInfo sqlConnectionInfo)
        {
            try
            {
                return SqlUtils.IsAzure(sqlConnectionInfo);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return false;
            }
        }

        /// <summary>
        /// Checks if sql server is azure VM or not.
        /// </summary>
        /// <param name="sqlInstanceAddress">Sql instance address</param>
        public bool IsAzureVM(SqlInstanceAddress sqlInstanceAddress)
        {
            try
            {
                return SqlUtils.IsAzureVM(ConnectionManager.Instance.Connections[sqlInstanceAddress]);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return false;
            }
        }

            /// <summary>
            /// Adds columns.
            /// </summary>
            /// <param name="instanceAddress">Insatnce Address.</param>
            /// <param name="database">Database name.</param>
            /// <param name="table">Table name.</param>
            /// <param name="column">Column name.</param>
            /// <param name="type">Column type.</param>
        public bool AddColumn(SqlInstanceAddress instanceAddress, string database, string table, string column, string type)
        {
            try
            {
                return SqlUtils.AddColumn(ConnectionManager.Instance.Connections[instanceAddress], database, table,
                    column, type);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                return false;
            }
        }
    }
}
