/*
 * Projects backup runs within the next 30 days as windows measured in days from now, checks the
 * wizard's inputs, and draws the calendar's day cells. GetAllIntervals does this for the other
 * jobs on the same instance as the job being edited, and GetSelectedIntervals does it for the
 * schedule being edited. Both write the shared duration and endDate fields. Both also reset and
 * step the static cursor Shared.DailySchedule.dateNow, so one call's projection is rebuilt from
 * scratch by the next. ValidateData shows a message for the first invalid input it finds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Calendar;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Backup jobs schedule wizard form
    /// </summary>
    public partial class ScheduleWizardForm : XtraForm
    {
        /// <summary>
        /// Returns one window per projected run of every other job on this instance; a job with no
        /// projected run in the range adds nothing.
        /// </summary>
        private List<IntervalInfo> GetAllIntervals()
        {
            var intervals = new List<IntervalInfo>();
            var jobs = XController.Instance.GetJobs();
            TimeSpan sum = new TimeSpan(0);

            foreach (var job in jobs)
            {
                // The newest alert from the last 30 days is taken as the expected run length,
                // assuming GetAlerts returns alerts in date order.
                AlertFilter alertFilter = new AlertFilter();
                alertFilter.LastNDays = 30;
                alertFilter.JobInfoId = job.Id;
                var lastAlert = XController.Instance.GetAlerts(alertFilter).LastOrDefault();

                // With no alert or no recorded duration this becomes 0, and the next line raises
                // any value below intervalGap up to intervalGap, so every window has at least that
                // width.
                duration = lastAlert?.Duration?.TotalDays ?? 0;
                duration = duration < intervalGap ? intervalGap : duration;

                // The job being edited is skipped here because GetSelectedIntervals covers it, and
                // jobs on other instances cannot collide with this one.
                if (job.Id != jobId && job.InstanceAddress.ToString() == InstanceName)
                {
                    // Any schedule that is not one-time is treated as a RecurringSchedule.
                    if (job.Schedule is OneTimeSchedule)
                    {
                        var interval = new IntervalInfo();
                        var oneTimeSchedule = job.Schedule as OneTimeSchedule; 
                        // Offsets are in days rounded to six places; a run 36 hours ahead gives
                        // StartInterval 1.5 and FinishInterval 1.5 plus duration. A run in the
                        // past gives a negative offset.
                        interval.StartInterval = Math.Round((oneTimeSchedule.OccursOn - DateTime.Now).TotalDays, 6);
                        interval.FinishInterval = Math.Round(interval.StartInterval + duration, 6);
                        interval.Instance = job.InstanceAddress.ToString();

                        intervals.Add(interval);
                    }
                    else
                    {
                        var recurringSchedule = job.Schedule as RecurringSchedule;
                        // The daily end time is used if set, otherwise the single daily run time;
                        // only its hour, minute and second are read.
                        var recurringOccurance = recurringSchedule.DailyOccurance.EndAtTime != null ? recurringSchedule.DailyOccurance.EndAtTime : 
                                                 recurringSchedule.DailyOccurance.OnceAt;
                        // A missing end date, or one more than 30 days away, is capped at now plus
                        // 30 days, and the next line sets its time of day to the occurrence time.
                        // For example, an end date next Tuesday at midnight with OnceAt 02:30
                        // becomes next Tuesday at 02:30.
                        endDate = recurringSchedule.Duration.EndDate is null || recurringSchedule.Duration.EndDate > DateTime.Now.AddDays(30) ? DateTime.Now.AddDays(30) : (DateTime)recurringSchedule.Duration.EndDate;
                        endDate = endDate.Date.Add(new TimeSpan(recurringOccurance.Hour, recurringOccurance.Minute, recurringOccurance.Second));

                        // Shared.DailySchedule.dateNow is a static cursor shared with
                        // GetSelectedIntervals. It is reset to now for each job, and this loop then
                        // advances it by each GetNextInterval step, so projection starts from the
                        // present. The loop stops once the cursor is within 0.1 hours (6 minutes)
                        // of endDate.
                        Shared.DailySchedule.dateNow = DateTime.Now;
                        while (endDate >= Shared.DailySchedule.dateNow.AddHours(0.1))
                        {
                            // A schedule whose end date passes within the range has no next run there.
                            try { sum = job.Schedule.GetNextInterval(); } catch (InvalidOperationException) { break; }
                            Shared.DailySchedule.dateNow = Shared.DailySchedule.dateNow + sum;

                            // A step can overshoot endDate by up to the last interval, so only
                            // runs on or before endDate are recorded.
                            if (Shared.DailySchedule.dateNow <= endDate)
                            {
                                var interval = new IntervalInfo();
                                interval.StartInterval = Math.Round((Shared.DailySchedule.dateNow - DateTime.Now).TotalDays, 6);
                                interval.FinishInterval = Math.Round(interval.StartInterval + duration, 6);
                                interval.Instance = job.InstanceAddress.ToString();

                                intervals.Add(interval);
                            }
                        }
                    }
                }
            }
            return intervals;
        }

        /// <summary>
        /// Builds the same windows for the schedule in m_schedule. Alerts are looked up by jobId,
        /// so a job with no past runs gets the intervalGap width.
        /// </summary>
        private List<IntervalInfo> GetSelectedIntervals()
        {
            var intervals = new List<IntervalInfo>();
            TimeSpan sum = new TimeSpan(0);

            AlertFilter alertFilter = new AlertFilter();
            alertFilter.LastNDays = 30;
            alertFilter.JobInfoId = jobId;
            var lastAlert = XController.Instance.GetAlerts(alertFilter).LastOrDefault();
            duration = lastAlert?.Duration?.TotalDays ?? 0;
            duration = duration < intervalGap ? intervalGap : duration;

            if (m_schedule is OneTimeSchedule)
            {
                var interval = new IntervalInfo();
                // For a one-time schedule endDate is set to now rather than to the 30-day limit.
                endDate = DateTime.Now;
                var oneTimeSchedule = m_schedule as OneTimeSchedule;
                interval.StartInterval = Math.Round((oneTimeSchedule.OccursOn - DateTime.Now).TotalDays, 6);
                interval.FinishInterval = Math.Round(interval.StartInterval + duration, 6);
                // Windows are tagged with InstanceName so they can be matched against those from
                // GetAllIntervals for the same instance.
                interval.Instance = InstanceName;

                intervals.Add(interval);
            }
            else
            {
                var recurringSchedule = m_schedule as RecurringSchedule;
                var recurringOccurance = recurringSchedule.DailyOccurance.EndAtTime != null ? recurringSchedule.DailyOccurance.EndAtTime :
                                         recurringSchedule.DailyOccurance.OnceAt;
                // Same 30-day cap and time-of-day adjustment as in GetAllIntervals.
                endDate = recurringSchedule.Duration.EndDate is null || recurringSchedule.Duration.EndDate > DateTime.Now.AddDays(30) ? DateTime.Now.AddDays(30) : (DateTime)recurringSchedule.Duration.EndDate;
                endDate = endDate.Date.Add(new TimeSpan(recurringOccurance.Hour, recurringOccurance.Minute, recurringOccurance.Second));
                // The cursor is reset here as well, so any position left over from GetAllIntervals
                // does not shift this projection.
                Shared.DailySchedule.dateNow = DateTime.Now;
                
                while (endDate >= Shared.DailySchedule.dateNow.AddHours(0.1))
                {
                    // A schedule whose end date passes within the range has no next run there.
                    try { sum = m_schedule.GetNextInterval(); } catch (InvalidOperationException) { break; }
                    Shared.DailySchedule.dateNow = Shared.DailySchedule.dateNow + sum;

                    if (Shared.DailySchedule.dateNow <= endDate)
                    {
                        var interval = new IntervalInfo();
                        interval.StartInterval = Math.Round((Shared.DailySchedule.dateNow - DateTime.Now).TotalDays, 6);
                        interval.FinishInterval = Math.Round(interval.StartInterval + duration, 6);
                        interval.Instance = InstanceName;

                        intervals.Add(interval);
                    }
                }
            }
            return intervals;
        }
        

        #region Methods

        #region Validate data

        /// <summary>
        /// Returns true only when none of the three checks fails; each failure shows one message
        /// and returns at once.
        /// </summary>
        private bool ValidateData()
        {
            // A weekly frequency needs at least one weekday ticked.
            if (rbFrequencyWeekly.Checked && !chkMonday.Checked && !chkTuesday.Checked && !chkWednesday.Checked &&
                !chkThursday.Checked && !chkFriday.Checked && !chkSaturday.Checked && !chkSunday.Checked)
            {
                MetroMessage.Info(this, Strings.AtLeastOneWeekDayMustBeSelected);
                return false;
            }

            if (rbFrequencyDaily.Checked || rbFrequencyWeekly.Checked || rbFrequencyMonthly.Checked)
            {
                // An "every" repeat with both hours and minutes at zero would give no usable
                // interval, so it is rejected for daily, weekly and monthly frequencies alike.
                if (rbDailyEveryTime.Checked && intDailyEveryHours.Value == 0 && intDailyEveryMinutes.Value == 0)
                {
                    MetroMessage.Info(this, Strings.HoursAndMinutesCannotBeBothZero);
                    return false;
                }
            }

            // The start date is compared with the end date only when an end date is in use; equal
            // dates pass.
            if (chkUseEndDate.Checked && durationStartDateCalendarCombo.DateTime > durationEndDateCalendarCombo.DateTime)
            {
                MetroMessage.Info(this, Strings.ScheduleDurationEndDateStartDate);
                return false;
            }

            return true;
        }
        #endregion
        #endregion
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and reports Cancel to the caller.
            DialogResult = DialogResult.Cancel;
        }
        #region Events handling region
        /// <summary>
        /// Saturdays and Sundays are drawn by hand in a red tone. Other days are left for the
        /// calendar's default drawing.
        /// </summary>
        private void occursOnCalendarCombo_DrawItem(object sender, CustomDrawDayNumberCellEventArgs e)
        {
            if (e.Date.DayOfWeek == DayOfWeek.Saturday || e.Date.DayOfWeek == DayOfWeek.Sunday)
            {
                SolidBrush brush = new SolidBrush(Color.FromArgb(192, 80, 77));
                StringFormat dayNumberFormat = new StringFormat();
                dayNumberFormat.Alignment = StringAlignment.Center;
                dayNumberFormat.LineAlignment = StringAlignment.Center;
                // The day number is centred in the cell in both directions, using the cell's own
                // font.
                e.Graphics.DrawString(e.Date.Day.ToString(), e.Style.Font, brush, e.Bounds, dayNumberFormat);
                // Marking the event handled stops the default drawing from painting over the
                // custom text.
                e.Handled = true;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not during finalization, before
            // the base form cleans up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
