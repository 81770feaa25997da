/*
 * Holds one Job for each job definition the central repository lists for each known SQL instance,
 * and rebuilds that list on every Sync. Stop cancels each job's schedule, waiting for any runs in
 * progress, and then clears the list. Sync calls Stop and then loads jobs instance by instance
 * from ConnectionManager's current connections, so those connections must be synced first.
 * RunJobNow and GetRunningJobs look up jobs by id in the current list.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Generic;

namespace SelsaRen.Backup.Agent
{
    /// <summary>
    /// Defines a class to manage jobs
    /// </summary>
    public class JobManager
    {
        #region Private methods
        private static readonly Lazy<JobManager> m_instance = 
            new Lazy<JobManager>(() => { return new JobManager() ; });
        /// <summary>
        /// Filled only by Sync and emptied by Stop; the other methods read it and select jobs by
        /// id.
        /// </summary>
        private List<Job> m_jobs = new List<Job>();
        #endregion

        #region Public properites
        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static JobManager Instance
        {
            get
            {
                return m_instance.Value;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Synchronizes
        /// </summary>
        public void Stop()
        {
            foreach(Job job in m_jobs)
            {
                // CancelSchedule blocks on a running job, so Stop takes as long as the slowest
                // active run.
                job.CancelSchedule();
            }

            m_jobs.Clear();
        }

        /// <summary>
        /// Synchronizes
        /// </summary>
        public void Sync()
        {
            Stop();

            try
            {
                // Definitions are gathered in a temporary list first. If any instance query
                // throws, no job is added and the manager holds no jobs until the next Sync.
                List<JobInfo> jobs = new List<JobInfo>();
                foreach(SqlConnectionInfo info in ConnectionManager.Instance.Connections.Values)
                {
                    jobs.AddRange(MainManager.Instance.CentralRepository.GetJobsBySqlInstance(info.InstanceAddress));
                }

                foreach(JobInfo job in jobs)
                {
                    m_jobs.Add(new Job(job));
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Runs a job immediately
        /// </summary>
        /// <param name="jobId">Job Id</param>
        public void RunJobNow(int jobId)
        {
            try
            {
                // Find returns the first job with the id, or null, so an unknown id does nothing.
                Job job = m_jobs.Find(c => c.JobInfo.Id == jobId);

                if (job != null)
                    job.Execute();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        public List<int> GetRunningJobs()
        {
            List<int> runningJobsId = new List<int>();
            try
            {
                foreach (var job in m_jobs)
                {
                    //get all in progress jobs
                    if (job.InProgress)
                        runningJobsId.Add(job.JobInfo.Id);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return runningJobsId;
        }
        #endregion
    }
}
