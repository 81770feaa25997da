/*
 * Wraps one job definition with a timer that runs the job at the time its schedule gives next, and
 * tracks the current run as a task. A run starts from the timer or from a manual call. It executes
 * the command on the pool, reports status and an alert, and is waited for; the timer is then armed
 * for the next interval unless the schedule was cancelled in the meantime. SetNextSchedule calls
 * CancelSchedule first, which detaches the handler, so the timer holds at most one Elapsed
 * subscription. m_lock guards only the check-and-start of a run.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using System.Timers;

namespace SelsaRen.Backup.Agent
{
    public class Job
    {
        #region Private members
        /// <summary>
        /// Null until the first run; afterwards it holds the last started task, and InProgress
        /// reflects only that task.
        /// </summary>
        private Task m_workerTask;
        /// <summary>
        /// Set by CancelSchedule during a run and read by Execute after the run to skip
        /// rescheduling; cleared in SetNextSchedule.
        /// </summary>
        private bool m_cancelledWhileRunning;
        private readonly object m_lock = new object();
        /// <summary>
        /// One timer is reused for every schedule, and each run re-arms it with a fresh interval
        /// through SetNextSchedule.
        /// </summary>
        private Timer m_timer = new Timer();
        private JobResult m_result;
        private DateTime m_startTime = DateTime.Now;
        private DateTime m_endTime = DateTime.Now;
        #endregion

        #region Constructor
        public Job(JobInfo jobInfo)
        {
            JobInfo = jobInfo;
            // The timer is armed at construction, so a job with a positive next interval is live
            // as soon as it is created.
            SetNextSchedule();
        }
        #endregion

        #region Public properties
        public JobInfo JobInfo { get; private set; }
        #endregion

        #region Public methods
        /// <summary>
        /// Chesks whether the job is running
        /// </summary>
        public bool InProgress
        {
            get
            {
                // A task that was created but has not started yet also counts as in progress.
                return m_workerTask != null && !m_workerTask.IsCompleted;
            }
        }

        /// <summary>
        /// Stops the timer and detaches its handler, and when a run is active also waits for it, so
        /// the job does not fire again afterwards.
        /// </summary>
        public void CancelSchedule()
        {
            try
            { 
                m_timer.Stop();
                m_timer.Elapsed -= m_timer_Elapsed;

                if (InProgress)
                {
                    // Blocks until a running execution finishes; that execution then sets no next
                    // schedule, as the job was cancelled while it ran (Sync or Stop drop it).
                    m_cancelledWhileRunning = true;
                    m_workerTask.Wait();
                }
            }
            catch(Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Executes the current job (used when user starts the job manually)
        /// </summary>
        public void Execute()
        {
            // The task is created unstarted so that it can be started under the lock, and only
            // when no other run is active.
            Task task = new Task(() =>
            {
                OnStarted();
                SqlConnectionInfo info = null;

                try
                {
                   info = ConnectionManager.Instance.Connections[JobInfo.InstanceAddress];
                    
                    // A disabled job still goes through OnStarted and OnCompleted, so it reports a
                    // Skip alert with a fixed message instead of running the command.
                    if(JobInfo.Enabled == false)
                    {
                        //if job is not enabled skip
                        m_result = JobResult.Skip;
                        JobInfo.Command.Message = "This job is skipped because it is disabled";
                    }
                    else
                    {
                        //execute job if is enabled
                        m_result = JobInfo.Command.Execute(info, null);
                    }
                }
                catch (Exception ex)
                {
                    // After an exception m_result keeps the Failure set by OnStarted, and the
                    // alert message is the command's Message, not the exception text.
                    Logger.Exception(ex);
                }
                finally
                {
                    // info is null when the instance lookup threw, and in that case the alert's
                    // user is null.
                    OnCompleted(info?.SqlParameters.LoginInfo.Login);
                }
            });

            lock (m_lock)
            {
                if (InProgress)
                {
                    // A second call while a run is active returns at once, without waiting or
                    // rescheduling.
                    return;
                }

                m_workerTask = task;
                task.Start();
            }

            // Blocks the caller, whether the timer thread or RunJobNow, until the run ends. The
            // next interval is requested only after the run has finished.
            task.Wait();
            if (!m_cancelledWhileRunning)
                SetNextSchedule();
        }

        /// <summary>
        /// Event handler when the job starts
        /// </summary>
        private void OnStarted()
        {
            // The result is reset for each run, so a Success left from an earlier run cannot carry
            // into a run that throws.
            m_result = JobResult.Failure;
            m_startTime = DateTime.Now;
            UIServiceController.UpdateJobStatus(JobInfo.Id, JobStatus.InProgress);
        }

        /// <summary>
        /// Event handler when the job is finished
        /// </summary>
        /// <param name="result">Action result</param>
        private void OnCompleted(string username)
        {
            m_endTime = DateTime.Now;

            try
            {
                UIServiceController.UpdateJobStatus(JobInfo.Id, JobStatus.Stopped);

                Alert alert = new Alert()
                {
                    Database = JobInfo.Command.DatabaseName,
                    Action = JobInfo.Command.Action,
                    ServerInstance = JobInfo.Command.ServerInstance,
                    Time = m_startTime,
                    User = username,
                    JobId = JobInfo.Id,
                    Result = m_result,
                    Message = m_result == JobResult.Success ? string.Empty : JobInfo.Command.Message,
                    Duration = m_endTime - m_startTime
                };

                // Both calls are async void and not awaited, so this method returns before the
                // alert is stored or the mail is sent.
                AlertManager.Instance.RaiseAlert(alert);
                EmailManager.Instance.SendMailNotification(alert, JobInfo.Notification);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        private void m_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Execute();
        }

        private void SetNextSchedule()
        {
            CancelSchedule();
            // The flag is cleared after CancelSchedule, so a cancellation seen there does not
            // block the schedule being set now.
            m_cancelledWhileRunning = false;

            try
            {
                if (JobInfo.Schedule == null)
                {
                    return;
                }

                TimeSpan interval = JobInfo.Schedule.GetNextInterval();
                // A zero or negative interval leaves the timer stopped, and the job then runs only
                // when started by hand.
                if (interval > TimeSpan.Zero)
                {
                    m_timer.Interval = interval.TotalMilliseconds;
                    m_timer.Elapsed += m_timer_Elapsed;
                    m_timer.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // If arming fails, the schedule is cancelled again so the timer does not stay
                // partly set.
                CancelSchedule();
            }
        }
        #endregion
    }
}
