/*
 * Wraps a JobInfo, kept read-only after construction, with a settable status and message, and
 * derives an action label from the job's schedule.
 */
using System;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    public class BackupTask
    {
        public BackupTask(JobInfo jobInfo)
        {
            JobInfo = jobInfo;
        }

        public JobInfo JobInfo { get; private set; }

        public BackupTaskStatus Status { get; set; }

        public string Action
        {
            get
            {
                // A null Schedule gives "Execute", otherwise "Schedule", then the command
                // description; a description X yields "Execute X".
                return string.Format("{0} {1}", JobInfo.Schedule == null ? "Execute" : "Schedule", JobInfo.Command.Description);
            }
        }

        public string Message { get; set; }
    }
}
