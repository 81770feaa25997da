/*
 * Keeps an in-memory list of alerts fetched from XController with the current filter. The list is
 * refreshed on a background task when monitoring starts, when the filter changes, and every 10
 * seconds from a timer. Timer refreshes take the new list only when it has grown, and may then
 * play a sound, while other refreshes always replace it. Subscribers to OnNewAlerts then read
 * Alerts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using SelsaRen.Common.Logging;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI;
using System.Threading.Tasks;
using System.Media;

namespace SelsaRen.Backup.UI.Classes
{
    public class AlertMonitor
    {
        private static object m_lock = new object();
        /// <summary>
        /// The monitor is created on first access to Instance, and Lazy makes that creation happen
        /// once even if several threads read Instance together.
        /// </summary>
        private static readonly Lazy<AlertMonitor> m_instance = new Lazy<AlertMonitor>(() => new AlertMonitor());

        Timer m_timer = new Timer();
        AlertFilter m_currentFilter;

        bool m_refreshing;
        SoundPlayer m_soundPlayer;

        public static AlertMonitor Instance
        {
            get
            {
                return m_instance.Value;
            }
        }

        public List<Alert> Alerts { get; private set; }

        public AlertFilter Filter
        {
            get
            {
                return this.m_currentFilter;
            }

            set
            {
                // A null filter is ignored, so the previous filter stays and no refresh runs.
                if (value == null)
                    return;

                this.m_currentFilter = value;
                ApplyFilter();
            }
        }

        public bool PlaySounds { get; set; }

        public AlertMonitor()
        {
            // The starting filter covers the last FilterDays days taken from saved settings.
            m_currentFilter = new AlertFilter { LastNDays = Settings.Default.FilterDays };
            Alerts = new List<Alert>();
            m_timer.Interval = TimeSpan.FromSeconds(10).TotalMilliseconds;
            m_timer.Elapsed += m_timer_Elapsed;

            m_soundPlayer = new SoundPlayer();
        }

        public async Task RefreshAlerts(bool autoRefresh = false)
        {
            await Task.Run(() =>
            {
                try
                {
                    lock (m_lock)
                    {
                        if (m_refreshing)
                            return;

                        m_refreshing = true;

                        var newAlerts = XController.Instance.GetAlerts(m_currentFilter);
                        // On a timer refresh the new list is taken only when it grew. Holding 5
                        // alerts and fetching 7 plays the sound if enabled and replaces the list,
                        // while fetching 5 or 3 leaves Alerts and subscribers untouched.
                        if (autoRefresh)
                        {
                            if (newAlerts.Count > Alerts.Count)
                            {
                                if (PlaySounds)
                                    m_soundPlayer.Play();

                                autoRefresh = false;
                            }
                        }

                        if (autoRefresh == false)
                        {
                            Alerts = newAlerts;
                            if (OnNewAlerts != null)
                                OnNewAlerts();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures from fetching or from subscribers are logged here rather than
                    // passed back to the awaiting callers.
                    Logger.Exception(e);
                }
                finally
                {
                    m_refreshing = false;
                }
            });
        }

        /// <summary>
        /// Restarts the 10-second timer and runs one immediate full refresh, so Alerts is replaced
        /// even if the new list is shorter.
        /// </summary>
        public async void Start()
        {
            if (m_timer.Enabled)
                m_timer.Stop();
            m_timer.Start();
            await RefreshAlerts();
        }

        public void Stop()
        {
            m_timer.Stop();
        }

        /// <summary>
        /// Triggered when new alerts are received
        /// Subscribing to this event all the alerts are obtained
        /// </summary>
        public event Action OnNewAlerts;

        async void m_timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            await RefreshAlerts(true);
        }

        async void ApplyFilter()
        {
            await RefreshAlerts();
        }
    }
}
