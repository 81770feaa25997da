/*
 * A modal dialog that edits one InstanceDestination, either as a disk path or as a credential plus
 * storage container. The constructor keeps the destination, and the Shown handler asks the server
 * for its info, refills both combos and copies the destination into the controls through UpdateUI.
 * While the user edits, each change of credential or container is written into the destination at
 * once, so the read-only URL box can show its UrlDestination. On OK, ValidateData checks the
 * fields for the selected type and UpdateData writes them back before the dialog closes with OK.
 */
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Backup.UI.Properties;
using System;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Forms
{
	/// <summary>
	/// Edits the InstanceDestination passed in. On OK it holds either a disk path or a credential
	/// plus container, depending on the chosen type.
	/// </summary>
	public class BackupDestinationForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// The destination being edited. UpdateUI reads from it; the change handlers and UpdateData
		/// write into it.
		/// </summary>
		private InstanceDestination m_destination;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraLayout.LayoutControl layoutControl1;
		private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem1;
		private DevExpress.XtraLayout.EmptySpaceItem emptySpaceItem2;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem2;
		private DevExpress.XtraEditors.ComboBoxEdit cmbDestinationType;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItem28;
		private DevExpress.XtraEditors.ButtonEdit tbDiskDestination;
		private DevExpress.XtraLayout.LayoutControlItem layoutDestination;
		private DevExpress.XtraEditors.ComboBoxEdit cmbCredentials;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItemCredentials;
		private DevExpress.XtraEditors.TextEdit tbStorageContainer;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItemContainer;
		private DevExpress.XtraEditors.TextEdit tbUrl;
		private DevExpress.XtraLayout.LayoutControlGroup layoutAzure;
		private DevExpress.XtraLayout.LayoutControlItem layoutControlItemURL;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;

		public BackupDestinationForm(InstanceDestination destination)
		{
			InitializeComponent();
			m_destination = destination;
			// The title reads destination.Instance, so a null destination or Instance throws here.
			Text = string.Format("Backup destination for {0}", destination.Instance.FullAddress);
		}

		private void BackupDestinationForm_Shown(object sender, EventArgs e)
		{
			// This lets the form paint before the server call below blocks the UI thread.
			Application.DoEvents();

			SqlServerInfo info = null;

			try
			{
				// On an exception the error is shown and logged, and info stays null.
				info = XController.Instance.GetServerInfo(m_destination.Instance);
			}
			catch (Exception ex)
			{
				MetroMessage.Exception(this, ex);
				Logger.Exception(ex);
			}

			// If the server lookup failed or returned nothing, the combos are not refilled and
			// UpdateUI is not run, so the controls keep their designer defaults.
			if (info == null)
				return;

			// The designer fills this combo with the strings "Disk" and "Azure". They are swapped
			// for DestinationType values because UpdateUI selects the item by enum value, which
			// would not match a string.
			cmbDestinationType.Properties.Items.Clear();
			cmbDestinationType.Properties.Items.Add(DestinationType.Disk);
			cmbDestinationType.Properties.Items.Add(DestinationType.Azure);
			cmbCredentials.Properties.Items.Clear();
			cmbCredentials.Properties.Items.AddRange(info.Credentials);
			
			// UpdateUI must run after both combos are filled, since it selects items from them.
			UpdateUI();
		}

		private void cmbCredentials_EditValueChanged(object sender, EventArgs e)
		{
			// The URL is read back from m_destination, so the credential must be stored first. A
			// null selection is stored as null.
			m_destination.Credentials = cmbCredentials.SelectedItem as SqlCredentialInfo;
			tbUrl.Text = m_destination.UrlDestination;
		}

		private void tbStorageContainer_EditValueChanged(object sender, EventArgs e)
		{				
			// The storage container is stored first, so the URL below reflects the text as typed.
			m_destination.StorageContainer = tbStorageContainer.Text;
			tbUrl.Text = m_destination.UrlDestination;
		}

		private void tbDiskDestination_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// The browser is limited to drives and folders on the disk of the destination's
			// instance.
			FilesAndFoldersBrowserForm f = new FilesAndFoldersBrowserForm(m_destination.Instance, SelsaRen.Backup.Shared.Classes.ExplorerType.OnlyDrivesAndFolders,
				SelsaRen.Backup.Shared.Classes.SearchLocation.Disk, null, false);

			// If the browser is cancelled, the current path is left as it was.
			if (f.ShowDialog() == DialogResult.OK)
			{
				tbDiskDestination.Text = f.SelectedLocation;
			}
		}

		private void cmbDestinationType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is Disk only because the Shown handler adds Disk before Azure. Reordering
			// those items would also break ValidateData and UpdateData.
			bool diskSelected = (cmbDestinationType.SelectedIndex == 0);
			// An index of -1, meaning nothing is selected, also counts as not disk, so the Azure
			// group shows.
			layoutDestination.Visibility = diskSelected ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
			layoutAzure.Visibility = diskSelected ? DevExpress.XtraLayout.Utils.LayoutVisibility.Never : DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
		}

		private void btnOk_Click(object sender, EventArgs e)
		{
			// UpdateData runs only after every required field for the chosen type has passed
			// validation. Otherwise the dialog stays open.
			if (ValidateData())
			{
				UpdateData();
				DialogResult = DialogResult.OK;
			}
		}
		

		private void UpdateUI()
		{
			// Setting SelectedItem raises SelectedIndexChanged, which shows either the disk row or
			// the Azure group.
			cmbDestinationType.SelectedItem = m_destination.DestinationType;

			// Any type other than Disk takes the Azure branch.
			switch (m_destination.DestinationType)
			{
				case DestinationType.Disk:
					// tbDiskDestination has no change handler, so this does not write back into
					// m_destination.
					tbDiskDestination.Text = m_destination.DiskDestination;
					break;
				default:

					// The combo holds credential objects just loaded from the server, so they are
					// matched by Name rather than by reference. If no name matches, nothing is
					// selected and ValidateData will ask for a choice.
					foreach (var c in cmbCredentials.Properties.Items)
					{
						var cred = c as SqlCredentialInfo;

						if (cred != null &&  m_destination.Credentials != null && cred.Name == m_destination.Credentials.Name)
						{
							// This selection raises cmbCredentials_EditValueChanged. That stores
							// the server's credential object into m_destination.Credentials and
							// refreshes the URL.
							cmbCredentials.SelectedItem = cred;
							break;
						}
					}

					// This raises tbStorageContainer_EditValueChanged, which writes the same text
					// back and refreshes the URL.
					tbStorageContainer.Text = m_destination.StorageContainer;
					break;
			}
		}

		/// <summary>
		/// Stops at the first missing field, shows one message, and returns false.
		/// </summary>
		private bool ValidateData()
		{
			// On the disk branch, an empty or null path is rejected; the Azure fields are not
			// checked.
			if (cmbDestinationType.SelectedIndex == 0)
			{
				if ((string.IsNullOrEmpty(tbDiskDestination.Text)))
				{
					MetroMessage.Info(this, "Destination must be provided");
					return false;
				}
			}
			else
			{
				// A null selection fails this check, and so does an item that is not a
				// SqlCredentialInfo.
				if ((cmbCredentials.SelectedItem as SqlCredentialInfo) == null)
				{
					MetroMessage.Info(this, Strings.CredentialsAreNotProvided);
					return false;
				}

				if ((string.IsNullOrEmpty(tbStorageContainer.Text)))
				{
					MetroMessage.Info(this, Strings.ContainterIsNotProvided);
					return false;
				}
			}

			return true;
		}

		private void UpdateData()
		{
			// Only the fields for the chosen type are written. Values for the other type are left
			// as they were.
			if (cmbDestinationType.SelectedIndex == 0)
			{
				// DestinationType is set explicitly, so a type switched in the combo takes effect
				// only here.
				m_destination.DestinationType = DestinationType.Disk;
				m_destination.DiskDestination = tbDiskDestination.Text;
			}
			else
			{
				m_destination.DestinationType = DestinationType.Azure;
				m_destination.StorageContainer = tbStorageContainer.Text;
				m_destination.Credentials = cmbCredentials.SelectedItem as SqlCredentialInfo;
			}
		}

		/// <summary>
		/// components holds barManager1. The base Dispose handles the child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires the handlers for Shown, OK click, type change, credential
		/// change, container change and the browse button. btnCancel closes the dialog through its
		/// DialogResult. btnOk has no DialogResult, so the dialog closes on OK only when
		/// btnOk_Click sets one. The Azure rows sit in layoutAzure so that a single Visibility
		/// switch hides or shows all three.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
			tbDiskDestination = new DevExpress.XtraEditors.ButtonEdit();
			btnCancel = new DevExpress.XtraEditors.SimpleButton();
			btnOk = new DevExpress.XtraEditors.SimpleButton();
			cmbDestinationType = new DevExpress.XtraEditors.ComboBoxEdit();
			cmbCredentials = new DevExpress.XtraEditors.ComboBoxEdit();
			tbStorageContainer = new DevExpress.XtraEditors.TextEdit();
			tbUrl = new DevExpress.XtraEditors.TextEdit();
			layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
			layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
			emptySpaceItem1 = new DevExpress.XtraLayout.EmptySpaceItem();
			emptySpaceItem2 = new DevExpress.XtraLayout.EmptySpaceItem();
			layoutControlItem2 = new DevExpress.XtraLayout.LayoutControlItem();
			layoutControlItem28 = new DevExpress.XtraLayout.LayoutControlItem();
			layoutDestination = new DevExpress.XtraLayout.LayoutControlItem();
			layoutAzure = new DevExpress.XtraLayout.LayoutControlGroup();
			layoutControlItemCredentials = new DevExpress.XtraLayout.LayoutControlItem();
			layoutControlItemContainer = new DevExpress.XtraLayout.LayoutControlItem();
			layoutControlItemURL = new DevExpress.XtraLayout.LayoutControlItem();
			barManager1 = new DevExpress.XtraBars.BarManager(components);
			barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			((System.ComponentModel.ISupportInitialize)(layoutControl1)).BeginInit();
			layoutControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(tbDiskDestination.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbDestinationType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(cmbCredentials.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(tbStorageContainer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(tbUrl.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(emptySpaceItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItem28)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutDestination)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutAzure)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItemCredentials)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItemContainer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItemURL)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
			SuspendLayout();
			// 
			// layoutControl1
			// 
			layoutControl1.AllowCustomization = false;
			layoutControl1.Controls.Add(tbDiskDestination);
			layoutControl1.Controls.Add(btnCancel);
			layoutControl1.Controls.Add(btnOk);
			layoutControl1.Controls.Add(cmbDestinationType);
			layoutControl1.Controls.Add(cmbCredentials);
			layoutControl1.Controls.Add(tbStorageContainer);
			layoutControl1.Controls.Add(tbUrl);
			layoutControl1.Dock = DockStyle.Fill;
			layoutControl1.Location = new System.Drawing.Point(0, 0);
			layoutControl1.Name = "layoutControl1";
			layoutControl1.OptionsCustomizationForm.DesignTimeCustomizationFormPositionAndSize = new System.Drawing.Rectangle(1060, 240, 250, 350);
			layoutControl1.OptionsView.UseParentAutoScaleFactor = true;
			layoutControl1.Root = layoutControlGroup1;
			layoutControl1.Size = new System.Drawing.Size(520, 181);
			layoutControl1.TabIndex = 0;
			layoutControl1.Text = "layoutControl1";
			// 
			// tbDiskDestination
			// 
			tbDiskDestination.Location = new System.Drawing.Point(105, 36);
			tbDiskDestination.Name = "tbDiskDestination";
			tbDiskDestination.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton()});
			tbDiskDestination.Size = new System.Drawing.Size(403, 20);
			tbDiskDestination.StyleController = layoutControl1;
			tbDiskDestination.TabIndex = 24;
			tbDiskDestination.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(tbDiskDestination_ButtonClick);
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(435, 147);
			btnCancel.MaximumSize = new System.Drawing.Size(75, 0);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(73, 22);
			btnCancel.StyleController = layoutControl1;
			btnCancel.TabIndex = 5;
			btnCancel.Text = "Cancel";
			// 
			// btnOk
			// 
			btnOk.Location = new System.Drawing.Point(350, 147);
			btnOk.MaximumSize = new System.Drawing.Size(75, 0);
			btnOk.Name = "btnOk";
			btnOk.Size = new System.Drawing.Size(75, 22);
			btnOk.StyleController = layoutControl1;
			btnOk.TabIndex = 4;
			btnOk.Text = "OK";
			btnOk.Click += new EventHandler(btnOk_Click);
			// 
			// cmbDestinationType
			// 
			cmbDestinationType.Location = new System.Drawing.Point(105, 12);
			cmbDestinationType.Name = "cmbDestinationType";
			cmbDestinationType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			cmbDestinationType.Properties.Items.AddRange(new object[] {
				"Disk",
				"Azure"});
			cmbDestinationType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			cmbDestinationType.Size = new System.Drawing.Size(403, 20);
			cmbDestinationType.StyleController = layoutControl1;
			cmbDestinationType.TabIndex = 23;
			cmbDestinationType.SelectedIndexChanged += new EventHandler(cmbDestinationType_SelectedIndexChanged);
			// 
			// cmbCredentials
			// 
			cmbCredentials.Location = new System.Drawing.Point(105, 60);
			cmbCredentials.Name = "cmbCredentials";
			cmbCredentials.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			cmbCredentials.Properties.PopupSizeable = true;
			cmbCredentials.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			cmbCredentials.Size = new System.Drawing.Size(403, 20);
			cmbCredentials.StyleController = layoutControl1;
			cmbCredentials.TabIndex = 25;
			cmbCredentials.EditValueChanged += new EventHandler(cmbCredentials_EditValueChanged);
			// 
			// tbStorageContainer
			// 
			tbStorageContainer.Location = new System.Drawing.Point(105, 84);
			tbStorageContainer.Name = "tbStorageContainer";
			tbStorageContainer.Size = new System.Drawing.Size(403, 20);
			tbStorageContainer.StyleController = layoutControl1;
			tbStorageContainer.TabIndex = 23;
			tbStorageContainer.EditValueChanged += new EventHandler(tbStorageContainer_EditValueChanged);
			// 
			// tbUrl
			// 
			tbUrl.EditValue = "";
			tbUrl.Location = new System.Drawing.Point(105, 108);
			tbUrl.Name = "tbUrl";
			tbUrl.Properties.ReadOnly = true;
			tbUrl.Size = new System.Drawing.Size(403, 20);
			tbUrl.StyleController = layoutControl1;
			tbUrl.TabIndex = 24;
			// 
			// layoutControlGroup1
			// 
			layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
			layoutControlGroup1.GroupBordersVisible = false;
			layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
				layoutControlItem1,
				emptySpaceItem1,
				emptySpaceItem2,
				layoutControlItem2,
				layoutControlItem28,
				layoutDestination,
				layoutAzure});
			layoutControlGroup1.Name = "Root";
			layoutControlGroup1.Size = new System.Drawing.Size(520, 181);
			layoutControlGroup1.TextVisible = false;
			// 
			// layoutControlItem1
			// 
			layoutControlItem1.Control = btnOk;
			layoutControlItem1.Location = new System.Drawing.Point(338, 135);
			layoutControlItem1.Name = "layoutControlItem1";
			layoutControlItem1.Padding = new DevExpress.XtraLayout.Utils.Padding(2, 5, 2, 2);
			layoutControlItem1.Size = new System.Drawing.Size(82, 26);
			layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
			layoutControlItem1.TextVisible = false;
			// 
			// emptySpaceItem1
			// 
			emptySpaceItem1.AllowHotTrack = false;
			emptySpaceItem1.Location = new System.Drawing.Point(0, 120);
			emptySpaceItem1.Name = "emptySpaceItem1";
			emptySpaceItem1.Size = new System.Drawing.Size(500, 15);
			emptySpaceItem1.TextSize = new System.Drawing.Size(0, 0);
			// 
			// emptySpaceItem2
			// 
			emptySpaceItem2.AllowHotTrack = false;
			emptySpaceItem2.Location = new System.Drawing.Point(0, 135);
			emptySpaceItem2.Name = "emptySpaceItem2";
			emptySpaceItem2.Size = new System.Drawing.Size(338, 26);
			emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
			// 
			// layoutControlItem2
			// 
			layoutControlItem2.Control = btnCancel;
			layoutControlItem2.Location = new System.Drawing.Point(420, 135);
			layoutControlItem2.Name = "layoutControlItem2";
			layoutControlItem2.Padding = new DevExpress.XtraLayout.Utils.Padding(5, 2, 2, 2);
			layoutControlItem2.Size = new System.Drawing.Size(80, 26);
			layoutControlItem2.TextSize = new System.Drawing.Size(0, 0);
			layoutControlItem2.TextVisible = false;
			// 
			// layoutControlItem28
			// 
			layoutControlItem28.Control = cmbDestinationType;
			layoutControlItem28.CustomizationFormText = "Backup to:";
			layoutControlItem28.Location = new System.Drawing.Point(0, 0);
			layoutControlItem28.Name = "layoutControlItem28";
			layoutControlItem28.Size = new System.Drawing.Size(500, 24);
			layoutControlItem28.Text = "Backup to:";
			layoutControlItem28.TextSize = new System.Drawing.Size(90, 13);
			// 
			// layoutDestination
			// 
			layoutDestination.Control = tbDiskDestination;
			layoutDestination.Location = new System.Drawing.Point(0, 24);
			layoutDestination.Name = "layoutDestination";
			layoutDestination.Size = new System.Drawing.Size(500, 24);
			layoutDestination.Text = "Destination:";
			layoutDestination.TextSize = new System.Drawing.Size(90, 13);
			// 
			// layoutAzure
			// 
			layoutAzure.GroupBordersVisible = false;
			layoutAzure.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
				layoutControlItemCredentials,
				layoutControlItemContainer,
				layoutControlItemURL});
			layoutAzure.Location = new System.Drawing.Point(0, 48);
			layoutAzure.Name = "layoutAzure";
			layoutAzure.Size = new System.Drawing.Size(500, 72);
			// 
			// layoutControlItemCredentials
			// 
			layoutControlItemCredentials.Control = cmbCredentials;
			layoutControlItemCredentials.CustomizationFormText = "Credentials:";
			layoutControlItemCredentials.Location = new System.Drawing.Point(0, 0);
			layoutControlItemCredentials.Name = "layoutControlItemCredentials";
			layoutControlItemCredentials.Size = new System.Drawing.Size(500, 24);
			layoutControlItemCredentials.Text = "Credentials:";
			layoutControlItemCredentials.TextSize = new System.Drawing.Size(90, 13);
			// 
			// layoutControlItemContainer
			// 
			layoutControlItemContainer.Control = tbStorageContainer;
			layoutControlItemContainer.CustomizationFormText = "Storage container:";
			layoutControlItemContainer.Location = new System.Drawing.Point(0, 24);
			layoutControlItemContainer.Name = "layoutControlItemContainer";
			layoutControlItemContainer.Size = new System.Drawing.Size(500, 24);
			layoutControlItemContainer.Text = "Storage container:";
			layoutControlItemContainer.TextSize = new System.Drawing.Size(90, 13);
			// 
			// layoutControlItemURL
			// 
			layoutControlItemURL.Control = tbUrl;
			layoutControlItemURL.CustomizationFormText = "URL:";
			layoutControlItemURL.Location = new System.Drawing.Point(0, 48);
			layoutControlItemURL.Name = "layoutControlItemURL";
			layoutControlItemURL.Size = new System.Drawing.Size(500, 24);
			layoutControlItemURL.Text = "URL:";
			layoutControlItemURL.TextSize = new System.Drawing.Size(90, 13);
			// 
			// barManager1
			// 
			barManager1.DockControls.Add(barDockControlTop);
			barManager1.DockControls.Add(barDockControlBottom);
			barManager1.DockControls.Add(barDockControlLeft);
			barManager1.DockControls.Add(barDockControlRight);
			barManager1.Form = this;
			// 
			// barDockControlTop
			// 
			barDockControlTop.CausesValidation = false;
			barDockControlTop.Dock = DockStyle.Top;
			barDockControlTop.Location = new System.Drawing.Point(0, 0);
			barDockControlTop.Manager = barManager1;
			barDockControlTop.Size = new System.Drawing.Size(520, 0);
			// 
			// barDockControlBottom
			// 
			barDockControlBottom.CausesValidation = false;
			barDockControlBottom.Dock = DockStyle.Bottom;
			barDockControlBottom.Location = new System.Drawing.Point(0, 181);
			barDockControlBottom.Manager = barManager1;
			barDockControlBottom.Size = new System.Drawing.Size(520, 0);
			// 
			// barDockControlLeft
			// 
			barDockControlLeft.CausesValidation = false;
			barDockControlLeft.Dock = DockStyle.Left;
			barDockControlLeft.Location = new System.Drawing.Point(0, 0);
			barDockControlLeft.Manager = barManager1;
			barDockControlLeft.Size = new System.Drawing.Size(0, 181);
			// 
			// barDockControlRight
			// 
			barDockControlRight.CausesValidation = false;
			barDockControlRight.Dock = DockStyle.Right;
			barDockControlRight.Location = new System.Drawing.Point(520, 0);
			barDockControlRight.Manager = barManager1;
			barDockControlRight.Size = new System.Drawing.Size(0, 181);
			// 
			// BackupDestinationForm
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(520, 181);
			Controls.Add(layoutControl1);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new System.Drawing.Size(500, 213);
			Name = "BackupDestinationForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Backup destination";
			Shown += new EventHandler(BackupDestinationForm_Shown);
			((System.ComponentModel.ISupportInitialize)(layoutControl1)).EndInit();
			layoutControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(tbDiskDestination.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(cmbDestinationType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(cmbCredentials.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(tbStorageContainer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(tbUrl.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlGroup1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(emptySpaceItem1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(emptySpaceItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItem2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItem28)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutDestination)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutAzure)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItemCredentials)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItemContainer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(layoutControlItemURL)).EndInit();
			((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
