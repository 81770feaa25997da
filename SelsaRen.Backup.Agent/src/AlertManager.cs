/*
 * Keeps job alerts that could not be written to the central repository in an in-memory queue,
 * mirrors that queue to an encrypted file in the agent folder, and retries the alerts every 30
 * seconds. Sync reloads the queue from the file and replaces the retry timer. RaiseAlert tries the
 * repository first and queues and saves the alert only when that call fails. The timer handler
 * sends queued alerts oldest first, removes each one only after its send succeeds, and rewrites
 * the file after each step so the file follows the queue.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Timers;
using System.Threading.Tasks;
using SelsaRen.Backup.CentralRepositoryDatabase;

namespace SelsaRen.Backup.Agent
{
    public class AlertManager
    {
        /// <summary>
        /// Replaced as a whole by LoadAlerts; otherwise it grows through RaiseAlert and shrinks
        /// through the retry loop.
        /// </summary>
        private ConcurrentQueue<Alert> m_alerts = new ConcurrentQueue<Alert>();
        private Timer m_timer;
        /// <summary>
        /// Serializes the file writes and deletes that SaveAlerts makes from RaiseAlert tasks and
        /// from the timer thread.
        /// </summary>
        private object m_lock = new object();

        /// <summary>
        /// Lazy creates one instance on first access to Instance, and the default Lazy mode makes
        /// that creation thread-safe.
        /// </summary>
        private static readonly Lazy<AlertManager> m_instance =
            new Lazy<AlertManager>(() => { return new AlertManager(); });

        private AlertManager() { }

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static AlertManager Instance
        {
            get
            {
                return m_instance.Value;
            }
        }

        /// <summary>
        /// Alerts path
        /// </summary>
        private string AlertsPath
        {
            get
            {
                return Path.Combine(Utils.AgentFolder, "alerts.dat");
            }
        }

        /// <summary>
        /// Syncs with the agent's settings
        /// </summary>
        public void Sync()
        {
            LoadAlerts();
            SetupAlertTimer();
        }

        /// <summary>
        /// Loads and sets the alerts from file
        /// </summary>
        private void LoadAlerts()
        {
            try
            {
                if (File.Exists(AlertsPath))
                {
                    // An existing file replaces whatever the queue held; a missing file leaves the
                    // current queue as it is. A read error is logged and also leaves the queue
                    // unchanged.
                    m_alerts = new ConcurrentQueue<Alert>(GenericDataContractSerializer.DeserializeEncrypted<Alert>(AlertsPath));
                }
            }
            catch(Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Saves the current set of alerts to the relevant file
        /// </summary>
        private void SaveAlerts()
        {
            try
            {
                lock (m_lock)
                {
                    // An empty queue deletes the file instead of writing an empty one, so the file
                    // exists only while alerts are pending.
                    if (!m_alerts.IsEmpty)
                    {
                        GenericDataContractSerializer.SerializeEncrypted(m_alerts, AlertsPath);
                    }
                    else if (File.Exists(AlertsPath))
                    {
                        File.Delete(AlertsPath);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Raises (saves) the alert
        /// </summary>
        /// <param name="alert">Alert</param>
        public async void RaiseAlert(Alert alert)
        {
            // The repository call runs on a pool thread. Because the method is async void, the
            // caller cannot await it and never sees its exceptions. Any exception from AddAlert,
            // whatever its type, sends the alert to the retry queue.
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    MainManager.Instance.CentralRepository.AddAlert(alert);
                }
                catch
                {
                    m_alerts.Enqueue(alert);
                    SaveAlerts();
                }
            });
        }

        /// <summary>
        /// Raises all pending alerts
        /// </summary>
        private void RaiseAllPendingAlerts()
        {
            if (m_alerts.IsEmpty)
            {
                return;
            }

            // The head is peeked before the send and dequeued only after it, so if AddAlert
            // throws, the alert stays first and the loop stops at that failure. Example: with
            // queue A,B, A is sent, dequeued and the file is rewritten holding B. If B then fails,
            // the loop breaks and B is retried on the next 30-second tick.
            do
            {
                try
                {
                    Alert alert;

                    if (m_alerts.TryPeek(out alert))
                    {
                        MainManager.Instance.CentralRepository.AddAlert(alert);
                        m_alerts.TryDequeue(out alert);
                    }

                    SaveAlerts();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                    break;
                }
            } while (!m_alerts.IsEmpty);
        }

        /// <summary>
        /// Starts the alert manager's timer
        /// </summary>
        private void SetupAlertTimer()
        {
            // Stopping the old timer before it is replaced keeps a repeated Sync from leaving two
            // timers firing.
            if (m_timer != null)
            {
                m_timer.Stop();
            }

            m_timer = new Timer();
            m_timer.AutoReset = true;
            // With AutoReset the tick repeats every 30 000 ms. Elapsed runs on pool threads, so a
            // slow tick can overlap the next one.
            m_timer.Interval = TimeSpan.FromSeconds(30).TotalMilliseconds;
            m_timer.Elapsed += (sender, e) =>
            {
                RaiseAllPendingAlerts();
            };

            m_timer.Start();
        }
    }
}
