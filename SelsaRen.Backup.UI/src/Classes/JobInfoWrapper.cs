/*
 * Wraps a JobInfo for display in a grid. The identifying columns are read live from the wrapped
 * job, its command and its schedule. Status, last run, result and progress are plain settable
 * fields that the caller fills in separately.
 */
using System;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Properties;

namespace SelsaRen.Backup.UI.Classes
{
    public class JobInfoWrapper
    {
        public JobInfoWrapper( JobInfo jobInfo )
        {
            JobInfo = jobInfo;
        }

        public bool Checker { get; set; }

        public JobInfo JobInfo { get; private set; }
        public Int32 Id => JobInfo.Id;
        public string Action => JobInfo.Command.Action;
        public string Server => JobInfo.Command.ServerInstance;
        public string Database => JobInfo.Command.DatabaseName;
        public string Schedule => JobInfo.Schedule.Description;
        public bool Enabled => JobInfo.Enabled;

        /// <summary>
        /// Recomputed on every read from Enabled: the tick icon when the job is enabled, the
        /// disabled-job icon otherwise.
        /// </summary>
        public System.Drawing.Image EnabledImage => Enabled ? Resources.Tick_16 : Resources.Job_Disabled_16;

        public JobStatus Status { get; set; }
        public DateTime? LastRun { get; set; }
        public JobResult? LastResult { get; set; }
        public string PercentComplete { get; set; }
        public string CompleteTime { get; set; }
        public SqlInstanceAddress InstanceAddress => JobInfo.InstanceAddress;
    }
}
