using System;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    public partial class LogShippingWizardForm
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        string SchedulerCommand(JobInfo inf, string backupType)
        {
            System.Text.StringBuilder schedCmd = new System.Text.StringBuilder();

            if (inf.Schedule != null)
            {
                schedCmd.Append(backupType);

                if (inf.Schedule.GetType().Name.Equals("OneTimeSchedule"))
                {
                    OneTimeSchedule obj = (OneTimeSchedule)inf.Schedule;

                    schedCmd.Append("once");
                    AddSpace(schedCmd);

                    schedCmd.Append("dd:");
                    schedCmd.Append(obj.OccursOn.Day);
                    AddSpace(schedCmd);

                    schedCmd.Append("mm:");
                    schedCmd.Append(obj.OccursOn.Month);
                    AddSpace(schedCmd);

                    schedCmd.Append("yyyy:");
                    schedCmd.Append(obj.OccursOn.Year);
                    AddSpace(schedCmd);

                    schedCmd.Append("hh:");
                    schedCmd.Append(obj.OccursOn.Hour);
                    AddSpace(schedCmd);

                    schedCmd.Append("mm:");
                    schedCmd.Append(obj.OccursOn.Minute);
                    AddSpace(schedCmd);

                    schedCmd.Append("ss:");
                    schedCmd.Append(obj.OccursOn.Second);
                    AddSpace(schedCmd);

                    schedCmd.Append("Description:");
                    schedCmd.Append(obj.Description);
                    AddSpace(schedCmd);
                }
                else if (inf.Schedule.GetType().Name.Equals("DailySchedule"))
                {
                    DailySchedule obj = (DailySchedule)inf.Schedule;

                    schedCmd.Append("daily");
                    AddSpace(schedCmd);

                    schedCmd.Append("every:");
                    schedCmd.Append(obj.EveryCountDays);
                    AddSpace(schedCmd);

                    if (obj.DailyOccurance.Type == DailyOccuranceType.Once)
                    {
                        schedCmd.Append("once");
                    }
                    else if (obj.DailyOccurance.Type == DailyOccuranceType.Every)
                    {
                        schedCmd.Append("every");
                    }
                    AddSpace(schedCmd);

                    if (obj.DailyOccurance.OnceAt != null)
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ss:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Second);
                        AddSpace(schedCmd);
                    }
                    else
                    {                        
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("shh:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("smm:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("sss:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Second);
                        AddSpace(schedCmd);
                        schedCmd.Append("ehh:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("emm:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ess:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Second);
                        AddSpace(schedCmd);
                    }
                    schedCmd.Append("Description:");
                    schedCmd.Append(obj.Description);
                    AddSpace(schedCmd);
                }
                else if (inf.Schedule.GetType().Name.Equals("WeeklySchedule"))
                {
                    WeeklySchedule obj = (WeeklySchedule)inf.Schedule;

                    schedCmd.Append("weekly");
                    AddSpace(schedCmd);

                    schedCmd.Append("every:");
                    schedCmd.Append(obj.EveryCountWeeks);
                    AddSpace(schedCmd);

                    schedCmd.Append("wd:");
                    string temp = obj.EveryWeekOnDays.ToString().Replace('|', ',');
                    temp = temp.Replace(" ", "");
                    schedCmd.Append(temp);
                    
                    if (obj.DailyOccurance.Type == DailyOccuranceType.Once)
                    {
                        schedCmd.Append("once");
                    }
                    else if (obj.DailyOccurance.Type == DailyOccuranceType.Every)
                    {
                        schedCmd.Append("every");
                    }
                    AddSpace(schedCmd);

                    if (obj.DailyOccurance.OnceAt != null)
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ss:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Second);
                        AddSpace(schedCmd);
                    }
                    else
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("shh:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("smm:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("sss:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Second);
                        AddSpace(schedCmd);
                        schedCmd.Append("ehh:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("emm:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ess:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Second);
                        AddSpace(schedCmd);
                    }
                    schedCmd.Append("Description:");
                    schedCmd.Append(obj.Description);
                    AddSpace(schedCmd);
                }
                else if (inf.Schedule.GetType().Name.Equals("MonthlySchedule"))
                {
                    MonthlySchedule obj = (MonthlySchedule)inf.Schedule;

                    schedCmd.Append("monthly");
                    AddSpace(schedCmd);

                    schedCmd.Append("every:");
                    schedCmd.Append(obj.EveryCountMonths);
                    AddSpace(schedCmd);

                    if (obj.OnMonthDay != 0)
                    {
                        schedCmd.Append("onday:");
                        schedCmd.Append(obj.OnMonthDay);
                        AddSpace(schedCmd);
                    }

                    if (obj.OnMonthSegment != MonthlySegment.Undefined)
                    {
                        schedCmd.Append("on:");
                        schedCmd.Append(obj.OnMonthSegment);
                        schedCmd.Append(",");
                        schedCmd.Append(obj.OnMonthWeekDay);
                        AddSpace(schedCmd);
                    }

                    if (obj.DailyOccurance.Type == DailyOccuranceType.Once)
                    {
                        schedCmd.Append("once");
                    }
                    else if (obj.DailyOccurance.Type == DailyOccuranceType.Every)
                    {
                        schedCmd.Append("every");
                    }
                    AddSpace(schedCmd);

                    if (obj.DailyOccurance.OnceAt != null)
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ss:");
                        schedCmd.Append(obj.DailyOccurance.OnceAt.Second);
                        AddSpace(schedCmd);
                    }
                    else
                    {
                        schedCmd.Append("hh:");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("mm");
                        schedCmd.Append(obj.DailyOccurance.EveryCountTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("shh:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("smm:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("sss:");
                        schedCmd.Append(obj.DailyOccurance.StartAtTime.Second);
                        AddSpace(schedCmd);
                        schedCmd.Append("ehh:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Hour);
                        AddSpace(schedCmd);
                        schedCmd.Append("emm:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Minute);
                        AddSpace(schedCmd);
                        schedCmd.Append("ess:");
                        schedCmd.Append(obj.DailyOccurance.EndAtTime.Second);
                        AddSpace(schedCmd);
                    }
                    schedCmd.Append("Description:");
                    schedCmd.Append(obj.Description);
                    AddSpace(schedCmd);
                }
            }

            return schedCmd.ToString();
        }
    
        /// <summary>
        /// Creates the form's controls and components (their layout and handlers are not written yet).
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            cmbDatabase = new DevExpress.XtraEditors.ComboBoxEdit();
            cmbSqlServer = new DevExpress.XtraEditors.ComboBoxEdit();
            layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            chkBackupFolderIsSharedFolder = new DevExpress.XtraEditors.CheckEdit();
            tbSharedFolder = new DevExpress.XtraEditors.ButtonEdit();
            tbBackupFolder = new DevExpress.XtraEditors.ButtonEdit();
            layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            chkInitializeDestinationsWithFullBackup = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControl3 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            rbUseServerDefaultCompressionSettings = new DevExpress.XtraEditors.CheckEdit();
            rbCompress = new DevExpress.XtraEditors.CheckEdit();
            rbDoNotCompress = new DevExpress.XtraEditors.CheckEdit();
            intDeleteBackupFilesOlderThanDays = new DevExpress.XtraEditors.SpinEdit();
            chkDeleteBackupFilesOlderThan = new DevExpress.XtraEditors.CheckEdit();
            layoutControl4 = new DevExpress.XtraLayout.LayoutControl();
            notification = new SelsaRen.Backup.UI.Controls.Notification();
            layoutControlGroup5 = new DevExpress.XtraLayout.LayoutControlGroup();
            emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            tbRestoreSchedule = new DevExpress.XtraEditors.ButtonEdit();
            tbBackupSchedule = new DevExpress.XtraEditors.ButtonEdit();
            layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            intRetryUpToTimes = new DevExpress.XtraEditors.SpinEdit();
            intAfterEachSeconds = new DevExpress.XtraEditors.SpinEdit();
            accordionControlElement1 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemLogShipping = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemAdvanced = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            itemNotification = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            navigationFrame = new DevExpress.XtraBars.Navigation.NavigationFrame();
            pageLogShipping = new DevExpress.XtraBars.Navigation.NavigationPage();
            pageAdvanced = new DevExpress.XtraBars.Navigation.NavigationPage();
            pageNotification = new DevExpress.XtraBars.Navigation.NavigationPage();
            groupTitle1 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            groupTitle4 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            groupTitle3 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            groupTitle2 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            simpleLabelItem1 = new DevExpress.XtraLayout.SimpleLabelItem();
            emptySpaceItem10 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem31 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem32 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem14 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem15 = new DevExpress.XtraLayout.EmptySpaceItem();
            groupTitle5 = new SelsaRen.Backup.UI.Controls.GroupTitle();
            layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem27 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem18 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem19 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem20 = new DevExpress.XtraLayout.EmptySpaceItem();
            navigation = new AccordionControlCustom();
            lblDestination = new DevExpress.XtraLayout.SimpleLabelItem();
            emptySpaceItem21 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem22 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControl5 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup4 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem30 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem29 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem23 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem24 = new DevExpress.XtraLayout.EmptySpaceItem();
            btnBackupName = new DevExpress.XtraEditors.SimpleButton();
            layoutControlItem33 = new DevExpress.XtraLayout.LayoutControlItem();
            rtbBackupName = new DevExpress.XtraRichEdit.RichEditControl();
            layoutControlItem34 = new DevExpress.XtraLayout.LayoutControlItem();
            btnBackupFilename = new DevExpress.XtraEditors.SimpleButton();
            btnBackupDescription = new DevExpress.XtraEditors.SimpleButton();
            layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem35 = new DevExpress.XtraLayout.LayoutControlItem();
            rtbBackupDescription = new DevExpress.XtraRichEdit.RichEditControl();
            layoutControlItem36 = new DevExpress.XtraLayout.LayoutControlItem();
            rtbBackupFilename = new DevExpress.XtraRichEdit.RichEditControl();
            layoutControlItem26 = new DevExpress.XtraLayout.LayoutControlItem();
            barManager1 = new DevExpress.XtraBars.BarManager();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            destinationGrid = new SelsaRen.Backup.UI.Controls.DestinationGrid();
            layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
            btnGenerate = new DevExpress.XtraEditors.DropDownButton();
            btnScript = new DevExpress.XtraBars.BarButtonItem();
            btnBatch = new DevExpress.XtraBars.BarButtonItem();
            layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            popupMenu1 = new DevExpress.XtraBars.PopupMenu();
        }
    }
}
