/*
 * Pairs a JobInfo with settable progress, message, SPID and status values for display.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Enums;
using System;

namespace SelsaRen.Backup.UI.Classes
{
    public class BackupTask
    {

        public BackupTask(JobInfo jobInfo)
        {
            JobInfo = jobInfo;
        }

        /// <summary>
        /// Reads "Execute ..." when the job has no schedule and "Schedule ..." otherwise, followed
        /// by the command's description.
        /// </summary>
        public string Action { get { return $"{((JobInfo.Schedule == null) ? "Execute" : "Schedule")} {JobInfo.Command.Description}"; } }

        public JobInfo JobInfo { get; private set; }

        public string Message { get; set; }

        public int Progress { get; set; }

        public int SPID { get; set; }

        public BackupTaskStatus Status { get; set; }
    }
}
