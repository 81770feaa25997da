using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Extensions;

namespace SelsaRen.Backup.UI.Forms
{
    partial class ScheduleWizardForm
    {
        /// <summary>
        /// Creates the form's controls, lays them out (frequency, its page, daily frequency, duration, summary) and
        /// wires their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            layoutControl1 = new LayoutControl();
            rbFrequencyMonthly = new CheckEdit();
            rbFrequencyWeekly = new CheckEdit();
            rbFrequencyDaily = new CheckEdit();
            rbFrequencyOnce = new CheckEdit();
            layoutControlGroup1 = new LayoutControlGroup();
            occursOnCalendarCombo = new DateEdit();
            everyCountDaysIntegerUpDown = new SpinEdit();
            chkWednesday = new CheckEdit();
            chkTuesday = new CheckEdit();
            chkMonday = new CheckEdit();
            everyCountWeeksIntegerUpDown = new SpinEdit();
            chkSunday = new CheckEdit();
            chkSaturday = new CheckEdit();
            chkFriday = new CheckEdit();
            chkThursday = new CheckEdit();
            everyCountMonthsIntegerUpDown = new SpinEdit();
            onMonthWeekDayComboBox = new ComboBoxEdit();
            onMonthSegmentComboBox = new ComboBoxEdit();
            onMonthDayIntegerUpDown = new SpinEdit();
            rbOnMonthSegmentWeekDay = new CheckEdit();
            rbOnMonthDay = new CheckEdit();
            rbDailyOnceAt = new CheckEdit();
            intDailyEveryMinutes = new SpinEdit();
            intDailyEveryHours = new SpinEdit();
            rbDailyEveryTime = new CheckEdit();
            dailyOnceAtCalendarCombo = new DateEdit();
            dailyEndingAtTimeCalendarCombo = new DateEdit();
            dailyStartingAtTimeCalendarCombo = new DateEdit();
            durationStartDateCalendarCombo = new DateEdit();
            chkUseEndDate = new CheckEdit();
            durationEndDateCalendarCombo = new DateEdit();
            lblSummary = new LabelControl();
            btnCancel = new SimpleButton();
            btnOk = new SimpleButton();
            layoutControlItem32 = new LayoutControlItem();
            layoutControlItem33 = new LayoutControlItem();
            emptySpaceItem1 = new EmptySpaceItem();
            emptySpaceItem16 = new EmptySpaceItem();
            groupTitle4 = new GroupTitle();
            groupTitle3 = new GroupTitle();
            groupTitle2 = new GroupTitle();
            groupTitle1 = new GroupTitle();
            layoutControlItem37 = new LayoutControlItem();
            layoutControlItem1 = new LayoutControlItem();
            layoutControlItem2 = new LayoutControlItem();
            layoutControlItem3 = new LayoutControlItem();
            layoutControlItem4 = new LayoutControlItem();
            layoutControlItem21 = new LayoutControlItem();
            layoutControlItem22 = new LayoutControlItem();
            emptySpaceItem2 = new EmptySpaceItem();
            layoutControlItem23 = new LayoutControlItem();
            layoutControlItem24 = new LayoutControlItem();
            layoutControlItem25 = new LayoutControlItem();
            emptySpaceItem4 = new EmptySpaceItem();
            layoutControlItem27 = new LayoutControlItem();
            emptySpaceItem12 = new EmptySpaceItem();
            layoutControlItem26 = new LayoutControlItem();
            emptySpaceItem6 = new EmptySpaceItem();
            layoutControlItem31 = new LayoutControlItem();
            layoutControlItem28 = new LayoutControlItem();
            layoutControlItem29 = new LayoutControlItem();
            layoutControlItem30 = new LayoutControlItem();
            emptySpaceItem14 = new EmptySpaceItem();
            emptySpaceItem15 = new EmptySpaceItem();
            emptySpaceItem5 = new EmptySpaceItem();
            layoutControlItem34 = new LayoutControlItem();
            emptySpaceItem9 = new EmptySpaceItem();
            layoutControlItem36 = new LayoutControlItem();
            layoutControlItem35 = new LayoutControlItem();
            emptySpaceItem10 = new EmptySpaceItem();
            emptySpaceItem11 = new EmptySpaceItem();
            emptySpaceItem17 = new EmptySpaceItem();
            emptySpaceItem19 = new EmptySpaceItem();
            emptySpaceItem20 = new EmptySpaceItem();
            layoutControl3 = new LayoutControl();
            layoutControlGroup3 = new LayoutControlGroup();
            layoutControl4 = new LayoutControl();
            layoutControlGroup4 = new LayoutControlGroup();
            layoutControl5 = new LayoutControl();
            layoutControlGroup5 = new LayoutControlGroup();
            layoutControlItem5 = new LayoutControlItem();
            emptySpaceItem21 = new EmptySpaceItem();
            emptySpaceItem22 = new EmptySpaceItem();
            layoutControlItem6 = new LayoutControlItem();
            emptySpaceItem23 = new EmptySpaceItem();
            simpleLabelItem4 = new SimpleLabelItem();
            layoutControl2 = new LayoutControl();
            layoutControlGroup2 = new LayoutControlGroup();
            navigationFrequency = new NavigationFrame();
            pageOnce = new NavigationPage();
            pageDaily = new NavigationPage();
            layoutControlItem7 = new LayoutControlItem();
            simpleLabelItem1 = new SimpleLabelItem();
            layoutControlItem8 = new LayoutControlItem();
            layoutControlItem9 = new LayoutControlItem();
            layoutControlItem10 = new LayoutControlItem();
            layoutControlItem11 = new LayoutControlItem();
            layoutControlItem12 = new LayoutControlItem();
            layoutControlItem13 = new LayoutControlItem();
            layoutControlItem14 = new LayoutControlItem();
            layoutControlItem15 = new LayoutControlItem();
            emptySpaceItem7 = new EmptySpaceItem();
            simpleLabelItem2 = new SimpleLabelItem();
            layoutControlItem16 = new LayoutControlItem();
            layoutControlItem18 = new LayoutControlItem();
            layoutControlItem19 = new LayoutControlItem();
            layoutControlItem17 = new LayoutControlItem();
            layoutControlItem20 = new LayoutControlItem();
            layoutControlItem39 = new LayoutControlItem();
            pageWeekly = new NavigationPage();
            pageMonthly = new NavigationPage();
            emptySpaceItem8 = new EmptySpaceItem();
            simpleLabelItem3 = new SimpleLabelItem();
            simpleLabelItem5 = new SimpleLabelItem();
            emptySpaceItem25 = new EmptySpaceItem();
            emptySpaceItem26 = new EmptySpaceItem();
            emptySpaceItem3 = new EmptySpaceItem();
            simpleLabelItem6 = new SimpleLabelItem();
            emptySpaceItem18 = new EmptySpaceItem();
            layoutDailyFrequency = new LayoutControlGroup();
            layoutDuration = new LayoutControlGroup();
            emptySpaceItem24 = new EmptySpaceItem();
            emptySpaceItem13 = new EmptySpaceItem();
            barManager1 = new BarManager();
            barDockControlTop = new BarDockControl();
            barDockControlBottom = new BarDockControl();
            barDockControlLeft = new BarDockControl();
            barDockControlRight = new BarDockControl();
            emptySpaceItem27 = new EmptySpaceItem();
            emptySpaceItem29 = new EmptySpaceItem();
            emptySpaceItem28 = new EmptySpaceItem();
            emptySpaceItem30 = new EmptySpaceItem();
            SuspendLayout();

            // groupTitle1..4
            groupTitle1.Name = "groupTitle1";
            groupTitle1.Text = "Frequency";
            groupTitle2.Name = "groupTitle2";
            groupTitle2.Text = "Daily frequency";
            groupTitle3.Name = "groupTitle3";
            groupTitle3.Text = "Duration";
            groupTitle4.Name = "groupTitle4";
            groupTitle4.Text = "Summary";

            // frequency
            rbFrequencyOnce.Checked = true;
            rbFrequencyOnce.Name = "rbFrequencyOnce";
            rbFrequencyOnce.Properties.Caption = "One time";
            rbFrequencyDaily.Name = "rbFrequencyDaily";
            rbFrequencyDaily.Properties.Caption = "Daily";
            rbFrequencyWeekly.Name = "rbFrequencyWeekly";
            rbFrequencyWeekly.Properties.Caption = "Weekly";
            rbFrequencyMonthly.Name = "rbFrequencyMonthly";
            rbFrequencyMonthly.Properties.Caption = "Monthly";
            foreach (var radio in new[] { rbFrequencyOnce, rbFrequencyDaily, rbFrequencyWeekly, rbFrequencyMonthly })
            {
                radio.Properties.CheckStyle = CheckStyles.Radio;
                radio.Properties.RadioGroupIndex = 1;
            }

            // occursOnCalendarCombo
            occursOnCalendarCombo.Name = "occursOnCalendarCombo";
            occursOnCalendarCombo.Properties.Mask.EditMask = "dd.MM.yyyy HH:mm";

            // everyCountDaysIntegerUpDown, everyCountWeeksIntegerUpDown, everyCountMonthsIntegerUpDown
            everyCountDaysIntegerUpDown.Name = "everyCountDaysIntegerUpDown";
            everyCountDaysIntegerUpDown.Properties.MaxValue = 365;
            everyCountDaysIntegerUpDown.Properties.MinValue = 1;
            everyCountWeeksIntegerUpDown.Name = "everyCountWeeksIntegerUpDown";
            everyCountWeeksIntegerUpDown.Properties.MaxValue = 52;
            everyCountWeeksIntegerUpDown.Properties.MinValue = 1;
            everyCountMonthsIntegerUpDown.Name = "everyCountMonthsIntegerUpDown";
            everyCountMonthsIntegerUpDown.Properties.MaxValue = 12;
            everyCountMonthsIntegerUpDown.Properties.MinValue = 1;

            // week days
            chkMonday.Checked = true;
            chkMonday.Name = "chkMonday";
            chkMonday.Properties.Caption = "Monday";
            chkTuesday.Name = "chkTuesday";
            chkTuesday.Properties.Caption = "Tuesday";
            chkWednesday.Name = "chkWednesday";
            chkWednesday.Properties.Caption = "Wednesday";
            chkThursday.Name = "chkThursday";
            chkThursday.Properties.Caption = "Thursday";
            chkFriday.Name = "chkFriday";
            chkFriday.Properties.Caption = "Friday";
            chkSaturday.Name = "chkSaturday";
            chkSaturday.Properties.Caption = "Saturday";
            chkSunday.Name = "chkSunday";
            chkSunday.Properties.Caption = "Sunday";

            // monthly
            rbOnMonthDay.Checked = true;
            rbOnMonthDay.Name = "rbOnMonthDay";
            rbOnMonthDay.Properties.Caption = "Day";
            rbOnMonthSegmentWeekDay.Name = "rbOnMonthSegmentWeekDay";
            rbOnMonthSegmentWeekDay.Properties.Caption = "The";
            foreach (var radio in new[] { rbOnMonthDay, rbOnMonthSegmentWeekDay })
            {
                radio.Properties.CheckStyle = CheckStyles.Radio;
                radio.Properties.RadioGroupIndex = 2;
            }
            onMonthDayIntegerUpDown.Name = "onMonthDayIntegerUpDown";
            onMonthDayIntegerUpDown.Properties.MaxValue = 31;
            onMonthDayIntegerUpDown.Properties.MinValue = 1;
            onMonthSegmentComboBox.Name = "onMonthSegmentComboBox";
            onMonthSegmentComboBox.Properties.Items.AddRange(new object[] { "First", "Second", "Third", "Fourth", "Last" });
            onMonthSegmentComboBox.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            onMonthSegmentComboBox.SelectedIndex = 0;
            onMonthWeekDayComboBox.Name = "onMonthWeekDayComboBox";
            onMonthWeekDayComboBox.Properties.Items.AddRange(new object[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" });
            onMonthWeekDayComboBox.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            onMonthWeekDayComboBox.SelectedIndex = 0;

            // daily frequency
            rbDailyOnceAt.Checked = true;
            rbDailyOnceAt.Name = "rbDailyOnceAt";
            rbDailyOnceAt.Properties.Caption = "Occurs once at:";
            rbDailyEveryTime.Name = "rbDailyEveryTime";
            rbDailyEveryTime.Properties.Caption = "Occurs every:";
            foreach (var radio in new[] { rbDailyOnceAt, rbDailyEveryTime })
            {
                radio.Properties.CheckStyle = CheckStyles.Radio;
                radio.Properties.RadioGroupIndex = 3;
            }
            dailyOnceAtCalendarCombo.Name = "dailyOnceAtCalendarCombo";
            dailyOnceAtCalendarCombo.Properties.Mask.EditMask = "HH:mm";
            intDailyEveryHours.Name = "intDailyEveryHours";
            intDailyEveryHours.Properties.MaxValue = 23;
            intDailyEveryHours.Properties.MinValue = 0;
            intDailyEveryHours.Value = 1;
            intDailyEveryMinutes.Name = "intDailyEveryMinutes";
            intDailyEveryMinutes.Properties.MaxValue = 59;
            intDailyEveryMinutes.Properties.MinValue = 0;
            dailyStartingAtTimeCalendarCombo.Name = "dailyStartingAtTimeCalendarCombo";
            dailyStartingAtTimeCalendarCombo.Properties.Mask.EditMask = "HH:mm";
            dailyEndingAtTimeCalendarCombo.Name = "dailyEndingAtTimeCalendarCombo";
            dailyEndingAtTimeCalendarCombo.Properties.Mask.EditMask = "HH:mm";

            // duration
            durationStartDateCalendarCombo.Name = "durationStartDateCalendarCombo";
            chkUseEndDate.Name = "chkUseEndDate";
            chkUseEndDate.Properties.Caption = "End date:";
            durationEndDateCalendarCombo.Name = "durationEndDateCalendarCombo";

            // lblSummary
            lblSummary.AutoSizeMode = LabelAutoSizeMode.None;
            lblSummary.Name = "lblSummary";

            // btnOk
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";

            // btnCancel
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";

            // barManager1
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;

            // layoutControl1: frequency, its page, daily frequency and duration
            layoutControl1.Controls.Add(groupTitle1);
            layoutControl1.Controls.Add(rbFrequencyOnce);
            layoutControl1.Controls.Add(rbFrequencyDaily);
            layoutControl1.Controls.Add(rbFrequencyWeekly);
            layoutControl1.Controls.Add(rbFrequencyMonthly);
            layoutControl1.Controls.Add(navigationFrequency);
            layoutControl1.Controls.Add(groupTitle2);
            layoutControl1.Controls.Add(rbDailyOnceAt);
            layoutControl1.Controls.Add(dailyOnceAtCalendarCombo);
            layoutControl1.Controls.Add(rbDailyEveryTime);
            layoutControl1.Controls.Add(intDailyEveryHours);
            layoutControl1.Controls.Add(intDailyEveryMinutes);
            layoutControl1.Controls.Add(dailyStartingAtTimeCalendarCombo);
            layoutControl1.Controls.Add(dailyEndingAtTimeCalendarCombo);
            layoutControl1.Controls.Add(groupTitle3);
            layoutControl1.Controls.Add(durationStartDateCalendarCombo);
            layoutControl1.Controls.Add(chkUseEndDate);
            layoutControl1.Controls.Add(durationEndDateCalendarCombo);
            layoutControl1.Dock = DockStyle.Fill;
            layoutControl1.Name = "layoutControl1";
            layoutControl1.Root = layoutControlGroup1;
            layoutControlGroup1.GroupBordersVisible = false;
            layoutControlGroup1.Items.AddRange(new BaseLayoutItem[] { layoutControlItem37, layoutControlItem1, layoutControlItem2, layoutControlItem3, layoutControlItem4, layoutControlItem21, layoutDailyFrequency, layoutDuration });
            layoutControlGroup1.Name = "Root";
            layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 8, 0);
            layoutControlGroup1.Size = new Size(545, 340);
            layoutControlGroup1.TextVisible = false;
            layoutControlItem37.Place(groupTitle1, 0, 0, 545, 26);
            layoutControlItem1.Place(rbFrequencyOnce, 0, 26, 130, 24);
            layoutControlItem2.Place(rbFrequencyDaily, 130, 26, 130, 24);
            layoutControlItem3.Place(rbFrequencyWeekly, 260, 26, 130, 24);
            layoutControlItem4.Place(rbFrequencyMonthly, 390, 26, 155, 24);
            layoutControlItem21.Place(navigationFrequency, 0, 52, 545, 80);

            // layoutDailyFrequency
            layoutDailyFrequency.GroupBordersVisible = false;
            layoutDailyFrequency.Items.AddRange(new BaseLayoutItem[] { layoutControlItem22, layoutControlItem23, layoutControlItem24, layoutControlItem25, layoutControlItem26, simpleLabelItem1, layoutControlItem27, simpleLabelItem2, layoutControlItem28, layoutControlItem29 });
            layoutDailyFrequency.Location = new Point(0, 132);
            layoutDailyFrequency.Name = "layoutDailyFrequency";
            layoutDailyFrequency.Size = new Size(545, 130);
            layoutControlItem22.Place(groupTitle2, 0, 0, 545, 26);
            layoutControlItem23.Place(rbDailyOnceAt, 0, 26, 130, 26);
            layoutControlItem24.Place(dailyOnceAtCalendarCombo, 130, 26, 110, 26);
            layoutControlItem25.Place(rbDailyEveryTime, 0, 52, 130, 26);
            layoutControlItem26.Place(intDailyEveryHours, 130, 52, 60, 26);
            simpleLabelItem1.Place("hour(s)", 194, 52, 60);
            layoutControlItem27.Place(intDailyEveryMinutes, 254, 52, 60, 26);
            simpleLabelItem2.Place("minute(s)", 318, 52, 80);
            layoutControlItem28.Place(dailyStartingAtTimeCalendarCombo, 20, 78, 260, 26, "Starting at:");
            layoutControlItem29.Place(dailyEndingAtTimeCalendarCombo, 20, 104, 260, 26, "Ending at:");

            // layoutDuration
            layoutDuration.GroupBordersVisible = false;
            layoutDuration.Items.AddRange(new BaseLayoutItem[] { layoutControlItem30, layoutControlItem31, layoutControlItem34, layoutControlItem35 });
            layoutDuration.Location = new Point(0, 262);
            layoutDuration.Name = "layoutDuration";
            layoutDuration.Size = new Size(545, 78);
            layoutControlItem30.Place(groupTitle3, 0, 0, 545, 26);
            layoutControlItem31.Place(durationStartDateCalendarCombo, 0, 26, 260, 26, "Start date:");
            layoutControlItem34.Place(chkUseEndDate, 0, 52, 125, 26);
            layoutControlItem35.Place(durationEndDateCalendarCombo, 125, 52, 115, 26);

            // navigationFrequency: one page for each frequency
            navigationFrequency.Name = "navigationFrequency";
            navigationFrequency.Pages.AddRange(new NavigationPageBase[] { pageOnce, pageDaily, pageWeekly, pageMonthly });
            pageOnce.Caption = "One time";
            pageOnce.Controls.Add(layoutControl3);
            pageOnce.Name = "pageOnce";
            pageDaily.Caption = "Daily";
            pageDaily.Controls.Add(layoutControl4);
            pageDaily.Name = "pageDaily";
            pageWeekly.Caption = "Weekly";
            pageWeekly.Controls.Add(layoutControl5);
            pageWeekly.Name = "pageWeekly";
            pageMonthly.Caption = "Monthly";
            pageMonthly.Name = "pageMonthly";

            // layoutControl3 (one time)
            layoutControl3.Controls.Add(occursOnCalendarCombo);
            layoutControl3.Dock = DockStyle.Fill;
            layoutControl3.Name = "layoutControl3";
            layoutControl3.Root = layoutControlGroup3;
            layoutControlGroup3.GroupBordersVisible = false;
            layoutControlGroup3.Items.AddRange(new BaseLayoutItem[] { layoutControlItem7 });
            layoutControlGroup3.Name = "Root";
            layoutControlGroup3.Size = new Size(545, 80);
            layoutControlItem7.Place(occursOnCalendarCombo, 0, 4, 300, 26, "Occurs on:");

            // layoutControl4 (daily)
            layoutControl4.Controls.Add(everyCountDaysIntegerUpDown);
            layoutControl4.Dock = DockStyle.Fill;
            layoutControl4.Name = "layoutControl4";
            layoutControl4.Root = layoutControlGroup4;
            layoutControlGroup4.GroupBordersVisible = false;
            layoutControlGroup4.Items.AddRange(new BaseLayoutItem[] { layoutControlItem8, simpleLabelItem3 });
            layoutControlGroup4.Name = "Root";
            layoutControlGroup4.Size = new Size(545, 80);
            layoutControlItem8.Place(everyCountDaysIntegerUpDown, 0, 4, 190, 26, "Recurs every:");
            simpleLabelItem3.Place("day(s)", 194, 4, 80);

            // layoutControl5 (weekly)
            layoutControl5.Controls.Add(everyCountWeeksIntegerUpDown);
            layoutControl5.Controls.Add(chkMonday);
            layoutControl5.Controls.Add(chkTuesday);
            layoutControl5.Controls.Add(chkWednesday);
            layoutControl5.Controls.Add(chkThursday);
            layoutControl5.Controls.Add(chkFriday);
            layoutControl5.Controls.Add(chkSaturday);
            layoutControl5.Controls.Add(chkSunday);
            layoutControl5.Dock = DockStyle.Fill;
            layoutControl5.Name = "layoutControl5";
            layoutControl5.Root = layoutControlGroup5;
            layoutControlGroup5.GroupBordersVisible = false;
            layoutControlGroup5.Items.AddRange(new BaseLayoutItem[] { layoutControlItem9, simpleLabelItem4, layoutControlItem10, layoutControlItem11, layoutControlItem12, layoutControlItem13, layoutControlItem14, layoutControlItem15, layoutControlItem16 });
            layoutControlGroup5.Name = "Root";
            layoutControlGroup5.Size = new Size(545, 80);
            layoutControlItem9.Place(everyCountWeeksIntegerUpDown, 0, 4, 190, 26, "Recurs every:");
            simpleLabelItem4.Place("week(s) on:", 194, 4, 100);
            layoutControlItem10.Place(chkMonday, 0, 30, 110, 24);
            layoutControlItem11.Place(chkTuesday, 110, 30, 110, 24);
            layoutControlItem12.Place(chkWednesday, 220, 30, 110, 24);
            layoutControlItem13.Place(chkThursday, 330, 30, 110, 24);
            layoutControlItem14.Place(chkFriday, 0, 54, 110, 24);
            layoutControlItem15.Place(chkSaturday, 110, 54, 110, 24);
            layoutControlItem16.Place(chkSunday, 220, 54, 110, 24);

            // pageMonthly: day or segment and week day, of every N months
            rbOnMonthDay.Bounds = new Rectangle(12, 4, 60, 24);
            onMonthDayIntegerUpDown.Bounds = new Rectangle(76, 4, 60, 24);
            rbOnMonthSegmentWeekDay.Bounds = new Rectangle(12, 30, 60, 24);
            onMonthSegmentComboBox.Bounds = new Rectangle(76, 30, 100, 24);
            onMonthWeekDayComboBox.Bounds = new Rectangle(180, 30, 120, 24);
            everyCountMonthsIntegerUpDown.Bounds = new Rectangle(76, 56, 60, 24);
            pageMonthly.Controls.AddRange(new Control[] { rbOnMonthDay, onMonthDayIntegerUpDown, rbOnMonthSegmentWeekDay, onMonthSegmentComboBox, onMonthWeekDayComboBox, everyCountMonthsIntegerUpDown,
                new Label { Text = "of every", Bounds = new Rectangle(12, 58, 60, 20) }, new Label { Text = "month(s)", Bounds = new Rectangle(140, 58, 80, 20) } });

            // layoutControl2: summary and buttons
            layoutControl2.Controls.Add(groupTitle4);
            layoutControl2.Controls.Add(lblSummary);
            layoutControl2.Controls.Add(btnOk);
            layoutControl2.Controls.Add(btnCancel);
            layoutControl2.Dock = DockStyle.Bottom;
            layoutControl2.Height = 112;
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup2;
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] { layoutControlItem36, layoutControlItem6, layoutControlItem32, layoutControlItem33 });
            layoutControlGroup2.Name = "Root";
            layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 0, 8);
            layoutControlGroup2.Size = new Size(545, 104);
            layoutControlItem36.Place(groupTitle4, 0, 0, 545, 26);
            layoutControlItem6.Place(lblSummary, 0, 26, 545, 44);
            layoutControlItem32.Place(btnOk, 345, 74, 100, 28);
            layoutControlItem33.Place(btnCancel, 445, 74, 100, 28);

            // handlers
            rbFrequencyOnce.CheckedChanged += cbOnce_CheckedChanged;
            rbFrequencyDaily.CheckedChanged += cbDaily_CheckedChanged;
            rbFrequencyWeekly.CheckedChanged += cbWeekly_CheckedChanged;
            rbFrequencyMonthly.CheckedChanged += cbMonthly_CheckedChanged;
            occursOnCalendarCombo.EditValueChanging += occursOnCalendarCombo_EditValueChanging;
            occursOnCalendarCombo.Properties.DrawItem += occursOnCalendarCombo_DrawItem;
            rbOnMonthDay.CheckedChanged += onMonthDayRadioButton_CheckedChanged;
            rbOnMonthSegmentWeekDay.CheckedChanged += onMonthSegmentWeekDayRadioButton_CheckedChanged;
            rbDailyOnceAt.CheckedChanged += dailyOnceAtRadioButton_CheckedChanged;
            rbDailyEveryTime.CheckedChanged += dailyEveryTimeRadioButton_CheckedChanged;
            chkUseEndDate.CheckedChanged += cbUseEndDate_CheckedChanged;
            foreach (var spin in new[] { everyCountDaysIntegerUpDown, everyCountWeeksIntegerUpDown, everyCountMonthsIntegerUpDown, onMonthDayIntegerUpDown, intDailyEveryHours, intDailyEveryMinutes })
                spin.EditValueChanged += controlsChanged;
            foreach (var day in new[] { chkMonday, chkTuesday, chkWednesday, chkThursday, chkFriday, chkSaturday, chkSunday })
                day.CheckedChanged += controlsChanged;
            onMonthSegmentComboBox.SelectedIndexChanged += controlsChanged;
            onMonthWeekDayComboBox.SelectedIndexChanged += controlsChanged;
            foreach (var date in new[] { dailyOnceAtCalendarCombo, dailyStartingAtTimeCalendarCombo, dailyEndingAtTimeCalendarCombo, durationStartDateCalendarCombo, durationEndDateCalendarCombo })
                date.EditValueChanged += controlsChanged;
            btnOk.Click += btnOk_Click;
            btnCancel.Click += btnCancel_Click;

            // ScheduleWizardForm
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            ClientSize = new Size(569, 462);
            Controls.Add(layoutControl1);
            Controls.Add(layoutControl2);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ScheduleWizardForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Schedule";
            Shown += ScheduleWizardForm_Shown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
