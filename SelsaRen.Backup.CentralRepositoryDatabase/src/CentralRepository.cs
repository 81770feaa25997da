/*
 * Stores and reads backup settings in a central SQL Server database through Entity Framework:
 * agents, jobs, policies, email settings, alerts, a version number and a console address. The
 * constructor turns a SqlConnectionInfo into an EF entity connection string, and each method opens
 * its own short-lived CentralRepositoryContext with it, so no context or tracked entity is shared
 * between calls. Agents, jobs, policies and email settings are held as byte blobs made by
 * EncryptedSerializer, with only lookup keys in plain columns. Readers deserialize the blob and
 * then overwrite its Id with the row key. Version, console and email tables are read and written
 * through their first row.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Alerts;
using LinqKit;
using LinqKit.Core;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace SelsaRen.Backup.CentralRepositoryDatabase
{
    public class CentralRepository
    {
        #region Properties

        public SqlConnectionInfo ConnectionInfo { get; set; }
        /// <summary>
        /// EF entity connection string built once by the constructor; each method creates a fresh
        /// context from it.
        /// </summary>
        private string ConnectionString { get; set; }

        /// <summary>
        /// Opens and closes a connection on a fresh context; any exception yields false instead of
        /// propagating. Each read costs a database round trip.
        /// </summary>
        public bool IsServerAvailable
        {
            get
            {
                try
                {
                    using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
                    {
                        context.Database.Connection.Open();
                        context.Database.Connection.Close();
                        return true;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        #endregion

        #region Constructors

        public CentralRepository(SqlConnectionInfo connectionInfo)
        {
            ConnectionInfo = connectionInfo;

            // The entity connection string points EF at the model metadata embedded as resources
            // and wraps the plain SqlClient connection string derived from ConnectionInfo.
            EntityConnectionStringBuilder modelConnection = new EntityConnectionStringBuilder();
            modelConnection.Metadata = @"res://*/CentralRepositoryModel.csdl|res://*/CentralRepositoryModel.ssdl|res://*/CentralRepositoryModel.msl";
            modelConnection.Provider = "System.Data.SqlClient";
            modelConnection.ProviderConnectionString = SelsaRen.Backup.Shared.DatabaseConnection.GetConnectionString(ConnectionInfo, false);

            ConnectionString = modelConnection.ToString();
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Upserts the agent row keyed by machine address and instance name, storing connectionInfo
        /// serialized. Returns true on every path that completes; failures surface as exceptions.
        /// </summary>
        public bool AddOrUpdateAgent(SqlConnectionInfo connectionInfo)
        {
            GetVersion();

            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                var machineAddress = connectionInfo.InstanceAddress.MachineAddress;
                var instanceName = connectionInfo.InstanceAddress.InstanceName;

                // Only the first row matching the address pair is used; that pair acts as the
                // agent key.
                agent agent = context.agents.Where(c => c.machine_address == machineAddress && c.sql_server_instance == instanceName).FirstOrDefault();

                if (agent == null)
                {
                    agent = new agent { machine_address = machineAddress, 
                        sql_server_instance = instanceName, 
                        IsAzureVM = connectionInfo.IsAzureVM(),
                        @object = EncryptedSerializer<SqlConnectionInfo>.ToEncryptedByteArray(connectionInfo) };
                    context.agents.Add(agent);
                }
                else
                {
                    agent.machine_address = machineAddress;
                    agent.sql_server_instance = instanceName;
                    // A stored Azure flag wins over a fresh IsAzureVM() check, which only runs
                    // when the column is null; the chosen value is copied into connectionInfo so
                    // the serialized blob agrees with the column.
                    if (!agent.IsAzureVM.HasValue)
                    {
                        agent.IsAzureVM = connectionInfo.IsAzureVM();
                        connectionInfo.InstanceAddress.IsAzureVM = agent.IsAzureVM.Value;
                    }
                    else
                    {
                        connectionInfo.InstanceAddress.IsAzureVM = agent.IsAzureVM.Value;
                    }
                    
                    // The blob is rewritten on every update, so the latest connectionInfo replaces
                    // whatever was stored before.
                    agent.@object = EncryptedSerializer<SqlConnectionInfo>.ToEncryptedByteArray(connectionInfo);
                }
                context.SaveChanges();
                return true;
            }
        }

        /// <summary>
        /// Overwrites the first row's blob, or inserts a row when the table is empty; any further
        /// rows are left untouched.
        /// </summary>
        public void AddOrUpdateEmailConfiguration(EmailConfiguration configuration)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                //one email configuration per DB setup
                email_configuration confEntity = context.email_configuration.FirstOrDefault();
                if (confEntity == null)
                {
                    confEntity = new email_configuration { @object = EncryptedSerializer<EmailConfiguration>.ToEncryptedByteArray(configuration) };
                    context.email_configuration.Add(confEntity);
                }
                else
                {
                    confEntity.@object = EncryptedSerializer<EmailConfiguration>.ToEncryptedByteArray(configuration);
                }

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the deserialized first row, or null when no configuration has been saved.
        /// </summary>
        public EmailConfiguration GetEmailConfiguration()
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                email_configuration confEntity = context.email_configuration.FirstOrDefault();
                if (confEntity != null)
                {
                    return EncryptedSerializer<EmailConfiguration>.FromEncryptedByteArray(confEntity.@object);
                }

                return null;
            }
        }

        /// <summary>
        /// Stores one alert mapped to a row by Convert(Alert); the row id is not taken from the
        /// Alert.
        /// </summary>
        public void AddAlert(Alert alert)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                context.alerts.Add(Convert(alert));
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Upserts by primary key: Find(jobInfo.Id) decides insert versus update. Machine and
        /// instance columns are refreshed from jobInfo each time so GetJobsBySqlInstance and
        /// RemoveAgentJobs see the current address.
        /// </summary>
        public JobInfo AddOrUpdateJobInfo(JobInfo jobInfo)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                job_info job = context.job_info.Find(jobInfo.Id);
                if (job == null)
                {
                    job = new job_info { sql_server_instance = jobInfo.InstanceAddress.InstanceName, machine_address = jobInfo.InstanceAddress.MachineAddress, @object = EncryptedSerializer<JobInfo>.ToEncryptedByteArray(jobInfo) };
                    job = context.job_info.Add(job);
                }
                else
                {
                    job.sql_server_instance = jobInfo.InstanceAddress.InstanceName;
                    job.machine_address = jobInfo.InstanceAddress.MachineAddress;
                    job.@object = EncryptedSerializer<JobInfo>.ToEncryptedByteArray(jobInfo);
                }

                context.SaveChanges();

                // Read after SaveChanges, when EF has written back any store-generated key for an
                // insert; the same jobInfo instance is returned carrying that Id.
                jobInfo.Id = job.job_info_id;
                return jobInfo;
            }
        }

        /// <summary>
        /// Same upsert pattern as AddOrUpdateJobInfo, but a policy row has only the blob, so
        /// policies can be found by id or listed, not by address.
        /// </summary>
        public BackupPolicy AddOrUpdatePolicy(BackupPolicy backupPolicy)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                var policy = context.policies.Find(backupPolicy.Id);
                if (policy == null)
                {
                    policy = new policy() { @object = EncryptedSerializer<BackupPolicy>.ToEncryptedByteArray(backupPolicy) };
                    policy = context.policies.Add(policy);
                }
                else
                {
                    policy.@object = EncryptedSerializer<BackupPolicy>.ToEncryptedByteArray(backupPolicy);
                }
                context.SaveChanges();

                backupPolicy.Id = policy.policy_id;
                return backupPolicy;
            }
        }

        /// <summary>
        /// Builds the predicate from the filter and runs it through AsExpandable so LinqKit can
        /// expand the composed expression for SQL translation. Rows are converted inside the using
        /// block because the context is disposed afterwards.
        /// </summary>
        public List<Alert> GetAlerts(AlertFilter filter)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                List<Alert> alerts = new List<Alert>();

                var expression = ExpressionBuilder.BuildFilterExpression(filter);
                foreach (var entity in context.alerts.AsExpandable().Where(expression))
                {
                    alerts.Add(Convert(entity));
                }

                return alerts;
            }
        }

        /// <summary>
        /// Deserializes every agent blob and keys the result by the InstanceAddress inside the
        /// blob, not by the row's columns; Dictionary.Add throws if two blobs give keys that
        /// SqlInstanceAddress treats as equal.
        /// </summary>
        public Dictionary<SqlInstanceAddress, SqlConnectionInfo> GetAllAgents()
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                Dictionary<SqlInstanceAddress, SqlConnectionInfo> agents = new Dictionary<SqlInstanceAddress, SqlConnectionInfo>();

                foreach (agent dbAgent in context.agents)
                {
                    SqlConnectionInfo connectionInfo = EncryptedSerializer<SqlConnectionInfo>.FromEncryptedByteArray(dbAgent.@object);
                    agents.Add(connectionInfo.InstanceAddress, connectionInfo);
                }

                return agents;
            }
        }

        /// <summary>
        /// Returns null for an unknown id; otherwise the blob's Id is replaced with the row key so
        /// callers see the database id.
        /// </summary>
        public JobInfo GetJob(int id)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                job_info job = context.job_info.Find(id);
                if (job == null)
                {
                    return null;
                }

                JobInfo jInfo = EncryptedSerializer<JobInfo>.FromEncryptedByteArray(job.@object);
                jInfo.Id = job.job_info_id;

                return jInfo;
            }
        }

        /// <summary>
        /// Loads all job rows and deserializes each, with Id set from the row key as in GetJob.
        /// </summary>
        public List<JobInfo> GetAllJobs()
        {

            List<JobInfo> jobList = new List<JobInfo>();
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                foreach (job_info job in context.job_info)
                {
                    if (job != null)
                    {
                        JobInfo jInfo = EncryptedSerializer<JobInfo>.FromEncryptedByteArray(job.@object);
                        jInfo.Id = job.job_info_id;
                        jobList.Add(jInfo);
                    }
                }
                return jobList;
            }
        }

        /// <summary>
        /// Filters on the machine_address and sql_server_instance columns, which AddOrUpdateJobInfo
        /// keeps in step with each job's InstanceAddress.
        /// </summary>
        public List<JobInfo> GetJobsBySqlInstance(SqlInstanceAddress instanceAddress)
        {
            List<JobInfo> jobList = new List<JobInfo>();
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                foreach (job_info job in context.job_info.Where(c => c.machine_address == instanceAddress.MachineAddress && c.sql_server_instance == instanceAddress.InstanceName))
                {
                    if (job != null)
                    {
                        JobInfo jInfo = EncryptedSerializer<JobInfo>.FromEncryptedByteArray(job.@object);
                        jInfo.Id = job.job_info_id;
                        jobList.Add(jInfo);
                    }
                }
                return jobList;
            }
        }


        /// <summary>
        /// Returns all policies deserialized, each with Id taken from policy_id.
        /// </summary>
        public List<BackupPolicy> GetPolicies()
        {
            List<BackupPolicy> policyList = new List<BackupPolicy>();
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                foreach (policy policy in context.policies)
                {
                    if (policy != null)
                    {
                        var bPolicy = EncryptedSerializer<BackupPolicy>.FromEncryptedByteArray(policy.@object);
                        bPolicy.Id = policy.policy_id;
                        policyList.Add(bPolicy);
                    }
                }
                return policyList;
            }
        }

        /// <summary>
        /// Returns null for an unknown id; otherwise the deserialized policy with Id set from the
        /// row key.
        /// </summary>
        public BackupPolicy GetPolicy(int id)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                policy policy = context.policies.Find(id);
                if (policy == null)
                {
                    return null;
                }

                var backupPolicy = EncryptedSerializer<BackupPolicy>.FromEncryptedByteArray(policy.@object);
                backupPolicy.Id = policy.policy_id;

                return backupPolicy;
            }
        }

        /// <summary>
        /// Deletes alerts whose time is strictly before a cutoff. With olderThanDays 7 the cutoff
        /// is midnight seven days before today; zero or negative uses DateTime.Now, removing every
        /// alert timed before the call.
        /// </summary>
        public void PurgeAlertHistory(int olderThanDays)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                DateTime cutOffDate = olderThanDays > 0 ? DateTime.Today.AddDays(-1 * olderThanDays) : DateTime.Now;

                IQueryable<alert> purgedAlerts = context.alerts.Where(alerts => alerts.time < cutOffDate);
                // RemoveRange over the query loads the matching rows into the context before
                // marking them deleted; nothing is removed until SaveChanges.
                context.alerts.RemoveRange(purgedAlerts);

                context.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes alerts by id: unknown ids are skipped, and an exception from one lookup is
        /// swallowed so the remaining ids are still collected.
        /// </summary>
        public void PurgeAlertHistory(int[] ids)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                List<alert> purgedAlerts = new List<alert>();
                foreach (int id in ids)
                {
                    try
                    {
                        alert found = context.alerts.Find(id);
                        if (found != null)
                        {
                            purgedAlerts.Add(found);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                context.alerts.RemoveRange(purgedAlerts);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Returns null for a null address or when no agent row matches the machine and instance
        /// pair; otherwise the stored SqlConnectionInfo.
        /// </summary>
        public SqlConnectionInfo GetAgentConnectionInfo(SqlInstanceAddress instanceAddress)
        {
            if (instanceAddress == null)
            {
                return null;
            }

            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                agent agent = context.agents.Where(c => c.machine_address == instanceAddress.MachineAddress && c.sql_server_instance == instanceAddress.InstanceName).FirstOrDefault();
                if (agent == null)
                {
                    return null;
                }
                return EncryptedSerializer<SqlConnectionInfo>.FromEncryptedByteArray(agent.@object);
            }
        }

        /// <summary>
        /// Deletes the agent row for the address pair if present and returns true either way; job
        /// rows for that address are not touched, RemoveAgentJobs deletes those.
        /// </summary>
        public bool RemoveAgent(SqlInstanceAddress instanceAddress)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                var machineAddress = instanceAddress.MachineAddress;
                var instanceName = instanceAddress.InstanceName;

                agent agent = context.agents.Where(agents => agents.machine_address == machineAddress && agents.sql_server_instance == instanceName).FirstOrDefault();

                if (agent != null)
                {
                    context.agents.Remove(agent);
                    context.SaveChanges();
                }

                return true;
            }
        }


        /// <summary>
        /// Deletes every job row matching the address pair and returns true, including when none
        /// match.
        /// </summary>
        public bool RemoveAgentJobs(SqlInstanceAddress agentAddress)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                IQueryable<job_info> agent = context.job_info.Where(c => c.machine_address == agentAddress.MachineAddress && c.sql_server_instance == agentAddress.InstanceName);

                if (agent != null)
                {
                    context.job_info.RemoveRange(agent);
                    context.SaveChanges();

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the id of the deleted job, or 0 when no job has that id.
        /// </summary>
        public int RemoveJob(int id)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                job_info job = context.job_info.Find(id);
                if (job != null)
                {
                    job_info jobEntity = context.job_info.Remove(job);
                    int deleteJobId = jobEntity != null ? jobEntity.job_info_id : 0;

                    context.SaveChanges();
                    return deleteJobId;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns true when the policy existed and was deleted, false when the id is unknown.
        /// </summary>
        public bool RemovePolicy(int id)
        {
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
                policy policy = context.policies.Find(id);
                if (policy != null)
                {
                    context.policies.Remove(policy);
                    context.SaveChanges();

                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps a row to the shared Alert: result becomes a JobResult and duration seconds become a
        /// TimeSpan, so 90 gives 1 minute 30 seconds; a null duration stays null.
        /// </summary>
        private Alert Convert(alert alert)
        {
            Alert internalAlert = new Alert
            {
                Id = alert.alert_id,
                Result = (JobResult)alert.result,
                Database = alert.database_name,
                Action = alert.action,
                ServerInstance = alert.server_instance,
                Time = alert.time,
                Duration = alert.duration == null? (TimeSpan?)null : TimeSpan.FromSeconds((int)alert.duration),
                User = alert.user,
                Message = alert.message,
                JobId = (int)alert.job_info_id
            };

            return internalAlert;
        }

        /// <summary>
        /// Maps an Alert to a new row, leaving alert_id unset. Duration is stored as whole seconds
        /// by truncation: 90.7 seconds becomes 90.
        /// </summary>
        private alert Convert(Alert alert)
        {
            alert entityAlert = new alert
            {
                result = (int)alert.Result,
                database_name = alert.Database,
                action = alert.Action,
                server_instance = alert.ServerInstance,
                time = alert.Time,
                duration = alert.Duration == null ? (int?)null : (int)alert.Duration.Value.TotalSeconds,
                user = alert.User,
                message = alert.Message,
                job_info_id = alert.JobId
            };

            return entityAlert;
        }
        #endregion

		/// <summary>
		/// Keeps a single version value: inserts a row when the table is empty, otherwise
		/// overwrites the first row.
		/// </summary>
		public void SetVersion(int appVersion)
		{
            using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
            {
				if(context.versions.Count() == 0)
				{
					version v = new version();
					v.app_version = appVersion;
					context.versions.Add(v);
				}
				else
				{
					context.versions.First().app_version = appVersion;
				}

				context.SaveChanges();
			}
		}

		/// <summary>
		/// Returns the first row's app_version, or 1 when the table is empty.
		/// </summary>
		public int GetVersion()
		{
			using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
			{
				if(context.versions.Count() > 0)
				{
					return context.versions.First().app_version;
				}
				else
				{
					return 1;
				}
			}
		}

		/// <summary>
		/// Same single-row pattern as SetVersion, applied to the console machine address.
		/// </summary>
		public void SetConsoleAddress(string machineAddress)
		{
			using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
			{
				if (context.consoles.Count() == 0)
				{
					console c = new console();
					c.machine_address = machineAddress;
					context.consoles.Add(c);
				}
				else
				{
					context.consoles.First().machine_address = machineAddress;
				}

				context.SaveChanges();
			}
		}

		/// <summary>
		/// Returns the machine address held in the first console row.
		/// </summary>
		public string GetConsoleAdress()
		{
			using (CentralRepositoryContext context = new CentralRepositoryContext(ConnectionString))
			{
				return context.consoles.FirstOrDefault().machine_address;
			}
		}
	}
}
