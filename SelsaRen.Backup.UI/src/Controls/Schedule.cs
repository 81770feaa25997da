/*
 * Holds the ScheduleInfo chosen in ScheduleWizardForm and exposes it only while "Run on a
 * schedule" is checked. The link opens the wizard with the current schedule, InstanceName and
 * JobId. On OK the setter stores the result and updates the radio buttons and the link text.
 * ValidateData rejects schedule mode without a schedule.
 */
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Forms;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>
    /// When a wizard's job runs: now (no schedule) or on a schedule chosen in the schedule wizard.
    /// </summary>
    public class Schedule : UserControl
    {
        private readonly RadioButton m_now = new RadioButton { Text = "Run now", Checked = true, AutoSize = true, Dock = DockStyle.Top };
        private readonly RadioButton m_scheduled = new RadioButton { Text = "Run on a schedule", AutoSize = true, Dock = DockStyle.Top };
        private readonly LinkLabel m_description = new LinkLabel { Text = "Choose the schedule...", AutoSize = true, Dock = DockStyle.Top };
        /// <summary>
        /// Kept while "Run now" is checked, so switching back restores the earlier choice.
        /// </summary>
        private ScheduleInfo m_scheduleInfo;

        public Schedule()
        {
            m_description.LinkClicked += (sender, e) => ChooseSchedule();
            Controls.Add(m_description);
            Controls.Add(m_scheduled);
            Controls.Add(m_now);
        }

        public string InstanceName { get; set; }

        public int JobId { get; set; }

        /// <summary>The chosen schedule; null when the job runs now.</summary>
        public ScheduleInfo ScheduleInfo
        {
            // Null whenever "Run now" is checked, even after a schedule was chosen.
            get => m_scheduled.Checked ? m_scheduleInfo : null;
            set
            {
                m_scheduleInfo = value;
                m_scheduled.Checked = value != null;
                m_now.Checked = value == null;
                m_description.Text = value?.Description ?? "Choose the schedule...";
            }
        }

        /// <summary>Switches to "on a schedule", as when the wizard was opened from the schedules.</summary>
        public void SelectSchedule()
        {
            // No schedule may be chosen yet, so ValidateData fails until one is picked.
            m_scheduled.Checked = true;
        }

        public bool ValidateData()
        {
            if (m_scheduled.Checked && m_scheduleInfo == null)
            {
                MetroMessage.Info(ParentForm, Properties.Strings.ScheduleMustBeProvided);
                return false;
            }
            return true;
        }

        private void ChooseSchedule()
        {
            // InstanceName and JobId must be set before the link is clicked, since they are passed
            // to the wizard here.
            var form = new ScheduleWizardForm(m_scheduleInfo) { InstanceName = InstanceName, jobId = JobId };
            // Any result other than OK keeps the previous schedule.
            if (form.ShowDialog(this) == DialogResult.OK)
                ScheduleInfo = form.Schedule;
        }
    }
}
