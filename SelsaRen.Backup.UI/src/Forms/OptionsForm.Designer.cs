using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraLayout;
using System.Drawing;
using System.Windows.Forms;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;

namespace SelsaRen.Backup.UI.Forms
{
    partial class OptionsForm
    {
        /// <summary>
        /// Creates the form's controls and components, lays them out on the three pages the accordion
        /// chooses (General, Server explorer, Export) and wires their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            themeChooser = new SelsaRen.Common.UI.Controls.ThemeChooser();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            navigationFrame1 = new DevExpress.XtraBars.Navigation.NavigationFrame();
            navigationPage1 = new DevExpress.XtraBars.Navigation.NavigationPage();
            navigationPage2 = new DevExpress.XtraBars.Navigation.NavigationPage();
            accordionControlElement1 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            accordionControlElement2 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            accordionControlElement3 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            panelControl2 = new DevExpress.XtraEditors.PanelControl();
            layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            labelControl1 = new DevExpress.XtraEditors.LabelControl();
            layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl2 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem4 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl3 = new DevExpress.XtraEditors.LabelControl();
            chkServerNameDown = new DevExpress.XtraEditors.CheckEdit();
            chkServerNameUp = new DevExpress.XtraEditors.CheckEdit();
            chkServerNoGroup = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem7 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem8 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem9 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem12 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl6 = new DevExpress.XtraEditors.LabelControl();
            labelControl5 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem14 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem15 = new DevExpress.XtraLayout.LayoutControlItem();
            chkDatabaseShowSystem = new DevExpress.XtraEditors.CheckEdit();
            chkDatabaseBackupDown = new DevExpress.XtraEditors.CheckEdit();
            chkDatabaseBackupUp = new DevExpress.XtraEditors.CheckEdit();
            chkDatabaseSizeDown = new DevExpress.XtraEditors.CheckEdit();
            chkDatabaseSizeUp = new DevExpress.XtraEditors.CheckEdit();
            chkDatabaseNameDown = new DevExpress.XtraEditors.CheckEdit();
            chkDatabaseNameUp = new DevExpress.XtraEditors.CheckEdit();
            labelControl7 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem16 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem17 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem18 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem19 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem20 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem21 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem22 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem23 = new DevExpress.XtraLayout.LayoutControlItem();
            labelControl21 = new DevExpress.XtraEditors.LabelControl();
            labelControl12 = new DevExpress.XtraEditors.LabelControl();
            labelControl11 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem28 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem29 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem38 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem8 = new DevExpress.XtraLayout.EmptySpaceItem();
            labelControl9 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem26 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlGroup3 = new DevExpress.XtraLayout.LayoutControlGroup();
            emptySpaceItem4 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem5 = new DevExpress.XtraLayout.EmptySpaceItem();
            labelControl8 = new DevExpress.XtraEditors.LabelControl();
            labelControl17 = new DevExpress.XtraEditors.LabelControl();
            labelControl16 = new DevExpress.XtraEditors.LabelControl();
            labelControl15 = new DevExpress.XtraEditors.LabelControl();
            labelControl14 = new DevExpress.XtraEditors.LabelControl();
            labelControl13 = new DevExpress.XtraEditors.LabelControl();
            labelControl10 = new DevExpress.XtraEditors.LabelControl();
            layoutControlItem5 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem6 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem10 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem11 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem13 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem24 = new DevExpress.XtraLayout.LayoutControlItem();
            checkEdit1 = new DevExpress.XtraEditors.CheckEdit();
            btnDefaultPath = new DevExpress.XtraEditors.ButtonEdit();
            emptySpaceItem13 = new DevExpress.XtraLayout.EmptySpaceItem();
            labelControl18 = new DevExpress.XtraEditors.LabelControl();
            emptySpaceItem14 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem15 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem16 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem17 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem18 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem12 = new DevExpress.XtraLayout.EmptySpaceItem();
            emptySpaceItem19 = new DevExpress.XtraLayout.EmptySpaceItem();
            labelControl20 = new DevExpress.XtraEditors.LabelControl();
            spIntervalGap = new DevExpress.XtraEditors.SpinEdit();
            labelControl19 = new DevExpress.XtraEditors.LabelControl();
            labelControl23 = new DevExpress.XtraEditors.LabelControl();
            accordionControl1 = new AccordionControlCustom();
            accordionControlElement4 = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            navigationPage3 = new DevExpress.XtraBars.Navigation.NavigationPage();
            layoutControl5 = new DevExpress.XtraLayout.LayoutControl();
            txtLegal = new DevExpress.XtraEditors.TextEdit();
            txtAutor = new DevExpress.XtraEditors.TextEdit();
            chLegal = new DevExpress.XtraEditors.CheckEdit();
            chDateTime = new DevExpress.XtraEditors.CheckEdit();
            chAuthor = new DevExpress.XtraEditors.CheckEdit();
            layoutControlGroup7 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem32 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem33 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem34 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem36 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem37 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem39 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControl4 = new DevExpress.XtraLayout.LayoutControl();
            lblEport = new DevExpress.XtraEditors.LabelControl();
            layoutControlGroup6 = new DevExpress.XtraLayout.LayoutControlGroup();
            emptySpaceItem7 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem30 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem20 = new DevExpress.XtraLayout.EmptySpaceItem();
            chHeader = new DevExpress.XtraEditors.CheckEdit();
            layoutControlItem35 = new DevExpress.XtraLayout.LayoutControlItem();
            lueDateFormat = new DevExpress.XtraEditors.LookUpEdit();
            layoutControl6 = new DevExpress.XtraLayout.LayoutControl();
            layoutControlGroup8 = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem41 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem42 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem25 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem45 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem44 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem46 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem6 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem43 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem27 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem31 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem22 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem47 = new DevExpress.XtraLayout.LayoutControlItem();
            updateOptions1 = new SelsaRen.Common.Controls.UpdateOptions();
            layoutControlItem48 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem9 = new DevExpress.XtraLayout.EmptySpaceItem();
            barManager1 = new DevExpress.XtraBars.BarManager();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            emptySpaceItem11 = new DevExpress.XtraLayout.EmptySpaceItem();
            tooltipControl1 = new DevExpress.Utils.ToolTipController();
            layoutControlItem40 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem3 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControl2 = new DevExpress.XtraLayout.LayoutControl();
            Root = new DevExpress.XtraLayout.LayoutControlGroup();
            layoutControlItem51 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem21 = new DevExpress.XtraLayout.EmptySpaceItem();
            layoutControlItem49 = new DevExpress.XtraLayout.LayoutControlItem();
            emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            layoutControlItem3 = new DevExpress.XtraLayout.LayoutControlItem();
            layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
            SuspendLayout();
            //
            // accordionControl1: one group whose items choose the pages of navigationFrame1 in order
            //
            accordionControlElement4.Text = "Options";
            accordionControlElement4.Expanded = true;
            accordionControlElement4.Style = ElementStyle.Group;
            accordionControlElement1.Text = "General";
            accordionControlElement2.Text = "Server explorer";
            accordionControlElement3.Text = "Export";
            foreach (var element in new[] { accordionControlElement1, accordionControlElement2, accordionControlElement3 })
            {
                element.Style = ElementStyle.Item;
                accordionControlElement4.Elements.Add(element);
            }
            accordionControl1.Elements.Add(accordionControlElement4);
            accordionControl1.Dock = DockStyle.Left;
            accordionControl1.Name = "accordionControl1";
            accordionControl1.Width = 160;
            accordionControl1.SelectedElementChanged += accordionControl1_SelectedElementChanged;
            accordionControl1.MouseDown += accordionControl1_MouseDown;
            accordionControl1.MouseClick += accordionControl1_MouseClick;
            //
            // navigationFrame1
            //
            navigationFrame1.Dock = DockStyle.Fill;
            navigationFrame1.Name = "navigationFrame1";
            navigationFrame1.Pages.AddRange(new NavigationPageBase[] { navigationPage1, navigationPage2, navigationPage3 });
            navigationPage1.Caption = "General";
            navigationPage2.Caption = "Server explorer";
            navigationPage3.Caption = "Export";
            navigationFrame1.SelectedPage = navigationPage1;
            layoutControl6.Root = layoutControlGroup8;
            layoutControl1.Root = layoutControlGroup2;
            layoutControl5.Root = layoutControlGroup7;
            foreach (var layout in new[] { layoutControl6, layoutControl1, layoutControl5 })
            {
                layout.Dock = DockStyle.Fill;
                layout.Root.Padding = new DevExpress.XtraLayout.Utils.Padding(10, 10, 10, 10);
            }
            //
            // page General: theme, schedule interval gap, updates
            //
            labelControl19.Text = "Appearance";
            labelControl20.Text = "Schedules";
            labelControl23.Text = "The least time the schedule wizard gives each run.";
            labelControl3.Text = "Updates";
            spIntervalGap.Properties.MinValue = 1;
            spIntervalGap.Properties.MaxValue = 1440;
            LayoutItems.Add(layoutControl6, 0, 430, 170, new (Control, string)[]
            {
                (labelControl19, null), (themeChooser, "Theme:"), (labelControl20, null),
                (spIntervalGap, "Interval gap (minutes):"), (labelControl23, null), (labelControl3, null)
            });
            LayoutItems.Add(layoutControl6, 6 * LayoutItems.RowHeight, 430, 170, new (Control, string)[] { (updateOptions1, null) }, height: 60);
            //
            // page Server explorer: grouping and order of servers and databases
            //
            labelControl1.Text = "Servers";
            chkServerNoGroup.Text = "Group servers";
            chkServerNameUp.Text = "Sort by name ascending";
            chkServerNameDown.Text = "Sort by name descending";
            labelControl2.Text = "Databases";
            chkDatabaseShowSystem.Text = "Show system databases";
            chkDatabaseNameUp.Text = "Sort by name ascending";
            chkDatabaseNameDown.Text = "Sort by name descending";
            chkDatabaseSizeUp.Text = "Sort by size ascending";
            chkDatabaseSizeDown.Text = "Sort by size descending";
            chkDatabaseBackupUp.Text = "Sort by last backup ascending";
            chkDatabaseBackupDown.Text = "Sort by last backup descending";
            labelControl21.Text = "The server explorer is refreshed with these options when OK is pressed.";
            chkServerNoGroup.CheckedChanged += chkServerNoGroup_CheckedChanged;
            chkServerNameUp.CheckedChanged += chkServerNameUp_CheckedChanged;
            chkServerNameDown.CheckedChanged += chkServerNameDown_CheckedChanged;
            chkDatabaseShowSystem.CheckedChanged += chkDatabaseShowSystem_CheckedChanged;
            chkDatabaseNameUp.CheckedChanged += chkDatabaseNameUp_CheckedChanged;
            chkDatabaseNameDown.CheckedChanged += chkDatabaseNameDown_CheckedChanged;
            chkDatabaseSizeUp.CheckedChanged += chkDatabaseSizeUp_CheckedChanged;
            chkDatabaseSizeDown.CheckedChanged += chkDatabaseSizeDown_CheckedChanged;
            chkDatabaseBackupUp.CheckedChanged += chkDatabaseBackupUp_CheckedChanged;
            chkDatabaseBackupDown.CheckedChanged += chkDatabaseBackupDown_CheckedChanged;
            LayoutItems.Add(layoutControl1, 0, 430, 0, new (Control, string)[]
            {
                (labelControl1, null), (chkServerNoGroup, null), (chkServerNameUp, null), (chkServerNameDown, null),
                (labelControl2, null), (chkDatabaseShowSystem, null), (chkDatabaseNameUp, null), (chkDatabaseNameDown, null),
                (chkDatabaseSizeUp, null), (chkDatabaseSizeDown, null), (chkDatabaseBackupUp, null), (chkDatabaseBackupDown, null),
                (labelControl21, null)
            });
            //
            // page Export: default folder and the header of exported reports
            //
            lblEport.Text = "Export";
            checkEdit1.Text = "Save exports in a default folder";
            btnDefaultPath.Properties.Buttons.AddRange(new[] { new EditorButton() });
            labelControl18.Text = "Exports are saved in this folder without asking for one.";
            chHeader.Text = "Add a header to exported reports";
            chAuthor.Text = "Author";
            chDateTime.Text = "Date and time";
            chLegal.Text = "Legal notice";
            checkEdit1.CheckedChanged += checkEdit1_CheckedChanged;
            btnDefaultPath.ButtonClick += btnDefaultPath_ButtonClick;
            btnDefaultPath.EditValueChanged += btnDefaultPath_EditValueChanged;
            chHeader.CheckedChanged += chHeader_CheckedChanged;
            chAuthor.CheckedChanged += chAuthor_CheckedChanged;
            chDateTime.CheckedChanged += chDateTime_CheckedChanged;
            chLegal.CheckedChanged += chLegal_CheckedChanged;
            txtAutor.EditValueChanged += txtAutor_EditValueChanged;
            txtLegal.EditValueChanged += txtLegal_EditValueChanged;
            lueDateFormat.EditValueChanged += lueDateFormat_EditValueChanged;
            LayoutItems.Add(layoutControl5, 0, 430, 120, new (Control, string)[]
            {
                (lblEport, null), (checkEdit1, null), (btnDefaultPath, "Folder:"), (labelControl18, null), (chHeader, null),
                (chAuthor, null), (txtAutor, "Author name:"), (chDateTime, null), (lueDateFormat, "Date format:"),
                (chLegal, null), (txtLegal, "Legal text:")
            });
            navigationPage1.Controls.Add(layoutControl6);
            navigationPage2.Controls.Add(layoutControl1);
            navigationPage3.Controls.Add(layoutControl5);
            //
            // panelControl2: OK and Cancel under the pages
            //
            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnOk.Click += btnOk_Click;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.Click += btnCancel_Click;
            layoutControl2.Root = Root;
            layoutControl2.Dock = DockStyle.Fill;
            LayoutItems.AddButtons(layoutControl2, 6, 600, btnOk, btnCancel);
            panelControl2.Controls.Add(layoutControl2);
            panelControl2.Dock = DockStyle.Bottom;
            panelControl2.Height = 40;
            //
            // barManager1, tooltipControl1
            //
            barManager1.Form = this;
            foreach (var (dock, style) in new[] { (barDockControlTop, DockStyle.Top), (barDockControlBottom, DockStyle.Bottom), (barDockControlLeft, DockStyle.Left), (barDockControlRight, DockStyle.Right) })
            {
                dock.Manager = barManager1;
                dock.Dock = style;
                dock.Size = Size.Empty;
                barManager1.DockControls.Add(dock);
            }
            foreach (var check in new[] { chkServerNoGroup, chkServerNameUp, chkServerNameDown, chkDatabaseShowSystem, chkDatabaseNameUp, chkDatabaseNameDown, chkDatabaseSizeUp, chkDatabaseSizeDown, chkDatabaseBackupUp, chkDatabaseBackupDown })
            {
                check.ToolTipController = tooltipControl1;
            }
            //
            // OptionsForm
            //
            Controls.Add(navigationFrame1);
            Controls.Add(accordionControl1);
            Controls.Add(panelControl2);
            Controls.AddRange(new Control[] { barDockControlLeft, barDockControlRight, barDockControlBottom, barDockControlTop });
            LayoutItems.Dialog(this, "Options", new System.Drawing.Size(620, 440));
            Load += OptionsForm_Load;
            FormClosing += OptionsForm_FormClosing;
            ResumeLayout(false);
        }
    }
}
