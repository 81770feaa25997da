/*
 * Lets the user build a one-time, daily, weekly or monthly backup schedule and returns it as a
 * ScheduleInfo through the Schedule property. Loading goes from the Schedule setter or the Shown
 * event into UpdateUI, which picks the matching SetSchedule overload and copies the schedule's
 * values into the editors. Going the other way, each control change calls UpdateSummary, which
 * rebuilds a schedule from the editors through the CreateXxxFromUI methods and shows its
 * Description. The frequency radio handlers switch the navigation page, show or hide the
 * daily-frequency and duration groups, and resize the window. On OK the form checks the next run
 * time and counts overlaps with other intervals before setting DialogResult.
 */
using System;
using System.Windows.Forms;
using SelsaRen.Backup.Shared;
using System.Collections.Generic;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.UI.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// ScheduleWizardForm form
    /// </summary>
    public partial class ScheduleWizardForm : XtraForm
    {
        /// <summary>
        /// Holds the schedule given to the constructor or the Schedule setter. btnOk_Click replaces
        /// it with the schedule built from the editors.
        /// </summary>
        private ScheduleInfo m_schedule;
        private double intervalGap = Settings.Default.IntervalGap;
        private double duration;
        /// <summary>
        /// Read only by btnOk_Click, which uses it to get the day span shown in the overlap
        /// question.
        /// </summary>
        private DateTime endDate;
        private System.ComponentModel.IContainer components;
        private LayoutControl layoutControl1;
        private CheckEdit rbFrequencyMonthly;
        private CheckEdit rbFrequencyWeekly;
        private CheckEdit rbFrequencyDaily;
        private CheckEdit rbFrequencyOnce;
        private LayoutControlGroup layoutControlGroup1;
        private DateEdit occursOnCalendarCombo;
        private SpinEdit everyCountDaysIntegerUpDown;
        private CheckEdit chkWednesday;
        private CheckEdit chkTuesday;
        private CheckEdit chkMonday;
        private SpinEdit everyCountWeeksIntegerUpDown;
        private CheckEdit chkSunday;
        private CheckEdit chkSaturday;
        private CheckEdit chkFriday;
        private CheckEdit chkThursday;
        private SpinEdit everyCountMonthsIntegerUpDown;
        private ComboBoxEdit onMonthWeekDayComboBox;
        private ComboBoxEdit onMonthSegmentComboBox;
        private SpinEdit onMonthDayIntegerUpDown;
        private CheckEdit rbOnMonthSegmentWeekDay;
        private CheckEdit rbOnMonthDay;
        private CheckEdit rbDailyOnceAt;
        private SpinEdit intDailyEveryMinutes;
        private SpinEdit intDailyEveryHours;
        private CheckEdit rbDailyEveryTime;
        private DateEdit dailyOnceAtCalendarCombo;
        private DateEdit dailyEndingAtTimeCalendarCombo;
        private DateEdit dailyStartingAtTimeCalendarCombo;
        private DateEdit durationStartDateCalendarCombo;
        private CheckEdit chkUseEndDate;
        private DateEdit durationEndDateCalendarCombo;
        private LabelControl lblSummary;
        private SimpleButton btnCancel;
        private SimpleButton btnOk;
        private LayoutControlItem layoutControlItem32;
        private LayoutControlItem layoutControlItem33;
        private EmptySpaceItem emptySpaceItem1;
        private EmptySpaceItem emptySpaceItem16;
        private GroupTitle groupTitle4;
        private GroupTitle groupTitle3;
        private GroupTitle groupTitle2;
        private GroupTitle groupTitle1;
        private LayoutControlItem layoutControlItem37;
        private LayoutControlItem layoutControlItem1;
        private LayoutControlItem layoutControlItem2;
        private LayoutControlItem layoutControlItem3;
        private LayoutControlItem layoutControlItem4;
        private LayoutControlItem layoutControlItem21;
        private LayoutControlItem layoutControlItem22;
        private EmptySpaceItem emptySpaceItem2;
        private LayoutControlItem layoutControlItem23;
        private LayoutControlItem layoutControlItem24;
        private LayoutControlItem layoutControlItem25;
        private EmptySpaceItem emptySpaceItem4;
        private LayoutControlItem layoutControlItem27;
        private EmptySpaceItem emptySpaceItem12;
        private LayoutControlItem layoutControlItem26;
        private EmptySpaceItem emptySpaceItem6;
        private LayoutControlItem layoutControlItem31;
        private LayoutControlItem layoutControlItem28;
        private LayoutControlItem layoutControlItem29;
        private LayoutControlItem layoutControlItem30;
        private EmptySpaceItem emptySpaceItem14;
        private EmptySpaceItem emptySpaceItem15;
        private EmptySpaceItem emptySpaceItem5;
        private LayoutControlItem layoutControlItem34;
        private EmptySpaceItem emptySpaceItem9;
        private LayoutControlItem layoutControlItem36;
        private LayoutControlItem layoutControlItem35;
        private EmptySpaceItem emptySpaceItem10;
        private EmptySpaceItem emptySpaceItem11;
        private EmptySpaceItem emptySpaceItem17;
        private EmptySpaceItem emptySpaceItem19;
        private EmptySpaceItem emptySpaceItem20;
        private LayoutControl layoutControl3;
        private LayoutControlGroup layoutControlGroup3;
        private LayoutControl layoutControl4;
        private LayoutControlGroup layoutControlGroup4;
        private LayoutControl layoutControl5;
        private LayoutControlGroup layoutControlGroup5;
        private LayoutControlItem layoutControlItem5;
        private EmptySpaceItem emptySpaceItem21;
        private EmptySpaceItem emptySpaceItem22;
        private LayoutControlItem layoutControlItem6;
        private EmptySpaceItem emptySpaceItem23;
        private SimpleLabelItem simpleLabelItem4;
        private LayoutControl layoutControl2;
        private LayoutControlGroup layoutControlGroup2;
        private NavigationFrame navigationFrequency;
        private NavigationPage pageOnce;
        private NavigationPage pageDaily;
        private LayoutControlItem layoutControlItem7;
        private SimpleLabelItem simpleLabelItem1;
        private LayoutControlItem layoutControlItem8;
        private LayoutControlItem layoutControlItem9;
        private LayoutControlItem layoutControlItem10;
        private LayoutControlItem layoutControlItem11;
        private LayoutControlItem layoutControlItem12;
        private LayoutControlItem layoutControlItem13;
        private LayoutControlItem layoutControlItem14;
        private LayoutControlItem layoutControlItem15;
        private EmptySpaceItem emptySpaceItem7;
        private SimpleLabelItem simpleLabelItem2;
        private LayoutControlItem layoutControlItem16;
        private LayoutControlItem layoutControlItem18;
        private LayoutControlItem layoutControlItem19;
        private LayoutControlItem layoutControlItem17;
        private LayoutControlItem layoutControlItem20;
        private LayoutControlItem layoutControlItem39;
        private NavigationPage pageWeekly;
        private NavigationPage pageMonthly;
        private EmptySpaceItem emptySpaceItem8;
        private SimpleLabelItem simpleLabelItem3;
        private SimpleLabelItem simpleLabelItem5;
        private EmptySpaceItem emptySpaceItem25;
        private EmptySpaceItem emptySpaceItem26;
        private EmptySpaceItem emptySpaceItem3;
        private SimpleLabelItem simpleLabelItem6;
        private EmptySpaceItem emptySpaceItem18;
        private LayoutControlGroup layoutDailyFrequency;
        private LayoutControlGroup layoutDuration;
        private EmptySpaceItem emptySpaceItem24;
        private EmptySpaceItem emptySpaceItem13;
        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private EmptySpaceItem emptySpaceItem27;
        private EmptySpaceItem emptySpaceItem29;
        private EmptySpaceItem emptySpaceItem28;
        private EmptySpaceItem emptySpaceItem30;

        /// <summary>
        /// ScheduleWizardForm constructor
        /// </summary>
        /// <param name="scheduleInfo"></param>
        public ScheduleWizardForm(ScheduleInfo scheduleInfo)
        {
            // Must run before SchedulerInitialization, because that method writes default values
            // into the editors created here.
            InitializeComponent();
            // The editors are not filled from this schedule yet; UpdateUI does that when the form
            // is shown.
            m_schedule = scheduleInfo;
            SchedulerInitialization();

            // In one-time mode, pins the window to the same DPI-scaled 585x310 size that
            // cbOnce_CheckedChanged applies. Setting MaximumSize, MinimumSize and Size together
            // stops the user from resizing it.
            if (rbFrequencyOnce.Checked)
                MaximumSize = MinimumSize = Size = Common.UI.Classes.HighDpi.GetSize(585, 310);
        }

        /// <summary>
        /// Schedule property
        /// </summary>
        public ScheduleInfo Schedule
        {
            get
            {
                return m_schedule;
            }
            set
            {
                // Setting a new schedule repaints every editor and the summary right away through
                // UpdateUI.
                m_schedule = value;
                UpdateUI();
            }
        }

        /// <summary>
        /// job Id
        /// </summary>
        public int jobId { get; set; }

        /// <summary>
        /// Instance name
        /// </summary>
        public string InstanceName { get; set; }

        /// <summary>
        /// Checking the frequency radio selects the mode, and the date is then copied unchanged
        /// into the one-time editor.
        /// </summary>
        private void SetSchedule(OneTimeSchedule schedule)
        {
            rbFrequencyOnce.Checked = true;
            occursOnCalendarCombo.DateTime = schedule.OccursOn;
        }

        private void SetSchedule(DailySchedule schedule)
        {
            rbFrequencyDaily.Checked = true;
            everyCountDaysIntegerUpDown.Value = schedule.EveryCountDays;
            SetDailyOccurance(schedule.DailyOccurance);
            SetScheduleDuration(schedule.Duration);
        }

        /// <summary>
        /// Checks one box for each flag set in EveryWeekOnDays and leaves the boxes of unset days
        /// as they are. For example, Monday|Friday checks only chkMonday and chkFriday.
        /// </summary>
        private void SetSchedule(WeeklySchedule schedule)
        {
            rbFrequencyWeekly.Checked = true;
            everyCountWeeksIntegerUpDown.Value = schedule.EveryCountWeeks;

            if (schedule.EveryWeekOnDays.HasFlag(WeekDay.Monday))
                chkMonday.Checked = true;

            if (schedule.EveryWeekOnDays.HasFlag(WeekDay.Tuesday))
                chkTuesday.Checked = true;

            if (schedule.EveryWeekOnDays.HasFlag(WeekDay.Wednesday))
                chkWednesday.Checked = true;

            if (schedule.EveryWeekOnDays.HasFlag(WeekDay.Thursday))
                chkThursday.Checked = true;

            if (schedule.EveryWeekOnDays.HasFlag(WeekDay.Friday))
                chkFriday.Checked = true;

            if (schedule.EveryWeekOnDays.HasFlag(WeekDay.Saturday))
                chkSaturday.Checked = true;

            if (schedule.EveryWeekOnDays.HasFlag(WeekDay.Sunday))
                chkSunday.Checked = true;

            SetDailyOccurance(schedule.DailyOccurance);
            SetScheduleDuration(schedule.Duration);
        }

        private void SetSchedule(MonthlySchedule schedule)
        {
            rbFrequencyMonthly.Checked = true;
            everyCountMonthsIntegerUpDown.Value = schedule.EveryCountMonths;

            // Both month radios are set explicitly in each branch, so the two options never end up
            // checked together. The segment and weekday combos are set by index, using the
            // enum-to-index helpers.
            if (schedule.Type == MonthlySheduleType.Day)
            {
                rbOnMonthDay.Checked = true;
                rbOnMonthSegmentWeekDay.Checked = false;
                onMonthDayIntegerUpDown.Value = schedule.OnMonthDay;
            }
            else
            {
                rbOnMonthDay.Checked = false;
                rbOnMonthSegmentWeekDay.Checked = true;
                onMonthSegmentComboBox.SelectedIndex = MonthlySegmentEnumExtension.IndexOf(schedule.OnMonthSegment);
                onMonthWeekDayComboBox.SelectedIndex = WeekDayEnumExtension.IndexOf(schedule.OnMonthWeekDay);
            }

            SetDailyOccurance(schedule.DailyOccurance);
            SetScheduleDuration(schedule.Duration);
        }

        /// <summary>
        /// Copies a DailyOccurance into either the once-at editor or the every-N editors, depending
        /// on its Type.
        /// </summary>
        private void SetDailyOccurance(DailyOccurance dailyOccurance)
        {
            if (dailyOccurance.Type == DailyOccuranceType.OnceAt)
            {
                rbDailyOnceAt.Checked = true;
                // Only the hour, minute and second are kept, placed on today's date, because the
                // DateEdit needs a full DateTime. CreateDailyOccuranceFromUI reads back only
                // TimeOfDay.
                dailyOnceAtCalendarCombo.DateTime = DateTime.Now.Date +
                                                    new TimeSpan(dailyOccurance.OnceAt.Hour,
                                                        dailyOccurance.OnceAt.Minute, dailyOccurance.OnceAt.Second);
            }
            else
            {
                rbDailyEveryTime.Checked = true;

                // The repeat interval is split into the hours and minutes spin editors, so any
                // seconds part of the Time is not shown.
                Time time = dailyOccurance.EveryCountTime;

                intDailyEveryHours.Value = time.Hour;
                intDailyEveryMinutes.Value = time.Minute;
                dailyStartingAtTimeCalendarCombo.DateTime = DateTime.Today + dailyOccurance.StartAtTime.ToTimeSpan();
                dailyEndingAtTimeCalendarCombo.DateTime = DateTime.Today + dailyOccurance.EndAtTime.ToTimeSpan();
            }
        }

        /// <summary>
        /// When there is no end date, the box is unchecked and the end-date editor keeps whatever
        /// value it had before (the current time set in SchedulerInitialization).
        /// </summary>
        private void SetScheduleDuration(Duration scheduleDuration)
        {
            durationStartDateCalendarCombo.DateTime = scheduleDuration.StartDate;

            if (scheduleDuration.EndDate.HasValue)
            {
                chkUseEndDate.Checked = true;
                durationEndDateCalendarCombo.DateTime = scheduleDuration.EndDate.Value;
            }
            else
            {
                chkUseEndDate.Checked = false;
            }
        }

        /// <summary>
        /// Builds a fresh schedule from the current editor state on every call and shows only its
        /// Description. m_schedule is not changed here.
        /// </summary>
        private void UpdateSummary()
        {
            ScheduleInfo schedule = CreateScheduleFromUI();
            lblSummary.Text = schedule.Description;
        }

        /// <summary>
        /// The radios are tested in a fixed order and the first checked one decides the schedule
        /// type. If none is checked, null is returned.
        /// </summary>
        private ScheduleInfo CreateScheduleFromUI()
        {
            if (rbFrequencyOnce.Checked)
                return CreateOneTimeScheduleFromUI();
            if (rbFrequencyDaily.Checked)
                return CreateDailyScheduleFromUI();
            if (rbFrequencyWeekly.Checked)
                return CreateWeeklyScheduleFromUI();
            if (rbFrequencyMonthly.Checked)
                return CreateMonthlyScheduleFromUI();
            return null;
        }

        private ScheduleInfo CreateOneTimeScheduleFromUI()
        {
            return new OneTimeSchedule(occursOnCalendarCombo.DateTime);
        }

        private ScheduleInfo CreateDailyScheduleFromUI()
        {
            // Spin editor values are decimals, and the int casts drop any fractional part.
            return new DailySchedule((int)everyCountDaysIntegerUpDown.Value, CreateDailyOccuranceFromUI(),
                CreateDurationFromUI());
        }

        private ScheduleInfo CreateWeeklyScheduleFromUI()
        {
            // Builds the flag set by OR-ing one flag per checked box. For example, Tuesday and
            // Thursday checked gives Tuesday|Thursday, and no box checked gives WeekDay.None.
            WeekDay weekDays = WeekDay.None;
            if (chkMonday.Checked) weekDays |= WeekDay.Monday;
            if (chkTuesday.Checked) weekDays |= WeekDay.Tuesday;
            if (chkWednesday.Checked) weekDays |= WeekDay.Wednesday;
            if (chkThursday.Checked) weekDays |= WeekDay.Thursday;
            if (chkFriday.Checked) weekDays |= WeekDay.Friday;
            if (chkSaturday.Checked) weekDays |= WeekDay.Saturday;
            if (chkSunday.Checked) weekDays |= WeekDay.Sunday;

            return new WeeklySchedule((int)everyCountWeeksIntegerUpDown.Value, weekDays, CreateDailyOccuranceFromUI(),
                CreateDurationFromUI());
        }

        private ScheduleInfo CreateMonthlyScheduleFromUI()
        {
            ScheduleInfo schedule = null;
            if (rbOnMonthDay.Checked)
            {
                schedule = new MonthlySchedule((int)onMonthDayIntegerUpDown.Value, (int)everyCountMonthsIntegerUpDown.Value, CreateDailyOccuranceFromUI(), CreateDurationFromUI());
            }
            else
            {
                // Parses the combo's displayed text, so each item text must match a MonthlySegment
                // member name. Enum.Parse throws ArgumentException on text that does not match.
                MonthlySegment monthlySegment =
                    (MonthlySegment)Enum.Parse(typeof(MonthlySegment), onMonthSegmentComboBox.Text);

                // Only the first three characters of the weekday text are parsed as a WeekDay
                // name, while SetSchedule(MonthlySchedule) sets this combo by index. The item
                // order and the item texts must therefore both agree with the enum.
                WeekDay weekDay = (WeekDay)Enum.Parse(typeof(WeekDay), onMonthWeekDayComboBox.Text.Substring(0, 3));

                schedule = new MonthlySchedule(monthlySegment, weekDay, (int)everyCountMonthsIntegerUpDown.Value,
                    CreateDailyOccuranceFromUI(), CreateDurationFromUI());
            }

            return schedule;
        }

        private DailyOccurance CreateDailyOccuranceFromUI()
        {
            DailyOccurance dailyOccurance = null;

            if (rbDailyOnceAt.Checked)
            {
                // Only the time of day is used; the date part of the editor is ignored.
                dailyOccurance = new DailyOccurance(new Time(dailyOnceAtCalendarCombo.DateTime.TimeOfDay));
            }
            else
            {
                // The repeat interval always has zero seconds. For example, 1 hour and 30 minutes
                // gives Time(1, 30, 0).
                Time everyCountTime = new Time((int)intDailyEveryHours.Value, (int)intDailyEveryMinutes.Value, 0);
                Time startAtTime = new Time(dailyStartingAtTimeCalendarCombo.DateTime.TimeOfDay);
                Time endAtTime = new Time(dailyEndingAtTimeCalendarCombo.DateTime.TimeOfDay);
                dailyOccurance = new DailyOccurance(everyCountTime, startAtTime, endAtTime);
            }


            return dailyOccurance;
        }

        private Duration CreateDurationFromUI()
        {
            Duration duration = null;
            // An unchecked box passes a null end date, which makes the duration open-ended; the
            // end-date editor's value is then ignored.
            if (chkUseEndDate.Checked)
            {
                duration = new Duration(durationStartDateCalendarCombo.DateTime, durationEndDateCalendarCombo.DateTime);
            }
            else
            {
                duration = new Duration(durationStartDateCalendarCombo.DateTime, null);
            }

            return duration;
        }

        private void UpdateUI()
        {
            // A null schedule falls back to a one-time run at the current time, so the editors
            // always show some mode.
            var schedule = m_schedule ?? new OneTimeSchedule(DateTime.Now);

            // A schedule that matches none of the four types leaves the editors unchanged, but the
            // summary is still refreshed below.
            if (schedule is OneTimeSchedule)
            {
                OneTimeSchedule oneTimeSchedule = schedule as OneTimeSchedule;
                SetSchedule(oneTimeSchedule);
            }
            else if (schedule is DailySchedule)
            {
                DailySchedule dailySchedule = schedule as DailySchedule;
                SetSchedule(dailySchedule);
            }
            else if (schedule is WeeklySchedule)
            {
                WeeklySchedule weeklySchedule = schedule as WeeklySchedule;
                SetSchedule(weeklySchedule);
            }
            else if (schedule is MonthlySchedule)
            {
                MonthlySchedule monthlySchedule = schedule as MonthlySchedule;
                SetSchedule(monthlySchedule);
            }

            UpdateSummary();
        }

        private void cbUseEndDate_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSummary();
        }

        /// <summary>
        /// Sets defaults before any schedule is loaded: once-at midnight, a daily window from 00:00
        /// to 23:59, and start and end dates of now. The one-time page is selected and the
        /// recurring-only groups are hidden to match.
        /// </summary>
        private void SchedulerInitialization()
        {
            occursOnCalendarCombo.DateTime = DateTime.Now;
            dailyOnceAtCalendarCombo.DateTime = DateTime.Today;
            dailyStartingAtTimeCalendarCombo.DateTime = DateTime.Today;
            dailyEndingAtTimeCalendarCombo.DateTime = DateTime.Today.AddHours(23).AddMinutes(59);
            durationStartDateCalendarCombo.DateTime = DateTime.Now;
            durationEndDateCalendarCombo.DateTime = DateTime.Now;
            navigationFrequency.SelectedPage = pageOnce;
            layoutDailyFrequency.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutDuration.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        }

        /// <summary>
        /// A one-time schedule has no daily frequency and no duration, so both groups are hidden
        /// and the window shrinks to the compact DPI-scaled 585x310.
        /// </summary>
        private void cbOnce_CheckedChanged(object sender, EventArgs e)
        {
            navigationFrequency.SelectedPage = pageOnce;

            layoutDailyFrequency.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            layoutDuration.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            UpdateSummary();

            MaximumSize = MinimumSize = Size =  Common.UI.Classes.HighDpi.GetSize(585, 310);
        }

        /// <summary>
        /// The daily, weekly and monthly modes share the taller 585x500 window and show both
        /// groups; the only difference between them is which navigation page is selected.
        /// </summary>
        private void cbDaily_CheckedChanged(object sender, EventArgs e)
        {
            MaximumSize = MinimumSize = Size = Common.UI.Classes.HighDpi.GetSize(585, 500);
            navigationFrequency.SelectedPage = pageDaily;
            layoutDailyFrequency.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutDuration.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            UpdateSummary();
        }

        /// <summary>
        /// Same layout as daily mode, showing the weekly page with its day checkboxes.
        /// </summary>
        private void cbWeekly_CheckedChanged(object sender, EventArgs e)
        {
            MaximumSize = MinimumSize = Size = Common.UI.Classes.HighDpi.GetSize(585, 500);
            navigationFrequency.SelectedPage = pageWeekly;
            layoutDailyFrequency.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutDuration.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            UpdateSummary();
        }

        /// <summary>
        /// Same layout as daily mode, showing the monthly page with its day and segment options.
        /// </summary>
        private void cbMonthly_CheckedChanged(object sender, EventArgs e)
        {
            MaximumSize = MinimumSize = Size = Common.UI.Classes.HighDpi.GetSize(585, 500);
            navigationFrequency.SelectedPage = pageMonthly;
            layoutDailyFrequency.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            layoutDuration.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            UpdateSummary();
        }

        /// <summary>
        /// Application.DoEvents processes pending window messages before UpdateUI fills the editors
        /// from m_schedule.
        /// </summary>
        private void ScheduleWizardForm_Shown(object sender, EventArgs e)
        {
            Application.DoEvents();
            UpdateUI();
        }

        /// <summary>
        /// Each option radio handler only refreshes the summary text.
        /// </summary>
        private void onMonthDayRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSummary();
        }

        private void onMonthSegmentWeekDayRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSummary();
        }

        private void dailyOnceAtRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSummary();
        }

        private void dailyEveryTimeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSummary();
        }

        /// <summary>
        /// Shared handler for editors whose changes only need the summary refreshed.
        /// </summary>
        private void controlsChanged(object sender, EventArgs e)
        {
            UpdateSummary();
        }

        /// <summary>
        /// Refreshes the summary while the one-time date editor's value is changing.
        /// </summary>
        private void occursOnCalendarCombo_EditValueChanging(object sender, ChangingEventArgs e)
        {
            UpdateSummary();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // If validation fails, the handler stops here and the form stays open.
            if (!ValidateData())
                return;

            int overlappingTimes = 0;
            // m_schedule is overwritten before the checks below. A rejected attempt therefore
            // still leaves Schedule holding the edited values.
            m_schedule = CreateScheduleFromUI();

            // Refreshes the static reference time on DailySchedule before the next interval is
            // computed.
            DailySchedule.dateNow = DateTime.Now;

            try
            {
                TimeSpan newSchedule = m_schedule.GetNextInterval();

                // A zero or negative interval means the next run is not in the future. The user is
                // told and the form stays open.
                if (newSchedule.TotalMilliseconds < 0 || newSchedule.TotalMilliseconds == 0)
                {
                    MetroMessage.Info(this, Strings.TheStartTimeCannotBeInThePast);
                    return;
                }
            }
            catch (InvalidOperationException)
            {
                // GetNextInterval signals a schedule with no valid next run by throwing
                // InvalidOperationException, which is reported here as out of range.
                MetroMessage.Info(this, Strings.TheScheduleIsOutOfRange);
                return;
            }

            // Every interval in the first list is compared with every interval of the new
            // schedule, so the count below is a count of overlapping pairs.
            List<IntervalInfo> allIntervals = GetAllIntervals();
            List<IntervalInfo> selectedIntervals = GetSelectedIntervals();

            foreach (var mainItem in allIntervals)
            {
                foreach (var sItem in selectedIntervals)
                {
                    // Counts a pair when either interval starts inside the other. The 0.00001
                    // tolerance keeps intervals that only touch from counting. For example, main
                    // 10–11 against selected 11–12: 11 - 0.00001 > 11 is false, and 10 >= 11 is
                    // false, so the pair is not counted. Against selected 10.5–12, the first test
                    // is true and the pair is counted.
                    if ((mainItem.StartInterval <= sItem.StartInterval && mainItem.FinishInterval - 0.00001 > sItem.StartInterval) ||
                        (mainItem.StartInterval >= sItem.StartInterval && mainItem.StartInterval + 0.00001 < sItem.FinishInterval))
                    {
                        overlappingTimes++;
                    }
                }
            }

            // Resets the DailySchedule reference time after the interval lists have been built.
            DailySchedule.dateNow = DateTime.Now;

            if (overlappingTimes > 0)
            {
                // .Days gives whole days and drops the rest. The message adds 1, so an endDate 2.5
                // days ahead shows 3 days and an endDate later today shows 1.
                int totalDays = (endDate - DateTime.Now).Days;
                // Yes accepts the schedule despite the overlaps, and No cancels. Setting
                // DialogResult closes a modal form in both cases.
                if (MetroMessage.Question(this, String.Format("Scheduled job is in range with another scheduled job.\nFound - {0} matching time(s) in {1} day(s).\n\nDo you want to continue with provided schedule ?", overlappingTimes, totalDays + 1), MessageBoxButtons.YesNo) == DialogResult.Yes)
                    DialogResult = DialogResult.OK;
                else
                    DialogResult = DialogResult.Cancel;
            }
            else
            {
                // When there are no overlaps, the schedule is accepted without asking.
                DialogResult = DialogResult.OK;
            }
        }

    }
}
