/*
 * Gives the console one access point to the central repository database and to the agent service
 * on each registered machine. A lazily created single instance reads an encrypted connection
 * description from a file and builds the repository from it. Instance methods either read and
 * write through that repository, or open an agent client for a machine, ping it and forward the
 * call. Static helpers reopen the same connection file on each call to inspect or change a version
 * table in the repository database, logging failures and returning false or zero. Changes saved to
 * the repository reach agents through sync requests, some sent in background tasks whose errors
 * are ignored.
 */
namespace SelsaRen.Backup.UI
{
    using SelsaRen.Backup.Communication.AgentServiceReference;
    using SelsaRen.Backup.Communication.Utils;
    using SelsaRen.Backup.CentralRepositoryDatabase;
    using SelsaRen.Backup.Communication;
    using SelsaRen.Backup.Shared;
    using SelsaRen.Backup.Shared.Alerts;
    using SelsaRen.Backup.Shared.Classes;
    using SelsaRen.Backup.Shared.Info;
    using SelsaRen.Common.Logging;
    using Strings = UI.Properties.Strings;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System;
    using System.Linq;
    using System.ServiceModel;
    using System.Threading.Tasks;
    using System.ServiceProcess;
    using SelsaRen.Backup.UI.Properties;

    /// <summary>
    /// Holds the single repository and connection description used by every instance method; agent
    /// calls share no client, since each method opens and disposes its own.
    /// </summary>
    public class XController
    {
        /// <summary>
        /// Lazy&lt;T&gt; with the default mode runs the private constructor once, even when the
        /// first accesses to Instance or Repository come from several threads at once.
        /// </summary>
        private static readonly Lazy<XController> m_instance = new Lazy<XController>(() => new XController());

        /// <summary>
        /// Stays null when the first LoadCrdConnection call fails, so a call through Repository
        /// then throws a NullReferenceException.
        /// </summary>
        private CentralRepository m_repository;

        /// <summary>
        /// Set by LoadCrdConnection and handed to agents by SyncCrdConnection and
        /// SaveAgentCrdConnection.
        /// </summary>
        public SqlConnectionInfo CrdConnection { get; private set; }
        /// <summary>
        /// True only when a column named crd_version is found; a missing column, a missing table or
        /// any error (logged) all give false.
        /// </summary>
        public static bool CheckCRDVersion()
        {
            try
            {
                using (var connection = new DatabaseConnection(GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile)))
                {
                    // The filter is on TABLE_NAME alone, so columns of a table named version in
                    // any schema are listed.
                    const string getUsersSql = "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'version'";
                    connection.Connect();
                    using (var reader = connection.ExecuteReader(getUsersSql))
                    {
                        while (reader.Read())
                        {
                            var temp = reader[0];
                            // string.Equals(string) compares ordinally, so a column spelled with
                            // different letter case does not count.
                            if (reader[0].ToString().Equals("crd_version"))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Runs the script stored under the given resource name against the repository database;
        /// true only if the script ran without throwing.
        /// </summary>
        public static bool AddCRDColumn(string resources)
        {
            try
            {
                using (var connection = new DatabaseConnection(GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile)))
                {
                    connection.Connect();
                    // ResourceManager.GetObject returns null for an unknown name, so ToString then
                    // throws and the method logs the error and returns false.
                    connection.ExecuteScript(SelsaRen.Backup.UI.Properties.Resources.ResourceManager.GetObject(resources).ToString());
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;

            }
        }
        /// <summary>
        /// Gives 0 both for an empty table and for any error, so callers cannot tell the two apart
        /// from the result.
        /// </summary>
        public static int ReturnVersion()
        {
            try
            {
                var version = 0;
                using (var connection = new DatabaseConnection(GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile)))
                {
                    const string getUsersSql = "SELECT crd_version FROM dbo.version";
                    connection.Connect();
                    using (var reader = connection.ExecuteReader(getUsersSql))
                    {
                        while (reader.Read())
                        {
                            // Each row overwrites the previous value, so with several rows the
                            // last one read wins. Convert.ToInt16 throws OverflowException for
                            // values above 32767, which the catch turns into 0.
                            version = Convert.ToInt16(reader[0]);
                        }
                    }
                }
                return version;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return 0;
            }
        }
        /// <summary>
        /// True once the update returns without throwing; the result does not show how many rows
        /// were changed.
        /// </summary>
        public static bool IncreseCRDVersion(int ver)
        {
            try
            {
                using (var connection = new DatabaseConnection(GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile)))
                {

                    // Only the row with version_id 1 is changed; the number is written into the
                    // SQL text, so ver 7 gives "... set crd_version = 7 where version_id = 1".
                    var command = @"update dbo.version set crd_version = " + ver + " where version_id = 1";
                    connection.Connect();
                    connection.ExecuteQuery(command);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }

        /// <summary>
        /// Treats the repository as present when the CentralRepository constructor completes
        /// without throwing; the built object is then dropped.
        /// </summary>
        public static bool IsCrdExist()
        {
            //get actual crd
            try
            {
                var repository = new CentralRepository(GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile));
                return true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }
        /// <summary>
        /// Private so that Instance is the only way to obtain the controller; a load failure is
        /// logged, not thrown, so construction itself succeeds.
        /// </summary>
        private XController()
        {
            LoadCrdConnection();
        }

        public static XController Instance => m_instance.Value;

        /// <summary>
        /// Static, so touching it creates the singleton on first use.
        /// </summary>
        public static CentralRepository Repository
        {
            get { return Instance.m_repository; }
        }

        /// <summary>
        /// Always true; errors from the repository reach the caller as exceptions.
        /// </summary>
        public bool AddOrUpdatePolicy(BackupPolicy policy)
        {
            Repository.AddOrUpdatePolicy(policy);

            return true;
        }

        /// <summary>
        /// Same shape as most agent methods below: open a client for the machine, ping the agent,
        /// throw ArgumentException with the localized "agent isn't running" text if the ping fails,
        /// then forward the call.
        /// </summary>
        public bool CheckFilepath(SqlInstanceAddress instanceAddress, string path)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            // Ping opens a second client of its own, so this check does not go through
            // serverClient.
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.CheckFilepath(instanceAddress, path);
        }

        /// <summary>
        /// Stores an empty string, the counterpart of SaveConsoleAddress, which stores this
        /// machine's name.
        /// </summary>
        public void ClearConsoleAddress()
        {
            Repository.SetConsoleAddress(string.Empty);
        }
        public List<FilesAndFolders> CreateFolder(SqlInstanceAddress sqlInstanceAddress, string path)
        {
            using var serverClient = ServiceUtils.GetAgentClient(sqlInstanceAddress.MachineAddress);
            if (!Instance.Ping(sqlInstanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, sqlInstanceAddress.MachineAddress));
            }

            return serverClient.CreateFolder(sqlInstanceAddress, path);
        }

        /// <summary>
        /// Sends the command with a job id chosen by the caller and returns nothing; the overload
        /// below uses ExecuteCommandSync and hands back its status.
        /// </summary>
        public void ExecuteCommand(Guid jobId, JobInfo job)
        {
            using var agentClient = ServiceUtils.GetAgentClient(job.InstanceAddress.MachineAddress);
            if (!Instance.Ping(job.InstanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, job.InstanceAddress.MachineAddress));
            }

            agentClient.ExecuteCommand(jobId, job);
        }

        public OperationStatus ExecuteCommand(JobInfo job)
        {
            using var agentClient = ServiceUtils.GetAgentClient(job.InstanceAddress.MachineAddress);
            if (!Instance.Ping(job.InstanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, job.InstanceAddress.MachineAddress));
            }

            return agentClient.ExecuteCommandSync(job);
        }

        public ServerStatisticsInfo ExtractDatabaseBackupDiskUsageInfo(SqlInstanceAddress instanceAddress, string database, DateTime? rangeStart, DateTime? rangeEnd)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.ExtractDatabaseBackupDiskUsageInfo(instanceAddress, database, rangeStart, rangeEnd);
        }

        /// <summary>
        /// The optional arguments go to the agent unchanged, so their defaults (null paths, no
        /// files, network locations kept) apply on the agent side.
        /// </summary>
        public List<FilesAndFolders> ExtractFilesAndFolders(SqlInstanceAddress sqlInstanceAddress,
                                                            SearchLocation locationType, string path = null,
                                                            string defaultLocation = null, bool includeFiles = false, bool excludeSqlServerForNetwork = false)
        {
            using var serverClient = ServiceUtils.GetAgentClient(sqlInstanceAddress.MachineAddress);
            if (!Instance.Ping(sqlInstanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, sqlInstanceAddress.MachineAddress));
            }

            return serverClient.ExtractFilesAndFolders(sqlInstanceAddress, locationType, path, defaultLocation, includeFiles, excludeSqlServerForNetwork);
        }

        public ResourceUsageInfo ExtractResourceUsageInfo(SqlInstanceAddress instanceAddress)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.ExtractResourceUsageInfo(instanceAddress);
        }

        public SqlConnectionInfo GetAgentConnectionInfo(SqlInstanceAddress info)
        {
            return Repository.GetAgentConnectionInfo(info);
        }

        /// <summary>
        /// Alters the caller's filter object when it clears LastNDays.
        /// </summary>
        public List<Alert> GetAlerts(AlertFilter filter)
        {
            // Any day count over 100000 is replaced with null before the query, so 200000 is sent
            // as no value at all.
            if (filter.LastNDays > 100000)
            {
                filter.LastNDays = null;
            }
            return Repository.GetAlerts(filter);
        }

        /// <summary>
        /// The job results kept in the repository between start and end (an open end when null).
        /// </summary>
        public List<Controls.AlertWrapper> RetriveAlert(DateTime? start, DateTime? end)
        {
            // Asks the repository with an empty filter and applies the dates in memory. Both
            // bounds are inclusive: start 1 March and end 31 March keep an alert from 31 March
            // 00:00, provided its time is at or before the end value.
            return Repository.GetAlerts(new AlertFilter())
                .Where(a => (start == null || a.Time >= start) && (end == null || a.Time <= end))
                .Select(a => new Controls.AlertWrapper(a.Result, a.Database, a.Time)).ToList();
        }

        /// <summary>
        /// The backup history between start and end of a database, or of a whole server when the
        /// name is the instance's, on the given instance or else on every registered one.
        /// </summary>
        public List<HistoryWrapper> RetrieveBackupHistory(string name, DateTime? start, DateTime? end, SqlInstanceAddress instanceAddress)
        {
            var history = new List<HistoryWrapper>();
            // A null address means every registered instance is queried in turn.
            foreach (var address in instanceAddress != null ? new List<SqlInstanceAddress> { instanceAddress } : GetAllRegisteredAgents())
            {
                // When the name equals the address's text form the whole server history is taken,
                // otherwise it is treated as a database name. An unreachable agent throws from
                // either call and ends the loop, so no partial list is returned.
                var backups = address.ToString() == name ? GetServerHistory(address, start, end) : GetBackupHistoryDateTime(address, name, start, end);
                history.AddRange(backups.Select(backup => new HistoryWrapper(backup)));
            }
            return history;
        }

        /// <summary>
        /// Same ping-then-forward shape as CheckFilepath.
        /// </summary>
        public List<CurrentJobInfo> GetAllBackupRestore(SqlInstanceAddress connection)
        {
            using var agentClient = ServiceUtils.GetAgentClient(connection.MachineAddress);

            if (!Instance.Ping(connection.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, connection.MachineAddress));
            }
                return agentClient.GetAllBackupRestore(connection);

        }

        public List<SqlInstanceAddress> GetAllRegisteredAgents()
        {
           // Projects each stored agent entry to its instance address; several instances on one
           // machine give several entries with the same machine address.
           return Repository.GetAllAgents().Select(a => a.Value.InstanceAddress).ToList();
        }

        public List<BackupInfo> GetBackupHistory(SqlInstanceAddress instanceAddress, string database)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.GetBackupHistory(instanceAddress, database);
        }
        /// <summary>
        /// Like GetBackupHistory, with the start and end passed to the agent, which applies them.
        /// </summary>
        public List<BackupInfo> GetBackupHistoryDateTime(SqlInstanceAddress instanceAddress, string database, DateTime? start, DateTime? end)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.GetBackupHistoryDateTime(instanceAddress, database,start,end);
        }
        public List<BackupInfo> GetBackupHistoryFileGroup(SqlInstanceAddress instanceAddress, string database)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.GetBackupHistoryFileGroup(instanceAddress, database);
        }

        public List<string> GetDatabaseNames(SqlInstanceAddress instanceAddress)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.GetDatabaseNames(instanceAddress);
        }

        public EmailConfiguration GetEmailConfiguration()
        {
            return Repository.GetEmailConfiguration();
        }

        public List<JobInfo> GetJobs()
        {
            return Repository.GetAllJobs();
        }

        /// <summary>
        /// The log bytes come back through the out parameter; a failed ping throws before data is
        /// assigned.
        /// </summary>
        public bool GetLogFile(string machineAddress, out byte[] data)
        {
            using var serverClient = ServiceUtils.GetAgentClient(machineAddress);
            if (!Instance.Ping(machineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, machineAddress));
            }

            return serverClient.GetLogFile(out data);
        }

        public List<BackupPolicy> GetPolicies()
        {
            return Repository.GetPolicies();
        }

        /// <summary>
        /// Forwards to the agent's process lookup for the named database after the usual ping
        /// check.
        /// </summary>
        public List<CurrentJobInfo> GetProcessID(SqlInstanceAddress connection, string dbName)
        {
            using var agentClient = ServiceUtils.GetAgentClient(connection.MachineAddress);

            if (!Instance.Ping(connection.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, connection.MachineAddress));
            }
            
                return agentClient.GetProcessID(connection, dbName);
            
        }

        /// <summary>
        /// Collects running job ids from every registered machine without pinging first; an agent
        /// that cannot be reached or fails adds nothing and raises no error.
        /// </summary>
        public List<int> GetRunningJobs()
        {
            var runningJobs = new List<int>();
            // Distinct on machine address asks each machine once: three instances on two machines
            // make two agent calls.
            foreach (var agent in GetAllRegisteredAgents().Select(c => c.MachineAddress).Distinct().ToList())
            {
                try
                {
                    using var agentClient = ServiceUtils.GetAgentClient(agent);
                    runningJobs.AddRange(agentClient.GetRunningJobs());
                }
                catch 
                {
                }
            }

            return runningJobs;
        }

        /// <summary>
        /// Used by RetrieveBackupHistory when the name given is the instance itself.
        /// </summary>
        public List<BackupInfo> GetServerHistory(SqlInstanceAddress instanceAddress, DateTime? start, DateTime? end)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.GetServerHistory(instanceAddress, start, end);
        }

        public SqlServerInfo GetServerInfo(SqlInstanceAddress instanceAddress)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.GetServerInfo(instanceAddress);
        }

        public Version GetVersion(string machineAddress)
        {
            using var serverClient = ServiceUtils.GetAgentClient(machineAddress);
            if (!Instance.Ping(machineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, machineAddress));
            }

            return serverClient.GetVersion();
        }

        public bool IsServerRunning(SqlConnectionInfo connection)
        {
            using var serverClient = ServiceUtils.GetAgentClient(connection.InstanceAddress.MachineAddress);
            if (!Instance.Ping(connection.InstanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, connection.InstanceAddress.MachineAddress));
            }

            return serverClient.IsServerRunning(connection);
        }

        /// <summary>
        /// Sends the kill request for the given id after the usual ping check; nothing is returned.
        /// </summary>
        public void KillProcess(SqlInstanceAddress connection, int id, string dbName)
        {
            using var agentClient = ServiceUtils.GetAgentClient(connection.MachineAddress);

            if (!Instance.Ping(connection.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, connection.MachineAddress));
            }

           agentClient.KillProcess(connection, id, dbName);
        }

        public bool LoadObject(SqlInstanceAddress connection, string backupLocation, string fileLocation, string dbName)
        {
            using var agentClient = ServiceUtils.GetAgentClient(connection.MachineAddress);

            if (!Instance.Ping(connection.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, connection.MachineAddress));
            }

            return agentClient.LoadObject(connection, backupLocation, fileLocation, dbName);
        }

        public bool IsAzure(SqlConnectionInfo sqlConnectionInfo)
        {
            using var agentClient = ServiceUtils.GetAgentClient(sqlConnectionInfo.InstanceAddress.MachineAddress);

            if (!Instance.Ping(sqlConnectionInfo.InstanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, sqlConnectionInfo.InstanceAddress.MachineAddress));
            }

            return agentClient.IsAzure(sqlConnectionInfo);
        }

        public bool IsAzureVM(SqlInstanceAddress instanceAddress)
        {
            using var agentClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);

            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return agentClient.IsAzureVM(instanceAddress);
        }

        public bool AddColumn(SqlInstanceAddress instanceAddress, string database, string table, string column, string type)
        {
            using var agentClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);

            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return agentClient.AddColumn(instanceAddress, database, table, column, type);
        }

        /// <summary>
        /// False for a negative answer and for any exception, so callers cannot tell an unreachable
        /// machine from an agent that answered false.
        /// </summary>
        public bool Ping(string machineAddress)
        {
            using var serverClient = ServiceUtils.GetAgentClient(machineAddress);

            try
            {
                return serverClient.Ping();
            }catch
            {
                return false;
            }
        }

        /// <summary>
        /// Two overloads: one purges by age in days, the other by explicit alert ids; both go
        /// straight to the repository.
        /// </summary>
        public void PurgeAlertHistory(int olderThanDays)
        {
            Repository.PurgeAlertHistory(olderThanDays);
        }

        public void PurgeAlertHistory(int[] ids)
        {
            Repository.PurgeAlertHistory(ids);
        }

        /// <summary>
        /// True on success; otherwise throws, either from the repository or from an agent that does
        /// not answer.
        /// </summary>
        public bool RegisterOrUpdateInstance(SqlConnectionInfo info)
        {
            // The repository is written before the ping, so when the agent is down the instance is
            // still saved and the method then throws.
            Repository.AddOrUpdateAgent(info);
            using var serverClient = ServiceUtils.GetAgentClient(info.InstanceAddress.MachineAddress);
            if (!Instance.Ping(info.InstanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, info.InstanceAddress.MachineAddress));
            }

            // The agent learns the repository, then reloads its repository data after registration.
            SyncCrdConnection(info.InstanceAddress);
            serverClient.Sync(SyncFlags.Crd);

            return true;
        }

        /// <summary>
        /// Always true once the repository removal returns; the agent is told afterwards in the
        /// background.
        /// </summary>
        public bool RemoveJob(JobInfo jobInfo)
        {
            Repository.RemoveJob(jobInfo.Id);

            // Fire and forget: the caller does not wait, and a failed sync is swallowed, so the
            // agent may keep the old schedule until its next sync.
            Task.Run(() =>
            {
                try
                {
                    using var serverClient = ServiceUtils.GetAgentClient(jobInfo.InstanceAddress.MachineAddress);
                    serverClient.Sync(SyncFlags.ScheduleInfo);
                }
                catch
                { }
            });

            return true;
        }

        public bool RemovePolicy(int policyId)
        {
            Repository.RemovePolicy(policyId);
            return true;
        }

        public List<string> ReturnLinkedServers(SqlInstanceAddress instanceAddress)
        {
            using var serverClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);
            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            return serverClient.ReturnLinkedServers(instanceAddress);
        }

        public List<string> ReturnTables(SqlInstanceAddress connection, string dbName)
        {
            using var agentClient = ServiceUtils.GetAgentClient(connection.MachineAddress);

            if (!Instance.Ping(connection.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, connection.MachineAddress));
            }

            return agentClient.ReturnTables(connection, dbName);

        }

        /// <summary>
        /// Returns before the job starts; there is no ping check, and any failure to reach the
        /// agent is swallowed and not reported.
        /// </summary>
        public void RunJobNow(JobInfo job)
        {
            Task.Run(() =>
            {
                try
                {
                    using var agentClient = ServiceUtils.GetAgentClient(job.InstanceAddress.MachineAddress);
                    agentClient.RunJobNow(job.Id);
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Sends the current connection description to the agent on this computer, addressed by
        /// Environment.MachineName.
        /// </summary>
        public void SaveAgentCrdConnection()
        {
            using var agentClient = ServiceUtils.GetAgentClient(Environment.MachineName);

            if (!Instance.Ping(Environment.MachineName))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, Environment.MachineName));
            }

            agentClient.SyncCrdConnection(CrdConnection);
        }

        /// <summary>
        /// Records this computer's name as the console address in the repository.
        /// </summary>
        public void SaveConsoleAddress()
        {
            Repository.SetConsoleAddress(Environment.MachineName);
        }

        /// <summary>
        /// The job is saved first, then the agent is asked to reload schedules synchronously.
        /// </summary>
        public OperationStatus ScheduleJob(JobInfo job)
        {
            Repository.AddOrUpdateJobInfo(job);

            try
            {
                using var serverClient = ServiceUtils.GetAgentClient(job.InstanceAddress.MachineAddress);
                serverClient.Sync(SyncFlags.ScheduleInfo);
            }
            catch
            { }

            // Success is returned whenever the save succeeded, even if the sync above failed and
            // was ignored.
            return new OperationStatus { Result = JobResult.Success };
        }

        public bool StartAgentUpdater(string machineAddress)
        {
            using var serverClient = ServiceUtils.GetAgentClient(machineAddress);
            if (!Instance.Ping(machineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, machineAddress));
            }

            return serverClient.StartAgentUpdater();
        }

        public bool StopAgentUpdater(string machineAddress)
        {
            using var serverClient = ServiceUtils.GetAgentClient(machineAddress);
            if (!Instance.Ping(machineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, machineAddress));
            }

            return serverClient.StopAgentUpdater();
        }

        /// <summary>
        /// Pushes the in-memory CrdConnection, so the value sent depends on the last successful
        /// LoadCrdConnection.
        /// </summary>
        public void SyncCrdConnection(SqlInstanceAddress instanceAddress)
        {
            using var agentClient = ServiceUtils.GetAgentClient(instanceAddress.MachineAddress);

            if (!Instance.Ping(instanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, instanceAddress.MachineAddress));
            }

            agentClient.SyncCrdConnection(CrdConnection);
        }

        /// <summary>
        /// The connection test runs on the agent named in the connection, not on this computer.
        /// </summary>
        public bool TestConnection(SqlConnectionInfo connection)
        {
            using var serverClient = ServiceUtils.GetAgentClient(connection.InstanceAddress.MachineAddress);

            if (!Instance.Ping(connection.InstanceAddress.MachineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, connection.InstanceAddress.MachineAddress));
            }

            return serverClient.TestConnection(connection);
        }

        /// <summary>
        /// Always true. Jobs are removed only when the repository reports that the agent was
        /// removed, while the agent is told to sync in either case.
        /// </summary>
        public bool UnregisterAgent(SqlInstanceAddress info)
        {
            if (Repository.RemoveAgent(info))
            {
                Repository.RemoveAgentJobs(info);
            }


            // Background and error-swallowing, like RemoveJob, so an unreachable agent is not
            // reported.
            Task.Run(() =>
            {
                try
                {
                    using var agentClient = ServiceUtils.GetAgentClient(info.MachineAddress);
                    agentClient.Sync(SyncFlags.RemoteAgent);
                }
                catch
                { }
            });

            return true;
        }

        public bool UpdateAgentUpdater(string machineAddress, byte[] data)
        {
            using var serverClient = ServiceUtils.GetAgentClient(machineAddress);
            if (!Instance.Ping(machineAddress))
            {
                throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, machineAddress));
            }

            return serverClient.UpdateAgentUpdater(data);
        }

        /// <summary>
        /// Reloads the connection file, then pushes the result to every registered agent without
        /// waiting.
        /// </summary>
        public void UpdateCrdConnection()
        {
            // If reading the file fails, both CrdConnection and the repository keep their earlier
            // values. If only the repository constructor fails, CrdConnection is updated while the
            // old repository stays.
            LoadCrdConnection();
            foreach (var agent in GetAllRegisteredAgents())
            {
                // Each task captures its own loop variable, so every agent gets its own sync; each
                // SyncCrdConnection opens a client and pings, and failures are ignored.
                Task.Run(() =>
                {
                    try
                    {
                        SyncCrdConnection(agent);
                    }
                    catch
                    { }
                });
            }
        }

        /// <summary>
        /// The configuration is saved before any agent is contacted, so it stays saved even when
        /// the loop below throws.
        /// </summary>
        public void UpdateEmailConfiguration(EmailConfiguration configuration)
        {
            Repository.AddOrUpdateEmailConfiguration(configuration);

            foreach (var agent in GetAllRegisteredAgents())
            {
                using var agentClient = ServiceUtils.GetAgentClient(agent.MachineAddress);

                // Agents are handled one after another; the first one that does not answer throws,
                // and the agents after it get no sync.
                if (!Instance.Ping(agent.MachineAddress))
                {
                    throw new ArgumentException(string.Format(Strings.AgentIsntRunningVerifyInstallation, agent.MachineAddress));
                }

                agentClient.Sync(SyncFlags.EmailInfo);
            }
        }

        /// <summary>
        /// Returns the object the repository gives back, not the argument, and does not ask the
        /// agent to sync.
        /// </summary>
        public JobInfo UpdateJob(JobInfo job)
        {
            var newJob = Repository.AddOrUpdateJobInfo(job);
            return newJob;
        }



        /// <summary>
        /// Called once by the constructor and again by UpdateCrdConnection; failures are only
        /// logged, so callers get no signal.
        /// </summary>
        private void LoadCrdConnection()
        {
            try
            {
                // Assigned before the repository is built, so other methods can use this value
                // even if the next line throws.
                CrdConnection = GenericDataContractSerializer.DeserializeEncryptedSingle<SqlConnectionInfo>(Utils.CrdConnectionFile);
                m_repository = new CentralRepository(CrdConnection);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }
    }
}
