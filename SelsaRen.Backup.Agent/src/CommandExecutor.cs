/*
 * Runs a job's command against the SQL connection found by the job's instance address, then
 * reports the outcome as an alert to the repository and by email. The Guid overload runs in the
 * background and sends the final status to the UI. Meanwhile a short timer polls SQL process
 * details and streams progress to the UI. The other overload runs inline and returns the status.
 * The background path keeps its state in static fields that the timer handler reads, and each call
 * overwrites the values left by the previous one.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Info;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;

namespace SelsaRen.Backup.Agent
{
    /// <summary>
    /// Defines a class to host the actual execution of a command in a job context
    /// </summary>
    public class CommandExecutor
    {
        #region Private members
        /// <summary>
        /// Static state shared between the background task and M_timer_Elapsed, set anew by each
        /// call of the Guid overload.
        /// </summary>
        private static SqlConnectionInfo m_connectionInfo;
        /// <summary>
        /// Set false before the command starts and true in finally; the polling handler uses it to
        /// know when to stop.
        /// </summary>
        private static bool m_jobCompleted;
        private static Guid m_jobId;
        private static JobInfo m_jobInfo;
        private static Timer m_timer;
        #endregion

        #region Public methods
        /// <summary>
        /// Executes a command by job
        /// </summary>
        /// <param name="jobId">Job's identifier</param>
        /// <param name="jobInfo">Job's info</param>
        public static void ExecuteCommand(Guid jobId, JobInfo jobInfo)
        {
            m_jobId = jobId;
            m_jobInfo = jobInfo;
            // The interval is 2 milliseconds, so the first poll comes almost right after Start.
            // Start is called inside the task, after the connection and the completion flag the
            // handler reads have been set.
            m_timer = new Timer(2);
            m_timer.Elapsed += M_timer_Elapsed;

            // Task.Run returns at once and the caller gets no result, so the outcome reaches the
            // UI only through NotifyCommandExecuted.
            Task.Run(() =>
            {
                JobResult result = JobResult.Failure;
                string message = string.Empty;
                DateTime startTime = DateTime.Now;
                DateTime endTime = DateTime.Now;
                SqlConnectionInfo info = null;

                try
                {
                    // The dictionary indexer throws KeyNotFoundException for an unknown instance
                    // address, and the catch then reports Failure with that exception's message.
                    info = ConnectionManager.Instance.Connections[jobInfo.InstanceAddress];
                    m_connectionInfo = info;
                    m_jobCompleted = false;
                    m_timer.Start();
                    result = jobInfo.Command.Execute(info, null);
                    // A successful run carries an empty message; any other result takes the
                    // command's own Message text.
                    message = result == JobResult.Success ? string.Empty : jobInfo.Command.Message;
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    message = ex.Message;
                }
                finally
                {
                    endTime = DateTime.Now;
                    // finally runs whether the command returns or throws, so the UI always gets a
                    // final status and the polling handler sees completion.
                    m_jobCompleted = true;
                    UIServiceController.NotifyCommandExecuted(jobId, new OperationStatus() { Result = result, Message = message });
                }

                // The alert has its own try, so a failure here is only logged and the status
                // already sent stays as it is. Duration is end minus start: a start of 10:00:00
                // and an end of 10:02:30 give 00:02:30.
                try
                {
                    Alert alert = new Alert()
                    {
                        Database = jobInfo.Command.DatabaseName,
                        Action = jobInfo.Command.Action,
                        ServerInstance = jobInfo.Command.ServerInstance,
                        Time = startTime,
                        User = info.SqlParameters.LoginInfo.Login,
                        JobId = jobInfo.Id,
                        Result = result,
                        Message = result == JobResult.Success ? string.Empty : jobInfo.Command.Message,
                        Duration = endTime - startTime
                    };

                    AlertManager.Instance.RaiseAlert(alert);
                    EmailManager.Instance.SendMailNotification(alert, jobInfo.Notification);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            });
        }

        /// <summary>
        /// Executes a command synchronously
        /// </summary>
        /// <param name="info">Command's info</param>
        /// <returns>Result of operation</returns>
        internal static OperationStatus ExecuteCommand(JobInfo jobInfo)
        {
            // Failure with an empty message is the default; a thrown exception replaces the
            // message with the exception text.
            OperationStatus ret = new OperationStatus() { Result = JobResult.Failure, Message = string.Empty };
            DateTime startTime = DateTime.Now;
            DateTime endTime = DateTime.Now;
            SqlConnectionInfo info = null;

            try
            {
                info = ConnectionManager.Instance.Connections[jobInfo.InstanceAddress];
                ret.Result = jobInfo.Command.Execute(info, null);
                ret.Message = ret.Result == JobResult.Success ? string.Empty : jobInfo.Command.Message;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                ret.Message = ex.Message;
            }
            finally
            {
                endTime = DateTime.Now;
            }

            try
            {
                // This alert takes ret.Message, so when the command throws, the exception text
                // reaches the alert and the email.
                Alert alert = new Alert()
                {
                    Database = jobInfo.Command.DatabaseName,
                    Action = jobInfo.Command.Action,
                    ServerInstance = jobInfo.Command.ServerInstance,
                    Time = startTime,
                    User = info.SqlParameters.LoginInfo.Login,
                    JobId = jobInfo.Id,
                    Result = ret.Result,
                    Message = ret.Message,
                    Duration = endTime - startTime
                };

                AlertManager.Instance.RaiseAlert(alert);
                EmailManager.Instance.SendMailNotification(alert, jobInfo.Notification);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            return ret;
        }
        #endregion

        #region Private methods & actions
        /// <summary>
        /// Handles the timer elapsed event
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event handler</param>
        private static void M_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // The timer is stopped first so the 2 ms interval cannot re-enter this handler
                // while it queries SQL.
                m_timer.Stop();
                List<CurrentJobInfo> details = SqlUtils.GetProcessID(m_connectionInfo, m_jobInfo.Command.DatabaseName);
                // While the job has not finished and no process row has appeared yet, the timer is
                // restarted and the handler polls again later.
                if (!m_jobCompleted && details.Count == 0)
                {
                    m_timer.Start();
                    return;
                }

                if (details.Count > 0)
                {
                    // Once a row appears, the handler stays in this loop and reports each row to
                    // the UI as InProgress with its percent done. It leaves the loop only when the
                    // job is marked complete and the query returns no rows.
                    while (!m_jobCompleted || details.Count != 0)
                    {
                        details = SqlUtils.GetProcessID(m_connectionInfo, m_jobInfo.Command.DatabaseName);
                        foreach (CurrentJobInfo job in details)
                        {
                            UIServiceController.NotifyCommandExecuted(m_jobId, new OperationStatus()
                            {
                                SPID = job.JobID,
                                PercentDone = job.PercentDone,
                                StartTime = job.StartTime,
                                EndTime = job.EndTime,
                                Result = JobResult.InProgress
                            });
                        }
                    }
                }

                // Reached after the loop, or when no row was seen and completion was already set;
                // either way polling ends without restarting the timer.
                if (m_jobCompleted)
                {
                    return;
                }

                m_timer.Start();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        #endregion
    }
}
