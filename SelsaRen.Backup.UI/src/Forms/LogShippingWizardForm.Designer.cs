using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Extensions;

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
                        schedCmd.Append("mm:");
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
                        schedCmd.Append("mm:");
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
                        schedCmd.Append("mm:");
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
                        schedCmd.Append("mm:");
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
                        schedCmd.Append("mm:");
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
                        schedCmd.Append("mm:");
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
        /// Creates the form's controls, lays them out on the navigation pages (log shipping, options, notification)
        /// and wires their handlers.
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
            SuspendLayout();

            // group titles
            groupTitle1.Name = "groupTitle1";
            groupTitle1.Text = "Source";
            groupTitle2.Name = "groupTitle2";
            groupTitle2.Text = "Destinations";
            groupTitle3.Name = "groupTitle3";
            groupTitle3.Text = "Schedules";
            groupTitle4.Name = "groupTitle4";
            groupTitle4.Text = "Backup options";
            groupTitle5.Name = "groupTitle5";
            groupTitle5.Text = "Backup names";

            // source
            cmbSqlServer.Name = "cmbSqlServer";
            cmbSqlServer.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbDatabase.Name = "cmbDatabase";
            cmbDatabase.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            tbBackupFolder.Name = "tbBackupFolder";
            tbBackupFolder.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            chkBackupFolderIsSharedFolder.Name = "chkBackupFolderIsSharedFolder";
            chkBackupFolderIsSharedFolder.Properties.Caption = "The backup folder is a shared folder";
            tbSharedFolder.Name = "tbSharedFolder";
            tbSharedFolder.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            chkInitializeDestinationsWithFullBackup.Checked = true;
            chkInitializeDestinationsWithFullBackup.Name = "chkInitializeDestinationsWithFullBackup";
            chkInitializeDestinationsWithFullBackup.Properties.Caption = "Initialize the destinations with a full backup";
            destinationGrid.Name = "destinationGrid";
            tbBackupSchedule.Name = "tbBackupSchedule";
            tbBackupSchedule.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            tbBackupSchedule.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            tbRestoreSchedule.Name = "tbRestoreSchedule";
            tbRestoreSchedule.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            tbRestoreSchedule.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

            // options
            rbUseServerDefaultCompressionSettings.Checked = true;
            rbUseServerDefaultCompressionSettings.Name = "rbUseServerDefaultCompressionSettings";
            rbUseServerDefaultCompressionSettings.Properties.Caption = "Use the default server settings";
            rbCompress.Name = "rbCompress";
            rbCompress.Properties.Caption = "Compress the backup";
            rbDoNotCompress.Name = "rbDoNotCompress";
            rbDoNotCompress.Properties.Caption = "Do not compress the backup";
            foreach (var radio in new[] { rbUseServerDefaultCompressionSettings, rbCompress, rbDoNotCompress })
            {
                radio.Properties.CheckStyle = CheckStyles.Radio;
                radio.Properties.RadioGroupIndex = 1;
            }
            chkDeleteBackupFilesOlderThan.Name = "chkDeleteBackupFilesOlderThan";
            chkDeleteBackupFilesOlderThan.Properties.Caption = "Delete backup files older than days:";
            intDeleteBackupFilesOlderThanDays.Name = "intDeleteBackupFilesOlderThanDays";
            intDeleteBackupFilesOlderThanDays.Properties.MaxValue = 99999;
            intDeleteBackupFilesOlderThanDays.Properties.MinValue = 1;
            intDeleteBackupFilesOlderThanDays.Value = 30;
            intRetryUpToTimes.Name = "intRetryUpToTimes";
            intRetryUpToTimes.Properties.MaxValue = 100;
            intRetryUpToTimes.Properties.MinValue = 1;
            intRetryUpToTimes.Value = 3;
            intAfterEachSeconds.Name = "intAfterEachSeconds";
            intAfterEachSeconds.Properties.MaxValue = 3600;
            intAfterEachSeconds.Properties.MinValue = 1;
            intAfterEachSeconds.Value = 10;
            labelControl1.Name = "labelControl1";
            labelControl1.Text = "Copies to and from the shared folder are retried on network errors.";
            rtbBackupName.Multiline = false;
            rtbBackupName.Name = "rtbBackupName";
            rtbBackupFilename.Multiline = false;
            rtbBackupFilename.Name = "rtbBackupFilename";
            rtbBackupDescription.Multiline = false;
            rtbBackupDescription.Name = "rtbBackupDescription";
            btnBackupName.Name = "btnBackupName";
            btnBackupName.Text = "Edit name...";
            btnBackupFilename.Name = "btnBackupFilename";
            btnBackupFilename.Text = "Edit file name...";
            btnBackupDescription.Name = "btnBackupDescription";
            btnBackupDescription.Text = "Edit description...";
            notification.Name = "notification";

            // buttons
            btnGenerate.DropDownControl = popupMenu1;
            btnGenerate.Name = "btnGenerate";
            btnGenerate.Text = "Generate";
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            popupMenu1.LinksPersistInfo.AddRange(new LinkPersistInfo[] { new LinkPersistInfo(btnScript), new LinkPersistInfo(btnBatch) });
            popupMenu1.Manager = barManager1;
            popupMenu1.Name = "popupMenu1";
            btnScript.Caption = "Script";
            btnScript.Name = "btnScript";
            btnBatch.Caption = "Save as batch";
            btnBatch.Name = "btnBatch";
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new BarItem[] { btnScript, btnBatch });

            // layoutControl2 (page Log shipping)
            layoutControl2.Controls.AddRange(new Control[] { groupTitle1, cmbSqlServer, cmbDatabase, tbBackupFolder, chkBackupFolderIsSharedFolder, tbSharedFolder, groupTitle2, chkInitializeDestinationsWithFullBackup, destinationGrid, groupTitle3, tbBackupSchedule, tbRestoreSchedule });
            layoutControl2.Dock = DockStyle.Fill;
            layoutControl2.Name = "layoutControl2";
            layoutControl2.Root = layoutControlGroup2;
            layoutControlGroup2.GroupBordersVisible = false;
            layoutControlGroup2.Items.AddRange(new BaseLayoutItem[] { layoutControlItem20, layoutControlItem4, layoutControlItem5, layoutControlItem6, layoutControlItem7, layoutControlItem8, layoutControlItem21, layoutControlItem10, lblDestination, layoutControlItem24, layoutControlItem22, layoutControlItem14, layoutControlItem15 });
            layoutControlGroup2.Name = "Root";
            layoutControlGroup2.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup2.Size = new Size(640, 470);
            layoutControlItem20.Place(groupTitle1, 0, 0, 640, 26);
            layoutControlItem4.Place(cmbSqlServer, 0, 26, 640, 26, "Server:");
            layoutControlItem5.Place(cmbDatabase, 0, 52, 640, 26, "Database:");
            layoutControlItem6.Place(tbBackupFolder, 0, 78, 640, 26, "Backup folder:");
            layoutControlItem7.Place(chkBackupFolderIsSharedFolder, 0, 104, 640, 24);
            layoutControlItem8.Place(tbSharedFolder, 0, 128, 640, 26, "Shared folder:");
            layoutControlItem21.Place(groupTitle2, 0, 160, 640, 26);
            layoutControlItem10.Place(chkInitializeDestinationsWithFullBackup, 0, 186, 640, 24);
            lblDestination.Place("The servers and databases the log backups are restored to:", 0, 210, 640);
            layoutControlItem24.Place(destinationGrid, 0, 236, 640, 150);
            layoutControlItem22.Place(groupTitle3, 0, 390, 640, 26);
            layoutControlItem14.Place(tbBackupSchedule, 0, 416, 640, 26, "Backup schedule:");
            layoutControlItem15.Place(tbRestoreSchedule, 0, 442, 640, 26, "Restore schedule:");

            // layoutControl3 (page Options)
            layoutControl3.Controls.AddRange(new Control[] { groupTitle4, rbUseServerDefaultCompressionSettings, rbCompress, rbDoNotCompress, chkDeleteBackupFilesOlderThan, intDeleteBackupFilesOlderThanDays, intRetryUpToTimes, intAfterEachSeconds, labelControl1, groupTitle5, rtbBackupName, btnBackupName, rtbBackupFilename, btnBackupFilename, rtbBackupDescription, btnBackupDescription });
            layoutControl3.Dock = DockStyle.Fill;
            layoutControl3.Name = "layoutControl3";
            layoutControl3.Root = layoutControlGroup3;
            layoutControlGroup3.GroupBordersVisible = false;
            layoutControlGroup3.Items.AddRange(new BaseLayoutItem[] { layoutControlItem23, layoutControlItem11, layoutControlItem12, layoutControlItem13, layoutControlItem17, layoutControlItem18, layoutControlItem31, layoutControlItem32, layoutControlItem27, layoutControlItem1, layoutControlItem34, layoutControlItem33, layoutControlItem26, layoutControlItem25, layoutControlItem36, layoutControlItem35 });
            layoutControlGroup3.Name = "Root";
            layoutControlGroup3.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup3.Size = new Size(640, 340);
            layoutControlItem23.Place(groupTitle4, 0, 0, 640, 26);
            layoutControlItem11.Place(rbUseServerDefaultCompressionSettings, 0, 26, 640, 24);
            layoutControlItem12.Place(rbCompress, 0, 50, 640, 24);
            layoutControlItem13.Place(rbDoNotCompress, 0, 74, 640, 24);
            layoutControlItem17.Place(chkDeleteBackupFilesOlderThan, 0, 102, 300, 24);
            layoutControlItem18.Place(intDeleteBackupFilesOlderThanDays, 300, 102, 100, 24);
            layoutControlItem31.Place(intRetryUpToTimes, 0, 130, 300, 26, "Retry up to (times):");
            layoutControlItem32.Place(intAfterEachSeconds, 300, 130, 300, 26, "After (seconds):");
            layoutControlItem27.Place(labelControl1, 0, 158, 640, 22);
            layoutControlItem1.Place(groupTitle5, 0, 186, 640, 26);
            layoutControlItem34.Place(rtbBackupName, 0, 212, 500, 26, "Backup name:");
            layoutControlItem33.Place(btnBackupName, 500, 212, 140, 26);
            layoutControlItem26.Place(rtbBackupFilename, 0, 238, 500, 26, "File name:");
            layoutControlItem25.Place(btnBackupFilename, 500, 238, 140, 26);
            layoutControlItem36.Place(rtbBackupDescription, 0, 264, 500, 26, "Description:");
            layoutControlItem35.Place(btnBackupDescription, 500, 264, 140, 26);

            // layoutControl4 (page Notification)
            layoutControl4.Controls.Add(notification);
            layoutControl4.Dock = DockStyle.Fill;
            layoutControl4.Name = "layoutControl4";
            layoutControl4.Root = layoutControlGroup5;
            layoutControlGroup5.GroupBordersVisible = false;
            layoutControlGroup5.Items.AddRange(new BaseLayoutItem[] { layoutControlItem19 });
            layoutControlGroup5.Name = "Root";
            layoutControlGroup5.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 12, 12);
            layoutControlGroup5.Size = new Size(640, 150);
            layoutControlItem19.Place(notification, 0, 0, 640, 150);

            // layoutControl5 (buttons)
            layoutControl5.Controls.AddRange(new Control[] { btnGenerate, btnOk, btnCancel });
            layoutControl5.Dock = DockStyle.Bottom;
            layoutControl5.Height = 48;
            layoutControl5.Name = "layoutControl5";
            layoutControl5.Root = layoutControlGroup4;
            layoutControlGroup4.GroupBordersVisible = false;
            layoutControlGroup4.Items.AddRange(new BaseLayoutItem[] { layoutControlItem9, layoutControlItem30, layoutControlItem29 });
            layoutControlGroup4.Name = "Root";
            layoutControlGroup4.Padding = new DevExpress.XtraLayout.Utils.Padding(12, 12, 10, 10);
            layoutControlGroup4.Size = new Size(320, 28);
            layoutControlItem9.Place(btnGenerate, 0, 0, 120, 28);
            layoutControlItem30.Place(btnOk, 120, 0, 100, 28);
            layoutControlItem29.Place(btnCancel, 220, 0, 100, 28);

            // navigation and its pages
            accordionControlElement1.Elements.AddRange(new AccordionControlElement[] { itemLogShipping, itemAdvanced, itemNotification });
            accordionControlElement1.Expanded = true;
            accordionControlElement1.Name = "accordionControlElement1";
            accordionControlElement1.Text = "Log shipping";
            itemLogShipping.Name = "itemLogShipping";
            itemLogShipping.Style = ElementStyle.Item;
            itemLogShipping.Text = "General";
            itemAdvanced.Name = "itemAdvanced";
            itemAdvanced.Style = ElementStyle.Item;
            itemAdvanced.Text = "Options";
            itemNotification.Name = "itemNotification";
            itemNotification.Style = ElementStyle.Item;
            itemNotification.Text = "Notification";
            navigation.Dock = DockStyle.Left;
            navigation.Elements.AddRange(new AccordionControlElement[] { accordionControlElement1 });
            navigation.Name = "navigation";
            navigation.Width = 160;
            navigationFrame.Dock = DockStyle.Fill;
            navigationFrame.Name = "navigationFrame";
            navigationFrame.Pages.AddRange(new NavigationPageBase[] { pageLogShipping, pageAdvanced, pageNotification });
            navigationFrame.SelectedPage = pageLogShipping;
            pageLogShipping.Caption = "General";
            pageLogShipping.Controls.Add(layoutControl2);
            pageLogShipping.Name = "pageLogShipping";
            pageAdvanced.Caption = "Options";
            pageAdvanced.Controls.Add(layoutControl3);
            pageAdvanced.Name = "pageAdvanced";
            pageNotification.Caption = "Notification";
            pageNotification.Controls.Add(layoutControl4);
            pageNotification.Name = "pageNotification";

            // handlers
            navigation.SelectedElementChanged += navigation_SelectedElementChanged;
            cmbSqlServer.SelectedIndexChanged += cmbSqlServer_SelectedIndexChanged;
            tbBackupFolder.ButtonClick += tbBackupFolder_ButtonClick;
            chkBackupFolderIsSharedFolder.CheckedChanged += chkBackupFolderIsSharedFolder_CheckedChanged;
            tbSharedFolder.ButtonClick += tbSharedFolder_ButtonClick;
            chkInitializeDestinationsWithFullBackup.CheckedChanged += chkInitializeDestinationsWithFullBackup_CheckedChanged;
            tbBackupSchedule.ButtonClick += tbBackupSchedule_ButtonClick;
            tbRestoreSchedule.ButtonClick += tbRestoreSchedule_ButtonClick;
            btnBackupName.Click += btnBackupName_Click;
            btnBackupFilename.Click += btnBackupFilename_Click;
            btnBackupDescription.Click += btnBackupDescription_Click;
            btnScript.ItemClick += btnScript_ItemClick;
            btnBatch.ItemClick += btnBatch_ItemClick;
            btnOk.Click += btnOk_Click;

            // LogShippingWizardForm
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            CancelButton = btnCancel;
            ClientSize = new Size(840, 620);
            Controls.Add(navigationFrame);
            Controls.Add(navigation);
            Controls.Add(layoutControl5);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LogShippingWizardForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Log shipping";
            Shown += LogShippingWizardForm_Shown;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
