/*
 * Collects and checks the settings for a single log shipping destination in a fixed-size modal
 * dialog. The constructor lays out the controls and wires the events. Load fills the server list
 * and, when an existing destination was passed in, copies its values into the controls. Picking a
 * server reloads its database names, and the folder buttons browse folders on that server. OK
 * validates the entries and writes them into Destination, either changing the passed object or
 * creating a new one, and then closes the dialog.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Properties;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Asks for one log shipping destination: a registered server, its database (or a new name), the local folder
    /// the log backups are copied to on that server, custom data and log folders, the recovery mode the database is
    /// left in and whether users are disconnected for each restore. OK gives it as Destination.
    /// </summary>
    public class LogShippingDestinationWizardForm : XtraForm
    {
        private readonly ComboBoxEdit cmbServer = new ComboBoxEdit();
        private readonly ComboBoxEdit cmbDatabase = new ComboBoxEdit();
        private readonly ButtonEdit tbLocalFolder = new ButtonEdit();
        private readonly CheckEdit chkDataFolders = new CheckEdit { Text = "Custom location for data and log files" };
        private readonly ButtonEdit tbDataFolder = new ButtonEdit();
        private readonly ButtonEdit tbLogFolder = new ButtonEdit();
        private readonly ComboBoxEdit cmbRecoveryMode = new ComboBoxEdit();
        private readonly CheckEdit chkDisconnectUsers = new CheckEdit { Text = "Disconnect users from the database while restoring" };
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK" };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel };

        public LogShippingDestinationWizardForm(LogShippingDestination destination)
        {
            Destination = destination;
            Text = "Log shipping destination";
            ClientSize = new Size(520, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            CancelButton = btnCancel;
            // Hiding the text editor means a server can only be picked from the registered list.
            // The database box keeps its editor, so a new database name can be typed.
            cmbServer.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbRecoveryMode.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            cmbRecoveryMode.Properties.Items.AddRange(new object[] { RecoveryOptions.NoRecovery, RecoveryOptions.StandBy });
            // Index 0 makes NoRecovery the default for a new destination.
            cmbRecoveryMode.SelectedIndex = 0;
            // Each of the eight rows sits 30 pixels below the last, starting at 12, so the buttons
            // land at 12 + 8 × 30 + 6 = 258 and fit the 300 pixel client height. Rows with no
            // label are the check boxes, which span the full width from x = 12.
            var row = 12;
            foreach (var (label, control) in new (string, Control)[] { ("Server:", cmbServer), ("Database:", cmbDatabase), ("Local folder:", tbLocalFolder),
                (null, chkDataFolders), ("Data folder:", tbDataFolder), ("Log folder:", tbLogFolder), ("Recovery mode:", cmbRecoveryMode), (null, chkDisconnectUsers) })
            {
                if (label != null)
                    Controls.Add(new Label { Text = label, Bounds = new Rectangle(12, row + 3, 110, 20) });
                control.Bounds = new Rectangle(label == null ? 12 : 125, row, label == null ? 490 : 380, 24);
                Controls.Add(control);
                row += 30;
            }
            btnOk.Bounds = new Rectangle(320, row + 6, 90, 28);
            btnCancel.Bounds = new Rectangle(415, row + 6, 90, 28);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            // The three folder boxes share one handler, which uses the sender to tell them apart.
            foreach (var folder in new[] { tbLocalFolder, tbDataFolder, tbLogFolder })
            {
                folder.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
                folder.ButtonClick += Folder_ButtonClick;
            }
            cmbServer.SelectedIndexChanged += cmbServer_SelectedIndexChanged;
            btnOk.Click += btnOk_Click;
            Load += LogShippingDestinationWizardForm_Load;
        }

        /// <summary>
        /// Holds the object passed to the constructor until OK succeeds. For a new destination it
        /// is null until then, and Cancel leaves it as it was.
        /// </summary>
        public LogShippingDestination Destination { get; private set; }

        /// <summary>
        /// Null while no server is picked. Browsing and OK both check this first.
        /// </summary>
        private SqlInstanceAddress Server => cmbServer.SelectedItem as SqlInstanceAddress;

        private void LogShippingDestinationWizardForm_Load(object sender, EventArgs e)
        {
            try
            {
                // If loading the agents fails, the error is logged and shown, and the dialog stays
                // open with an empty server list.
                cmbServer.Properties.Items.AddRange(XController.Instance.GetAllRegisteredAgents().Cast<object>().ToArray());
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Warning(this, exception.Message, MessageBoxButtons.OK);
            }
            // An edited destination is shown as it is.
            if (Destination != null)
            {
                // The server is matched with Equals against the loaded entries. If none matches,
                // no server is selected. Setting it before the database text lets
                // SelectedIndexChanged load that server's database names first.
                cmbServer.SelectedItem = cmbServer.Properties.Items.Cast<SqlInstanceAddress>().FirstOrDefault(i => i.Equals(Destination.Server));
                cmbDatabase.Text = Destination.Database;
                tbLocalFolder.Text = Destination.LocalFolder;
                chkDataFolders.Checked = Destination.DataFolders != null;
                tbDataFolder.Text = Destination.DataFolders?.DataFolder;
                tbLogFolder.Text = Destination.DataFolders?.LogFolder;
                cmbRecoveryMode.SelectedItem = Destination.RecoveryMode;
                chkDisconnectUsers.Checked = Destination.DisconectUsers;
            }
        }

        private void cmbServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list is cleared first, so names from the previously chosen server never remain.
            // If loading fails, the list stays empty, but a name can still be typed.
            cmbDatabase.Properties.Items.Clear();
            if (Server == null)
                return;
            try
            {
                cmbDatabase.Properties.Items.AddRange(XController.Instance.GetDatabaseNames(Server).Cast<object>().ToArray());
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Warning(this, exception.Message, MessageBoxButtons.OK);
            }
        }

        private void Folder_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if (Server == null)
            {
                MetroMessage.Info(this, Strings.DestinationServerIsNotProvided);
                return;
            }
            var folder = (ButtonEdit)sender;
            // The browser opens at the box's current text. Its choice replaces the text only when
            // the user confirms with OK.
            var browser = new FilesAndFoldersBrowserForm(Server, ExplorerType.Folders, SearchLocation.Server) { SelectedLocation = folder.Text };
            if (browser.ShowDialog(this) == DialogResult.OK)
                folder.Text = browser.SelectedLocation;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only the first missing value is reported, checked in row order, and text made only
            // of whitespace counts as missing. The data and log folders are required only while
            // the custom-location box is checked.
            string message = Server == null ? Strings.DestinationServerIsNotProvided
                : string.IsNullOrWhiteSpace(cmbDatabase.Text) ? Strings.DatabaseIsNotProvided
                : string.IsNullOrWhiteSpace(tbLocalFolder.Text) ? Strings.LocalFolderIsNotProvided
                : chkDataFolders.Checked && string.IsNullOrWhiteSpace(tbDataFolder.Text) ? Strings.DataFolderIsNotProvided
                : chkDataFolders.Checked && string.IsNullOrWhiteSpace(tbLogFolder.Text) ? Strings.LogFolderIsNotProvided
                : null;
            if (message != null)
            {
                MetroMessage.Info(this, message);
                return;
            }
            // An edited destination is changed in place: the wizard's list holds it.
            Destination = Destination ?? new LogShippingDestination();
            Destination.Server = Server;
            Destination.Database = cmbDatabase.Text;
            Destination.LocalFolder = tbLocalFolder.Text;
            // Clearing the check box stores null, so any folder text still in the boxes is
            // dropped.
            Destination.DataFolders = chkDataFolders.Checked ? new DataFolders { DataFolder = tbDataFolder.Text, LogFolder = tbLogFolder.Text } : null;
            Destination.RecoveryMode = (RecoveryOptions)cmbRecoveryMode.SelectedItem;
            Destination.DisconectUsers = chkDisconnectUsers.Checked;
            // OK has no DialogResult of its own, so a failed check above keeps the dialog open.
            // Setting the result here closes it.
            DialogResult = DialogResult.OK;
        }
    }
}
