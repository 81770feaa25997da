/*
 * Presents the application's options as a modal dialog whose pages are picked from an accordion
 * menu and which reads and writes the shared Settings.Default object. On load, every editor is
 * filled from the stored settings. OK validates the backup folder, copies every editor back into
 * the settings, applies the theme and saves. Cancel puts back the theme and backup folder captured
 * when the dialog was built, because the theme chooser, the update options control and the backup
 * folder check box write into Settings.Default while the dialog is still open. The accordion
 * handler maps left-click selections to pages and fills the date format list whenever the third
 * page is shown.
 */
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    public partial class OptionsForm : XtraForm
    {
        #region Private Fields

        /// <summary>
        /// Set on every mouse press over the accordion and true only for the left button. The
        /// selection handler reads it to tell a left-click choice from any other selection change.
        /// </summary>
        private bool m_isLeftClick;
        /// <summary>
        /// Index of the page last chosen by a left click, and so of the child element to put back
        /// when a selection arrives without a left click. It starts at 0, which matches the first
        /// element selected in the constructor.
        /// </summary>
        private int m_selectedMenu;
        /// <summary>
        /// This is the backup folder in effect when the dialog opened. Cancel restores it.
        /// </summary>
        private string m_backupPath;

        #endregion

        #region Designer Fields

        /// <summary>
        /// Holds designer-created components so that Dispose can release them together; it stays
        /// null when the designer adds none.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private SelsaRen.Common.UI.Controls.ThemeChooser themeChooser;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraBars.Navigation.NavigationFrame navigationFrame1;
        private DevExpress.XtraBars.Navigation.NavigationPage navigationPage1;
        private DevExpress.XtraBars.Navigation.NavigationPage navigationPage2;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement2;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement3;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.CheckEdit chkServerNameDown;
        private DevExpress.XtraEditors.CheckEdit chkServerNameUp;
        private DevExpress.XtraEditors.CheckEdit chkServerNoGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraEditors.CheckEdit chkDatabaseShowSystem;
        private DevExpress.XtraEditors.CheckEdit chkDatabaseBackupDown;
        private DevExpress.XtraEditors.CheckEdit chkDatabaseBackupUp;
        private DevExpress.XtraEditors.CheckEdit chkDatabaseSizeDown;
        private DevExpress.XtraEditors.CheckEdit chkDatabaseSizeUp;
        private DevExpress.XtraEditors.CheckEdit chkDatabaseNameDown;
        private DevExpress.XtraEditors.CheckEdit chkDatabaseNameUp;
        private DevExpress.XtraEditors.LabelControl labelControl7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem16;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        private DevExpress.XtraEditors.LabelControl labelControl21;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem28;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem29;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem38;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem26;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.LabelControl labelControl17;
        private DevExpress.XtraEditors.LabelControl labelControl16;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.LabelControl labelControl14;
        private DevExpress.XtraEditors.LabelControl labelControl13;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraEditors.CheckEdit checkEdit1;
        private DevExpress.XtraEditors.ButtonEdit btnDefaultPath;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem13;
        private DevExpress.XtraEditors.LabelControl labelControl18;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem16;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem17;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem18;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem19;
        private DevExpress.XtraEditors.LabelControl labelControl20;
        private DevExpress.XtraEditors.SpinEdit spIntervalGap;
        private DevExpress.XtraEditors.LabelControl labelControl19;
        private DevExpress.XtraEditors.LabelControl labelControl23;
        private AccordionControlCustom accordionControl1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement4;
        private DevExpress.XtraBars.Navigation.NavigationPage navigationPage3;
        private DevExpress.XtraLayout.LayoutControl layoutControl5;
        private DevExpress.XtraEditors.TextEdit txtLegal;
        private DevExpress.XtraEditors.TextEdit txtAutor;
        private DevExpress.XtraEditors.CheckEdit chLegal;
        private DevExpress.XtraEditors.CheckEdit chDateTime;
        private DevExpress.XtraEditors.CheckEdit chAuthor;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem32;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem33;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem34;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem36;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem37;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem39;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private DevExpress.XtraEditors.LabelControl lblEport;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup6;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem30;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem20;
        private DevExpress.XtraEditors.CheckEdit chHeader;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem35;
        private DevExpress.XtraEditors.LookUpEdit lueDateFormat;
        private DevExpress.XtraLayout.LayoutControl layoutControl6;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup8;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem41;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem42;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem45;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem44;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem46;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem43;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem27;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem22;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem47;
        private SelsaRen.Common.Controls.UpdateOptions updateOptions1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem48;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.Utils.ToolTipController tooltipControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem40;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem51;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem49;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;

        #endregion

        #region Constructor

        /// <summary>
        /// Wires the editors to the shared settings before the form is shown; the stored values are
        /// copied into the editors later, in OptionsForm_Load.
        /// </summary>
        public OptionsForm()
        {
            InitializeComponent();

            SetIcons();

            // Makes the path editor's first button show a custom glyph (the Clear icon set in
            // SetIcons); pressing it opens the folder browser in btnDefaultPath_ButtonClick.
            btnDefaultPath.Properties.Buttons[0].Kind = ButtonPredefines.Glyph;
            // The chooser is given Settings.Default itself, so theme picks land straight in the
            // stored settings; this is why Cancel must write SelectTheme back.
            themeChooser.ThemeOptions = Settings.Default;

            Theming.ApplyThemes(themeChooser.ThemeOptions);
            // Must run after the chooser is bound: it keeps the theme in effect at open so
            // btnCancel_Click can restore it.
            SelectTheme = Settings.Default.Theme;
            m_backupPath = Settings.Default.BackupPath;
            // Selects the first child of the first accordion group so the dialog opens on the
            // first page; m_isLeftClick is still false here, so the selection handler falls back
            // to element m_selectedMenu, which is 0.
            accordionControl1.SelectElement(accordionControl1.Elements[0].Elements[0]);

            // Like the theme chooser, the update options control edits Settings.Default directly,
            // so its changes are saved by whichever of OK or Cancel runs Settings.Save.
            updateOptions1.UpdaterOptions = Settings.Default;
        }

        /// <summary>
        /// Puts the small Clear icon on the path editor's button and the small Information icon on
        /// each hint label; called once from the constructor right after InitializeComponent, when
        /// the controls already exist.
        /// </summary>
        private void SetIcons()
        {
            btnDefaultPath.Properties.Buttons[0].ImageOptions.Image = (Icons.Clear).Small();
            labelControl18.Appearance.Image = (Icons.Information).Small();
            labelControl23.Appearance.Image = (Icons.Information).Small();
            labelControl17.Appearance.Image = (Icons.Information).Small();
            labelControl16.Appearance.Image = (Icons.Information).Small();
            labelControl15.Appearance.Image = (Icons.Information).Small();
            labelControl14.Appearance.Image = (Icons.Information).Small();
            labelControl13.Appearance.Image = (Icons.Information).Small();
            labelControl10.Appearance.Image = (Icons.Information).Small();
            labelControl9.Appearance.Image = (Icons.Information).Small();
            labelControl21.Appearance.Image = (Icons.Information).Small();
            labelControl12.Appearance.Image = (Icons.Information).Small();
            labelControl11.Appearance.Image = (Icons.Information).Small();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Theme name captured in the constructor and written back to the settings on Cancel; a
        /// caller may overwrite it before closing to change what Cancel restores.
        /// </summary>
        public string SelectTheme { get; set; }

        /// <summary>
        /// Reads the chooser's current theme, which is Settings.Default.Theme because the chooser
        /// was bound to that object, so it reflects picks made while the dialog was open even after
        /// Cancel.
        /// </summary>
        public string SelectedTheme
        {
            get
            {
                return themeChooser.ThemeOptions.Theme;
            }
        }

        #endregion

        #region Button Events

        /// <summary>
        /// Undoes the two settings the dialog changes while it is open: the theme (via the chooser)
        /// and the backup folder (via checkEdit1_CheckedChanged). Other edits were never copied to
        /// Settings.Default, so they need no undo.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Settings.Default.Theme = SelectTheme;
            Settings.Default.BackupPath = m_backupPath;
            Settings.Save(false);

            // Setting DialogResult closes the modal dialog after this handler returns.
            DialogResult = DialogResult.Cancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The folder is checked only when the backup folder box is ticked; an unticked box
            // passes even with a bad path, because the path is then stored as empty. On failure
            // the dialog stays open and nothing is saved.
            if (!Directory.Exists(btnDefaultPath.EditValue.ToString()) && checkEdit1.Checked)
            {
                MetroMessage.Info(this,"The selected folder is invalid. Select another folder");
                return;
            }

            // The form closes only after the handler finishes, so the saves below still run.
            DialogResult = DialogResult.OK;

            // Ticked stores the editor's text as the backup folder; unticked stores an empty
            // string, which OptionsForm_Load treats as "no folder" because Directory.Exists fails
            // on it.
            if (checkEdit1.Checked)
            {
                Settings.Default.BackupPath = btnDefaultPath.EditValue.ToString();
            }
            else
            {
                Settings.Default.BackupPath = "";
            }

            // Scales the spinner down by 1440 before storing it; the spinner's decimal value is
            // divided, then cast to double. Example: 30 is stored as 30 / 1440 ≈ 0.020833, and
            // OptionsForm_Load multiplies by 1440 to show 30 again.
            Settings.Default.IntervalGap = (double)(spIntervalGap.Value / 1440);
            Settings.Default.ShowSysDatabases = chkDatabaseShowSystem.Checked;
            Settings.Default.ServerGroup = chkServerNoGroup.Checked;
            Settings.Default.ServerNameAscending = chkServerNameUp.Checked;
            Settings.Default.ServerNameDescending = chkServerNameDown.Checked;
            Settings.Default.DatabaseNameAscending = chkDatabaseNameUp.Checked;
            Settings.Default.DatabaseNameDescending = chkDatabaseNameDown.Checked;
            Settings.Default.DatabaseSizeAscending = chkDatabaseSizeUp.Checked;
            Settings.Default.DatabaseSizeDescending = chkDatabaseSizeDown.Checked;
            Settings.Default.DatabaseBackupAscending = chkDatabaseBackupUp.Checked;
            Settings.Default.DatabaseBackupDescending = chkDatabaseBackupDown.Checked;

            // Texts are saved as shown, so placeholder text put in by OptionsForm_Load is stored
            // if the user never edits it.
            Settings.Default.txtLegal = txtLegal.Text;
            Settings.Default.chDateTime = chDateTime.Checked;
            Settings.Default.chAuthor = chAuthor.Checked;
            Settings.Default.chLegal = chLegal.Checked;
            Settings.Default.chHeader = chHeader.Checked;
            Settings.Default.chHeader = chHeader.Checked;
            Settings.Default.txtAuthor = txtAutor.Text;
            // The lookup gets its list only when the third page is opened; before that ItemIndex
            // has no list to index into, so the stored format index is left alone unless that page
            // was visited.
            if (lueDateFormat.Properties.DataSource != null) Settings.Default.DateFormatType1 = lueDateFormat.ItemIndex;
            Settings.Default.Theme = themeChooser.ThemeOptions.Theme;

            // Applies the chosen theme before saving; the chooser already wrote the theme name
            // into Settings.Default, and the assignment above keeps it explicit.
            Theming.ApplyThemes(themeChooser.ThemeOptions);
            Settings.Save(false);
        }

        #endregion

        /// <summary>
        /// Turns an accordion selection into a page switch. A left-click selection moves the
        /// navigation frame to the element's position among the first group's children and
        /// remembers it. Any other selection change puts the accordion back on the remembered
        /// element, so only left clicks change the page.
        /// </summary>
        private void accordionControl1_SelectedElementChanged(object sender, DevExpress.XtraBars.Navigation.SelectedElementChangedEventArgs e)
        {
            if (m_isLeftClick)
            {
                // IndexOf gives -1 for an element outside the first group, which leaves the frame
                // with no page selected.
                navigationFrame1.SelectedPageIndex = accordionControl1.Elements[0].Elements.IndexOf(e.Element);
                m_selectedMenu = navigationFrame1.SelectedPageIndex;
            }
            else
            {
                accordionControl1.SelectedElement = accordionControl1.Elements[0].Elements[m_selectedMenu];
            }

            // A cleared selection also clears the page, whatever the branch above did.
            if (e.Element == null)
            {
                navigationFrame1.SelectedPageIndex = -1;
            }

            // Page index 2 is the page holding the date format lookup; its list is rebuilt on
            // every visit, so each sample shows the current time.
            if (navigationFrame1.SelectedPageIndex == 2)
            {
                // Each format string becomes an item whose Value is the format and whose Display
                // is the current time rendered in that format with the user's culture.
                lueDateFormat.Properties.DataSource = HelpsArrays.DatesFormats
                        .Select(date =>
                            new DateFormatItem
                            {
                                Value = date,
                                Display = DateTime.Now.ToString(date, CultureInfo.CurrentCulture)
                            }
                        );
                lueDateFormat.Properties.DisplayMember = "Display";
                lueDateFormat.Properties.ValueMember = "Value";
                // Columns persist across visits while the data source is replaced, so the Display
                // column is added only once and not again on each return to the page.
                if (lueDateFormat.Properties.Columns.Count() < 1)
                {
                    lueDateFormat.Properties.Columns.Add(new LookUpColumnInfo("Display"));
                }
                lueDateFormat.Properties.ShowHeader = false;

                // Selects the stored index; a stored value with no matching row leaves ItemIndex
                // at -1, which the next check handles.
                lueDateFormat.ItemIndex = Settings.Default.DateFormatType1;

                // if checkbox is checked and there is no selected format
                if (chDateTime.Checked && lueDateFormat.ItemIndex == -1)
                {
                    lueDateFormat.ItemIndex = 2;
                }
            }
        }

        /// <summary>
        /// Copies every stored setting into its editor when the form loads; nothing is written back
        /// to the settings here apart from what checkEdit1_CheckedChanged does when the check box
        /// is set.
        /// </summary>
        private void OptionsForm_Load(object sender, EventArgs e)
        {
            // An empty stored author or legal text is shown as placeholder text instead of an
            // empty box; for example an empty txtAuthor shows "[Insert Author name]".
            txtAutor.Text = Settings.Default.txtAuthor == "" ? "[Insert Author name]" : Settings.Default.txtAuthor;
            txtLegal.Text = Settings.Default.txtLegal == "" ? "[Copyright ©]" : Settings.Default.txtLegal;
            chAuthor.Checked = Settings.Default.chAuthor;
            chDateTime.Checked = Settings.Default.chDateTime;
            chLegal.Checked = Settings.Default.chLegal;
            chHeader.Checked = Settings.Default.chHeader;

            chkServerNoGroup.Checked = Settings.Default.ServerGroup;
            chkServerNameUp.Checked = Settings.Default.ServerNameAscending;
            chkServerNameDown.Checked = Settings.Default.ServerNameDescending;
            chkDatabaseNameUp.Checked = Settings.Default.DatabaseNameAscending;
            chkDatabaseNameDown.Checked = Settings.Default.DatabaseNameDescending;
            chkDatabaseBackupUp.Checked = Settings.Default.DatabaseBackupAscending;
            chkDatabaseBackupDown.Checked = Settings.Default.DatabaseBackupDescending;
            chkDatabaseSizeUp.Checked = Settings.Default.DatabaseSizeAscending;
            chkDatabaseSizeDown.Checked = Settings.Default.DatabaseSizeDescending;
            chkDatabaseShowSystem.Checked = Settings.Default.ShowSysDatabases;

            // Reverses the division done on OK; the int cast drops any fraction, so a product of
            // 29.95 shows as 29.
            spIntervalGap.Value = (int)(Settings.Default.IntervalGap * 1440);

            // A stored folder that no longer exists is treated like no folder: the box is unticked
            // and the editor is cleared. Setting Checked here runs checkEdit1_CheckedChanged,
            // which in the ticked case already copies the stored path into the editor.
            if (Directory.Exists(Settings.Default.BackupPath))
            {
                checkEdit1.Checked = true;
                btnDefaultPath.EditValue = Settings.Default.BackupPath;
            }
            else
            {
                checkEdit1.Checked = false;
                // Clearing the editor runs btnDefaultPath_EditValueChanged, which does nothing for
                // empty text, so the box stays unticked.
                btnDefaultPath.EditValue = "";
            }
        }
        #region Checbox-es Events

        private void chkDatabaseShowSystem_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkServerNoGroup_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkServerNameUp_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkServerNameDown_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkDatabaseNameUp_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkDatabaseNameDown_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkDatabaseSizeUp_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkDatabaseSizeDown_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkDatabaseBackupUp_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkDatabaseBackupDown_CheckedChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region Button Events
            
        /// <summary>
        /// Opens a folder browser starting at the editor's current path and copies the chosen
        /// folder back only when the user confirms and the choice is not empty, so cancelling
        /// leaves the editor as it was.
        /// </summary>
        private void btnDefaultPath_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FolderBrowserDialog f = new FolderBrowserDialog();
            f.SelectedPath = (string)btnDefaultPath.EditValue;
            f.Description = "Select folder where you want to save export files";
            
            if (f.ShowDialog() == DialogResult.OK && !string.IsNullOrEmpty(f.SelectedPath))
            {
                // Changing the value runs btnDefaultPath_EditValueChanged, which ticks the backup
                // folder box.
                btnDefaultPath.EditValue = f.SelectedPath;
            }
        }

        private void btnFileName_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
         
        }

        #endregion

        /// <summary>
        /// Any non-empty path ticks the box, whether it was typed or picked; clearing the text does
        /// not untick it.
        /// </summary>
        private void btnDefaultPath_EditValueChanged(object sender, EventArgs e)
        {
            if (btnDefaultPath.Text != "")
            {
                checkEdit1.Checked = true;
            }
        }

        /// <summary>
        /// Keeps the check box, the path editor and Settings.Default.BackupPath in step. Ticking
        /// while the stored folder is missing copies the editor's text into the settings at once;
        /// ticking while it exists shows the stored folder in the editor; unticking clears the
        /// editor. Because the first branch writes the settings before OK, Cancel restores
        /// m_backupPath.
        /// </summary>
        private void checkEdit1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkEdit1.Checked && !Directory.Exists(Settings.Default.BackupPath))
            {
                Settings.Default.BackupPath = btnDefaultPath.EditValue.ToString();
            }
            else if (checkEdit1.Checked && Directory.Exists(Settings.Default.BackupPath))
            {
                btnDefaultPath.EditValue = Settings.Default.BackupPath;
            }
            else
            {
                // Clearing the editor runs btnDefaultPath_EditValueChanged with empty text, so it
                // does not tick the box again.
                btnDefaultPath.EditValue = "";
            }
        }

        private void accordionControl1_MouseClick(object sender, MouseEventArgs e)
        {
            
        }

        /// <summary>
        /// Runs before the selection change that a click causes, so the selection handler sees
        /// which button started it; a right click sets false, and the selection then snaps back.
        /// </summary>
        private void accordionControl1_MouseDown(object sender, MouseEventArgs e)
        {
            m_isLeftClick = e.Button == MouseButtons.Left;
        }

        private void txtLegal_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gives the date lookup row 2 as its default when date output is turned on and nothing is
        /// selected; unticking leaves the selection as it is.
        /// </summary>
        private void chDateTime_CheckedChanged(object sender, EventArgs e)
        {
            // if checkbox is checked and there is no selected format
            if (chDateTime.Checked && lueDateFormat.ItemIndex == -1)
            {
                lueDateFormat.ItemIndex = 2;
            }
        }

        private void chAuthor_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void chLegal_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void chHeader_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void txtAutor_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void lueDateFormat_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void OptionsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Releases the designer container's components, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
