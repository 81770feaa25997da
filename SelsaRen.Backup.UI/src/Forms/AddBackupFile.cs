/*
 * Collects one backup file path on the agent's machine. The path lives only in the text box:
 * SelectedLocation reads and writes tbFile.Text directly, so the constructor's value shows in the
 * box and the caller reads back whatever is typed or picked. The ellipsis button opens a
 * FilesAndFoldersBrowserForm for the same instance and explorer type, starting at the current
 * path. OK closes the dialog only when the box holds some non-whitespace text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.Shared.Classes;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Asks for a backup file on the agent's machine: typed, or chosen with the browse button in the agent's files and
    /// folders. OK gives it as SelectedLocation.
    /// </summary>
    public class AddBackupFile : XtraForm
    {
        private readonly ButtonEdit tbFile = new ButtonEdit { Dock = DockStyle.Top };
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK", Dock = DockStyle.Right };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };

        public AddBackupFile(SqlInstanceAddress instanceAddress, ExplorerType explorerType, string selectedLocation)
        {
            InstanceAddress = instanceAddress;
            ExplorerType = explorerType;
            SelectedLocation = selectedLocation;
            Text = "Backup file";
            ClientSize = new Size(480, 80);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            CancelButton = btnCancel;
            tbFile.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Ellipsis) });
            tbFile.ButtonClick += tbFile_ButtonClick;
            // Setting DialogResult to None keeps the dialog open, so an empty or whitespace-only
            // path is never returned. Unlike btnCancel, btnOk has no DialogResult of its own, so
            // this handler alone decides whether the dialog closes.
            btnOk.Click += (sender, e) => DialogResult = string.IsNullOrWhiteSpace(tbFile.Text) ? DialogResult.None : DialogResult.OK;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel });
            // WinForms docks the last added control first, so the label added after tbFile takes
            // the very top, the box sits under it, and the button panel fills the bottom.
            Controls.Add(tbFile);
            Controls.Add(new Label { Text = "Backup file:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
        }

        public SqlInstanceAddress InstanceAddress { get; }

        public ExplorerType ExplorerType { get; }

        public string SelectedLocation
        {
            get => tbFile.Text;
            set => tbFile.Text = value;
        }

        private void tbFile_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // The browser opens at the path currently in the box.
            var browser = new FilesAndFoldersBrowserForm(InstanceAddress, ExplorerType, SearchLocation.Default, null, true) { SelectedLocation = SelectedLocation };
            // Only OK copies the chosen path back. Cancel leaves the typed path unchanged.
            if (browser.ShowDialog(this) == DialogResult.OK)
                SelectedLocation = browser.SelectedLocation;
        }
    }
}
