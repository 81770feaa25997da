/*
 * Drives a dialog where the user picks a SQL Server instance and database, sets backup folders,
 * naming templates, schedules and a list of log shipping destinations, then runs the resulting
 * jobs. Choosing a server stores its record from ServerExplorer in m_serverInfo, which fills the
 * database list and must be present before folder browsing or schedule editing. Three rich edit
 * controls hold the naming templates; they share one font, background and syntax-highlighting
 * setup applied through m_richEditControls, and AddText rewrites their text and then reapplies the
 * font. Destinations live in a binding list shown by the destination grid, and adding or editing
 * goes through a separate destination wizard with a duplicate check. On OK the data is validated
 * and written back, then m_jobs goes to a task execution dialog whose OK closes this form.
 * ServerExplorer must be set before the form is shown, since the Shown handler and the server
 * selection both read from it.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Controls;
using SelsaRen.Backup.UI.Enums;
using SelsaRen.Backup.UI.Extensions;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraRichEdit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Forms
{
	/// <summary>
	/// Log Shipping wizard form
	/// </summary>
	public partial class LogShippingWizardForm : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// Syntax highlight service
        /// </summary>
        private CustomSyntaxHighlightService customSyntaxHighlightService;
        /// <summary>
        /// Server explorer
        /// </summary>
        public ServerExplorer ServerExplorer { get; set; }
		/// <summary>
		/// List of log shipping destinations
		/// </summary>
		private BindingList<LogShippingDestination> m_destinations = new BindingList<LogShippingDestination>();
        /// <summary>
        /// List of jobs
        /// </summary>
        private List<JobInfo> m_jobs = new List<JobInfo>();
        /// <summary>
        /// Add a list of Rich Edit Controls
        /// </summary>
        private List<RichEditControl> m_richEditControls = new List<RichEditControl>();
        /// <summary>
        /// Server information
        /// </summary>
        private SqlServerInfo m_serverInfo;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraLayout.LayoutControl layoutControl2;
        private DevExpress.XtraEditors.ComboBoxEdit cmbDatabase;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSqlServer;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem4;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem5;
        private DevExpress.XtraEditors.CheckEdit chkBackupFolderIsSharedFolder;
        private DevExpress.XtraEditors.ButtonEdit tbSharedFolder;
        private DevExpress.XtraEditors.ButtonEdit tbBackupFolder;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem6;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem7;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem8;
        private DevExpress.XtraEditors.CheckEdit chkInitializeDestinationsWithFullBackup;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem10;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem3;
        private DevExpress.XtraLayout.LayoutControl layoutControl3;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup3;
        private DevExpress.XtraEditors.CheckEdit rbUseServerDefaultCompressionSettings;
        private DevExpress.XtraEditors.CheckEdit rbCompress;
        private DevExpress.XtraEditors.CheckEdit rbDoNotCompress;
        private DevExpress.XtraEditors.SpinEdit intDeleteBackupFilesOlderThanDays;
        private DevExpress.XtraEditors.CheckEdit chkDeleteBackupFilesOlderThan;
        private DevExpress.XtraLayout.LayoutControl layoutControl4;
        private SelsaRen.Backup.UI.Controls.Notification notification;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem5;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem7;
        private DevExpress.XtraEditors.ButtonEdit tbRestoreSchedule;
        private DevExpress.XtraEditors.ButtonEdit tbBackupSchedule;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem14;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem15;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem8;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem9;
        private DevExpress.XtraEditors.SpinEdit intRetryUpToTimes;
        private DevExpress.XtraEditors.SpinEdit intAfterEachSeconds;
        private DevExpress.XtraBars.Navigation.AccordionControlElement accordionControlElement1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemLogShipping;
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemAdvanced;
        private DevExpress.XtraBars.Navigation.AccordionControlElement itemNotification;
        private DevExpress.XtraBars.Navigation.NavigationFrame navigationFrame;
        private DevExpress.XtraBars.Navigation.NavigationPage pageLogShipping;
        private DevExpress.XtraBars.Navigation.NavigationPage pageAdvanced;
        private DevExpress.XtraBars.Navigation.NavigationPage pageNotification;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem13;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem6;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle4;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle3;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle2;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem20;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem21;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem22;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem11;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem12;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem17;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem19;
        private DevExpress.XtraLayout.SimpleLabelItem simpleLabelItem1;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem10;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem11;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem12;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem18;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem31;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem32;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem13;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem14;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem15;
        private SelsaRen.Backup.UI.Controls.GroupTitle groupTitle5;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem23;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem16;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem17;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem27;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem18;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem19;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem20;
        private AccordionControlCustom navigation;
        private DevExpress.XtraLayout.SimpleLabelItem lblDestination;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem21;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem22;
        private DevExpress.XtraLayout.LayoutControl layoutControl5;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup4;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem30;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem29;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem23;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem3;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
        private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem24;
        private DevExpress.XtraEditors.SimpleButton btnBackupName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem33;
        private DevExpress.XtraRichEdit.RichEditControl rtbBackupName;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem34;
        private DevExpress.XtraEditors.SimpleButton btnBackupFilename;
        private DevExpress.XtraEditors.SimpleButton btnBackupDescription;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem25;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem35;
        private DevExpress.XtraRichEdit.RichEditControl rtbBackupDescription;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem36;
        private DevExpress.XtraRichEdit.RichEditControl rtbBackupFilename;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem26;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private SelsaRen.Backup.UI.Controls.DestinationGrid destinationGrid;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem24;
        private DevExpress.XtraEditors.DropDownButton btnGenerate;
        private DevExpress.XtraBars.BarButtonItem btnScript;
        private DevExpress.XtraBars.BarButtonItem btnBatch;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem9;
        private DevExpress.XtraBars.PopupMenu popupMenu1;

        /// <summary>
        /// Constructor
        /// </summary>
        public LogShippingWizardForm()
		{
			// InitializeComponent must run first, because every call below works on the controls
			// it creates.
			InitializeComponent();
            navigation.StyleController = null;

			SetIcons();

			navigation.SelectedElement = itemLogShipping;

			HelpButtonClicked += LogShippingWizardForm_HelpButtonClicked;

            // FillRichEditList has to come before the two styling calls: with no control argument
            // both walk m_richEditControls, and run earlier they would find an empty list and
            // style nothing.
            FillRichEditList();
			SetVariablesFontStyle();
            SetRichTextEditorGui();

			// Binds m_destinations to the grid and hooks its add and edit events, so the grid and
			// this form work on the same list.
			InitDestinationGrid();
		}

        /// <summary>
        /// Set colors to rich edit controls
        /// </summary>
        /// <param name="windowColor">Color of the window</param>
        /// <param name="control">Rich edit control</param>
        public void SetColors(System.Drawing.Color windowColor, RichEditControl control = null)
        {
            // With no control given, the pass covers all three template editors in
            // m_richEditControls; a given control is styled on its own.
            bool isNotProvided = control == null;
            List<RichEditControl> controlList = new List<RichEditControl>();

            if (!isNotProvided)
            {
                controlList.Add(control);
            }
            else
            {
                controlList = m_richEditControls;
            }

            foreach (var richEditControl in controlList)
            {
                if (
                    richEditControl == null || 
                    richEditControl.Document == null || 
                    richEditControl.Document.DefaultCharacterProperties == null || 
                    richEditControl.ActiveView == null
                )
                {
                    return;
                }
                
                // The default character and paragraph back colors, the control and its active view
                // all get the same color, so text, paragraphs and the empty area share one
                // background.
                richEditControl.Document.DefaultCharacterProperties.BackColor = windowColor;
                richEditControl.Document.DefaultParagraphProperties.BackColor = windowColor;

                richEditControl.BackColor = windowColor;
                richEditControl.ActiveView.BackColor = windowColor;

			    // The editor's current default foreground color becomes the highlight service's
			    // default text color, so plain text keeps that color once the service is swapped
			    // in.
			    SetSyntaxHighlight(richEditControl.Document.DefaultCharacterProperties.ForeColor, richEditControl);
                // Called without an argument, this reapplies the label-derived font to every
                // template editor, not only the current one.
                SetVariablesFontStyle();
            }
        }

		/// <summary>
		/// Inserts text at the caret, or replaces the current selection with it, by editing the
		/// plain Text string and then moving the caret to just after the inserted text. Because
		/// Text is rewritten as a whole, the font defaults are applied again at the end.
		/// </summary>
		private void AddText(string text, RichEditControl control)
		{
			int caretPosition = 0;

			if (control.Document.Selection.Length != 0)
			{
				int currentPosition = control.Document.Selection.Start.ToInt();

				// When the selection reaches the very end of the sub-document, one character fewer
				// is removed from Text. Example: document length 10, selection start 4 and length
				// 6 give 4 + 6 = 10, so 5 characters are removed from index 4; with length 5 the
				// sum is 9 and all 5 are removed.
				int length = control.Document.SubDocument.Length == control.Document.Selection.Length + currentPosition ? control.Document.Selection.Length - 1 : control.Document.Selection.Length;

				// Removing and then inserting at the same index puts the new text exactly where
				// the selection began.
				control.Text = control.Text.Remove(currentPosition, length);
				control.Text = control.Text.Insert(currentPosition, text);

				// Example: inserting "%Date%" (6 characters) at index 4 leaves the caret at 10,
				// right after the inserted text.
				caretPosition = currentPosition + text.Length;

				DevExpress.XtraRichEdit.API.Native.DocumentPosition caretPositionInDocument = control.Document.SubDocument.CreatePosition(caretPosition);
				control.Document.CaretPosition = caretPositionInDocument;
			}
			else
			{
				// Without a selection the caret offset is the insert point; in an empty editor it
				// is 0, so the Shown handler's defaults become the whole text.
				caretPosition = control.Document.CaretPosition.ToInt();

				control.Text = control.Text.Insert(caretPosition, text);

				caretPosition = caretPosition + text.Length;

				DevExpress.XtraRichEdit.API.Native.DocumentPosition caretPositionInDocument = control.Document.SubDocument.CreatePosition(caretPosition);
				control.Document.CaretPosition = caretPositionInDocument;
			}

			SetVariablesFontStyle();
		}

		/// <summary>
		/// Same duplicate rule as DestinationGrid_AddClicked: a destination counts as already
		/// listed when every compared field matches and the data folders agree.
		/// </summary>
		private void btnAddDestination_Click(object sender, EventArgs e)
		{
			LogShippingDestinationWizardForm destinationWizardForm = new LogShippingDestinationWizardForm(null);

			if (destinationWizardForm.ShowDialog() == DialogResult.OK)
			{
				bool destinationFound = false;

				LogShippingDestination destination = destinationWizardForm.Destination;

				LogShippingDestination storedDestination = m_destinations.Where(item => item.Database == destination.Database &&
																						item.DisconectUsers == destination.DisconectUsers &&
																						item.LocalFolder == destination.LocalFolder &&
																						item.RecoveryMode == destination.RecoveryMode &&
																						item.Server.InstanceName == destination.Server.InstanceName)
																				.FirstOrDefault();

				if (storedDestination != null)
				{
					if (storedDestination.DataFolders != null &&
						destination.DataFolders != null &&
						storedDestination.DataFolders.DataFolder == destination.DataFolders.DataFolder &&
						storedDestination.DataFolders.LogFolder == destination.DataFolders.LogFolder)
					{
						destinationFound = true;
					}

					if (storedDestination.DataFolders == null &&
						destination.DataFolders == null)
					{
						destinationFound = true;
					}

					if (destinationFound)
					{
						MetroMessage.Info(this, Properties.Strings.LogShippingDestinationAlreadyExist);
						return;
					}
				}

				m_destinations.Add(destinationWizardForm.Destination);
			}
		}

		/// <summary>
		/// The generator edits the current description template and returns the result in Filename.
		/// On OK the editor is emptied first, so AddText writes the returned text into an empty
		/// control instead of merging it into the old one.
		/// </summary>
		private void btnBackupDescription_Click(object sender, EventArgs e)
		{
			BackupFilenameGenerator generator = new BackupFilenameGenerator(GeneratorMode.EditBackupDescription, null, rtbBackupDescription.Text, null);

			if (generator.ShowDialog() == DialogResult.OK)
			{
				rtbBackupDescription.Text = "";
				AddText(generator.Filename, rtbBackupDescription);
			}
		}

		/// <summary>
		/// Same flow as the description button, with the filename template and generator mode.
		/// </summary>
		private void btnBackupFilename_Click(object sender, EventArgs e)
		{
			BackupFilenameGenerator generator = new BackupFilenameGenerator(GeneratorMode.EditBackupFilename, null, rtbBackupFilename.Text, null);

			if (generator.ShowDialog() == DialogResult.OK)
			{
				rtbBackupFilename.Text = "";
				AddText(generator.Filename, rtbBackupFilename);
			}
		}

		/// <summary>
		/// Same flow as the description button, with the backup name template and generator mode.
		/// </summary>
		private void btnBackupName_Click(object sender, EventArgs e)
		{
			BackupFilenameGenerator generator = new BackupFilenameGenerator(GeneratorMode.EditBackupName, null, rtbBackupName.Text, null);

			if (generator.ShowDialog() == DialogResult.OK)
			{
				rtbBackupName.Text = "";
				AddText(generator.Filename, rtbBackupName);
			}
		}

		private void btnGenerateScript_Click(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Data is written back only after it validates. The form closes with OK only when the task
		/// execution dialog itself returns OK; otherwise the wizard stays open so settings can be
		/// changed and run again.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if (ValidateData())
			{
				UpdateData();

				TaskExcutionForm form = new TaskExcutionForm(m_jobs, false);
				if (form.ShowDialog() == DialogResult.OK)
				{
					DialogResult = DialogResult.OK;
				}
			}
		}

		/// <summary>
		/// The separate shared folder box can only be edited while the backup folder is not marked
		/// as the shared folder itself.
		/// </summary>
		private void chkBackupFolderIsSharedFolder_CheckedChanged(object sender, EventArgs e)
		{
			tbSharedFolder.Enabled = !chkBackupFolderIsSharedFolder.Checked;
		}

		/// <summary>
		/// Unchecking asks for confirmation, and only Yes leaves the box unchecked; No or Cancel
		/// check it again. Setting Checked back to true raises this handler again, but with the box
		/// checked it does nothing.
		/// </summary>
		private void chkInitializeDestinationsWithFullBackup_CheckedChanged(object sender, EventArgs e)
		{
			if (!chkInitializeDestinationsWithFullBackup.Checked)
			{

				DialogResult result = MetroMessage.Question(this, Properties.Strings.LogShippingDestinationInitializationQuestion, MessageBoxButtons.YesNoCancel);
				if (result == DialogResult.No ||
					result == DialogResult.Cancel)
				{
					chkInitializeDestinationsWithFullBackup.Checked = true;
				}
			}
		}

		/// <summary>
		/// System databases are drawn in italics; items that are not DatabaseInfo are drawn
		/// unchanged.
		/// </summary>
		private void cmbDatabase_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
		{
			DatabaseInfo database = e.Item as DatabaseInfo;
			if (database == null)
			{
				return;
			}

			if (database.IsSystemDatabase)
			{
				e.Appearance.FontStyleDelta = System.Drawing.FontStyle.Italic;
			}
		}

		/// <summary>
		/// Each server choice looks up the loaded server record by full address and stores it in
		/// m_serverInfo, which the database list, folder browser and schedule editor depend on.
		/// Exceptions are logged and shown as a warning instead of leaving the event handler.
		/// </summary>
		private void cmbSqlServer_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
            {
				SqlInstanceAddress serverAddress = cmbSqlServer.SelectedItem as SqlInstanceAddress;
				// A cleared selection has no SelectedItem, so the handler returns without touching
				// m_serverInfo.
				if (serverAddress == null)
				{
					return;
				}
                Cursor = Cursors.WaitCursor;

                m_serverInfo = ServerExplorer.LoadedServers.FirstOrDefault(i => i.Address.FullAddress == serverAddress.FullAddress);

                // Azure servers are rejected: the server selection, the stored record and the
                // database list are all reset, leaving the form as if no server had been chosen.
                if (m_serverInfo.IsAzure)
                {
                    MetroMessage.Info(this, Properties.Strings.AzureOperationsNotSupported);
                    // The wait cursor is restored on this branch too, because it returns before
                    // the later reset.
                    Cursor = Cursors.Default;

                    cmbSqlServer.SelectedIndex = -1;
                    m_serverInfo = null;
                    cmbDatabase.Properties.Items.Clear();
                    cmbDatabase.SelectedIndex = -1;
                    return;
                }

                Cursor = Cursors.Default;

                // Only non-Azure servers reach this point, where the database list is rebuilt for
                // the new record.
                SetWizardNewServerSelected();
            }
            catch (Exception ex)
            {
				Logger.Exception(ex);
				MetroMessage.Warning(this, ex.Message, MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Opens the destination wizard for a new entry and rejects it if an equal destination is
		/// already listed. A match needs the same database, disconnect setting, local folder,
		/// recovery mode and server instance name, plus either identical data and log folders or no
		/// data folders on both sides; one side with data folders and the other without counts as a
		/// different destination.
		/// </summary>
		private void DestinationGrid_AddClicked(object sender, EventArgs e)
		{
			LogShippingDestinationWizardForm destinationWizardForm = new LogShippingDestinationWizardForm(null);

			if (destinationWizardForm.ShowDialog() == DialogResult.OK)
			{
				bool destinationFound = false;

				LogShippingDestination destination = destinationWizardForm.Destination;

				LogShippingDestination storedDestination = m_destinations.Where(item => item.Database == destination.Database &&
																						item.DisconectUsers == destination.DisconectUsers &&
																						item.LocalFolder == destination.LocalFolder &&
																						item.RecoveryMode == destination.RecoveryMode &&
																						item.Server.InstanceName == destination.Server.InstanceName)
																				.FirstOrDefault();

				if (storedDestination != null)
				{
					if (storedDestination.DataFolders != null &&
						destination.DataFolders != null &&
						storedDestination.DataFolders.DataFolder == destination.DataFolders.DataFolder &&
						storedDestination.DataFolders.LogFolder == destination.DataFolders.LogFolder)
					{
						destinationFound = true;
					}

					if (storedDestination.DataFolders == null &&
						destination.DataFolders == null)
					{
						destinationFound = true;
					}

					if (destinationFound)
					{
						MetroMessage.Info(this, Properties.Strings.LogShippingDestinationAlreadyExist);
						return;
					}
				}

				m_destinations.Add(destinationWizardForm.Destination);

				// The grid is redrawn after the list changes so the new row appears.
				destinationGrid.RefreshDataSource();
			}
		}

		/// <summary>
		/// Works on the first checked row only and does nothing when none is checked. The stored
		/// destination with the same database and server full address is opened in the wizard, and
		/// the grid is refreshed after OK.
		/// </summary>
		private void DestinationGrid_EditClicked(object sender, EventArgs e)
		{
			LogShippingDestination sourceRow = destinationGrid.GridViewHelper.GetCheckedRowsObjects<LogShippingDestination>().FirstOrDefault();
			if (sourceRow != null)
			{
				LogShippingDestination destination = m_destinations.Where(i => i.Database == sourceRow.Database &&
																			   i.Server.FullAddress == sourceRow.Server.FullAddress)
																  .FirstOrDefault();
				if (destination != null)
				{
					LogShippingDestinationWizardForm destinationWizardForm = new LogShippingDestinationWizardForm(destination);
					if (destinationWizardForm.ShowDialog() == DialogResult.OK)
					{
						destination = destinationWizardForm.Destination;

						destinationGrid.RefreshDataSource();
					}
				}
			}
		}

        /// <summary>
        /// The order is name, description and filename; this list is what SetColors and
        /// SetVariablesFontStyle walk when no single control is passed.
        /// </summary>
        private void FillRichEditList()
        {
            m_richEditControls.Add(rtbBackupName);
            m_richEditControls.Add(rtbBackupDescription);
            m_richEditControls.Add(rtbBackupFilename);
        }

        /// <summary>
        /// The grid gets the same BindingList instance as m_destinations, so adds to the list show
        /// up after a refresh.
        /// </summary>
        private void InitDestinationGrid()
		{
			destinationGrid.InitGrid(DestinationGridType.ServerAndDatabase);
			destinationGrid.SetDataSource(m_destinations);

			destinationGrid.AddClicked += DestinationGrid_AddClicked;
			destinationGrid.EditClicked += DestinationGrid_EditClicked;
		}

		private void LogShippingWizardForm_HelpButtonClicked(object sender, CancelEventArgs e)
		{
            HelperRunner.ShowHelp();
        }

		/// <summary>
		/// Runs once the form is visible: it fills the three templates, lists the servers and
		/// preselects whatever ServerExplorer has selected. Pending window messages are processed
		/// first.
		/// </summary>
		private void LogShippingWizardForm_Shown(object sender, EventArgs e)
		{
			Application.DoEvents();

			// Default templates built from %...% placeholders; each lands at caret 0 of an empty
			// editor.
			AddText("%Database% - %BackupType% backup", rtbBackupName);
			AddText("%BackupType% backup of %Database% on %Date% %Time24h%", rtbBackupDescription);
			AddText("%Database%_%BackupType%_%Date%_%Time24h%.bak", rtbBackupFilename);

            // The server combo offers the address of every server already loaded in
            // ServerExplorer, the same collection the selection handler searches.
            List<SqlInstanceAddress> instanceAddressesList = ServerExplorer.LoadedServers.Select(i => i.Address).ToList();
			cmbSqlServer.Properties.Items.AddRange(instanceAddressesList);

			SqlServerInfo selectedSqlServer = ServerExplorer.SelectedSqlServer;
			if (selectedSqlServer != null)
			{
				// Setting SelectedItem raises the selection handler, which loads m_serverInfo and
				// the database list.
				cmbSqlServer.SelectedItem = selectedSqlServer.Address;
			}

			// A selected database overrides the server choice with its own address. The server is
			// set before the database because the server handler clears and refills the database
			// items, which would drop a database chosen earlier.
			DatabaseInfo selectedDatabase = ServerExplorer.SelectedDatabase;
			if (selectedDatabase != null)
			{
				cmbSqlServer.SelectedItem = selectedDatabase.Address;
				cmbDatabase.SelectedItem = selectedDatabase;
			}
		}

		/// <summary>
		/// Maps each accordion item to its page; any other element leaves the current page shown.
		/// </summary>
		private void navigation_SelectedElementChanged(object sender, DevExpress.XtraBars.Navigation.SelectedElementChangedEventArgs e)
		{
			if (e.Element == itemLogShipping)
			{
				navigationFrame.SelectedPage = pageLogShipping;
			}
			else if (e.Element == itemAdvanced)
			{
				navigationFrame.SelectedPage = pageAdvanced;
			}
			else if (e.Element == itemNotification)
			{
				navigationFrame.SelectedPage = pageNotification;
			}
		}

		/// <summary>
		/// The first button of each folder picker gets the small open icon.
		/// </summary>
		private void SetIcons()
		{
			tbBackupFolder.Properties.Buttons[0].Image = Common.UI.Icons.Open.Small();
			tbSharedFolder.Properties.Buttons[0].Image = Common.UI.Icons.Open.Small();
		}

		/// <summary>
		/// The system Window color is translated through the active skin so the editors match the
		/// skin's window background, then applied to all three editors.
		/// </summary>
		private void SetRichTextEditorGui()
		{
            System.Drawing.Color windowColor = CommonSkins.GetSkin(UserLookAndFeel.Default.ActiveLookAndFeel).TranslateColor(System.Drawing.SystemColors.Window);
            SetColors(windowColor);
		}

		/// <summary>
		/// Each call builds a new highlight service bound to this control's document and replaces
		/// the control's syntax highlight service with it; the field keeps only the most recent
		/// one. The color argument becomes the default foreground of the service's font style. A
		/// null control or document leaves the control unchanged.
		/// </summary>
		private void SetSyntaxHighlight(System.Drawing.Color? windowColor, RichEditControl control)
		{
			if (control == null || control.Document == null)
            {
                return;
            }

            customSyntaxHighlightService = new CustomSyntaxHighlightService(control.Document);
            customSyntaxHighlightService.SetDefaultFontStyle.ForeColor = windowColor;
            control.ReplaceService<DevExpress.XtraRichEdit.Services.ISyntaxHighlightService>(customSyntaxHighlightService);
        }

        /// <summary>
        /// The editors' default font name and size are taken from labelControl1's font, so the
        /// templates use the same font as that label. With no control given, all three template
        /// editors are updated.
        /// </summary>
        private void SetVariablesFontStyle(RichEditControl Control = null)
        {
            bool isNotProvided = Control == null;
            List<RichEditControl> controlList = new List<RichEditControl>();

            if(!isNotProvided)
            {
                controlList.Add(Control);
            }
            else
            {
                controlList = m_richEditControls;
            }

            foreach (var richEditControl in controlList)
            {
                if (richEditControl == null || richEditControl.Document == null || richEditControl.Document.DefaultCharacterProperties == null)
                {
                    return;
                }

                richEditControl.Document.DefaultCharacterProperties.FontName = labelControl1.Font.FontFamily.Name;
                richEditControl.Document.DefaultCharacterProperties.FontSize = labelControl1.Font.Size;
            }
        }

		/// <summary>
		/// The database list and its selection are cleared before refilling, so databases of a
		/// previous server never remain. With no server record the CheckAgent message is shown
		/// instead.
		/// </summary>
		private void SetWizardNewServerSelected()
		{
			cmbDatabase.Properties.Items.Clear();
			cmbDatabase.SelectedIndex = -1;

			if (m_serverInfo != null)
			{
				cmbDatabase.Properties.Items.AddRange(m_serverInfo.Databases);
			}
            else
            {
				MetroMessage.Info(this, Properties.Strings.CheckAgent);
            }

		}

		/// <summary>
		/// Needs a chosen server, because the browser is opened for that server's address. The
		/// current text preselects the location, and the box changes only when the browser returns
		/// OK.
		/// </summary>
		private void tbBackupFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			if (m_serverInfo == null)
			{
				MetroMessage.Info(this, Properties.Strings.ServerInstanceIsNotProvided);
				return;
			}

			FilesAndFoldersBrowserForm form = new FilesAndFoldersBrowserForm(m_serverInfo.Address,
                                                                             ExplorerType.SqlServer,
                                                                             SearchLocation.Default);
			form.SelectedLocation = tbBackupFolder.Text;
			if (form.ShowDialog() == DialogResult.OK)
			{
				tbBackupFolder.Text = form.SelectedLocation;
			}
		}

		/// <summary>
		/// The Tag holds the ScheduleInfo last confirmed and the text shows its Description; the
		/// first time the Tag is empty, so the wizard receives null. The wizard also gets the
		/// server's full address as its instance name, and both Tag and text change only on OK.
		/// </summary>
		private void tbBackupSchedule_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			if (m_serverInfo == null)
			{
				MetroMessage.Info(this, Properties.Strings.ServerInstanceIsNotProvided);
				return;
			}

			ScheduleWizardForm scheduleWizardForm = new ScheduleWizardForm(tbBackupSchedule.Tag as ScheduleInfo);

			scheduleWizardForm.InstanceName = m_serverInfo.Address.FullAddress.ToString();

			if (scheduleWizardForm.ShowDialog() == DialogResult.OK)
			{
				tbBackupSchedule.Tag = scheduleWizardForm.Schedule;
				tbBackupSchedule.Text = scheduleWizardForm.Schedule.Description;
			}
		}
    }
}
