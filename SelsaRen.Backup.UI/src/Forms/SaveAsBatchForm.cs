/*
 * Writes one batch-file line, the executable path in quotes followed by the command, to a file in
 * a chosen folder. The read-only command box previews that same line. Save creates the folder,
 * writes the file and closes the dialog with OK. Any failure is logged and shown as a warning, and
 * the dialog stays open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Saves a command line of the command-line program as a batch file: the program's path in quotes, then the
    /// command, in the file named in the folder chosen.
    /// </summary>
    public class SaveAsBatchForm : XtraForm
    {
        private readonly TextEdit tbFolder = new TextEdit { Dock = DockStyle.Top };
        private readonly TextEdit tbFilename = new TextEdit { Dock = DockStyle.Top, Text = "SelsaRenBackup.bat" };
        private readonly TextBox tbCommand = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };
        private readonly SimpleButton btnSave = new SimpleButton { Text = "Save", Dock = DockStyle.Right };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };

        public SaveAsBatchForm(string executable, string command, string folder)
        {
            Executable = executable;
            Command = command;
            Folder = folder;
            Text = "Save as batch";
            ClientSize = new Size(560, 300);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            CancelButton = btnCancel;
            tbFolder.Text = folder;
            tbCommand.Text = BatchLine;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnSave);
            buttons.Controls.Add(btnCancel);
            // Docking is laid out from the last control added back to the first. So the buttons
            // take the bottom, the Folder label takes the top, and the command box, added first,
            // fills the space that remains.
            Controls.Add(tbCommand);
            Controls.Add(tbFilename);
            Controls.Add(new Label { Text = "File name:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(tbFolder);
            Controls.Add(new Label { Text = "Folder:", Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
            btnSave.Click += btnSave_Click;
        }

        public string Executable { get; }

        public string Command { get; }

        public string Folder { get; }

        /// <summary>The path of the batch file written by Save.</summary>
        public string Filename => Path.Combine(tbFolder.Text, tbFilename.Text);

        /// <summary>
        /// Only the executable is quoted, so a path with spaces stays one token; the command goes
        /// in unchanged. For example, C:\My Tools\x.exe with -a gives "C:\My Tools\x.exe" -a.
        /// </summary>
        private string BatchLine => string.Format("\"{0}\" {1}", Executable, Command);

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // An existing folder is left as it is. Invalid or empty folder text throws here
                // and goes to the catch.
                Directory.CreateDirectory(tbFolder.Text);
                // Any existing file at this path is overwritten.
                File.WriteAllText(Filename, BatchLine + Environment.NewLine);
                // Only this line sets OK. Save has no DialogResult of its own, so a failed write
                // keeps the dialog open.
                DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception);
                MetroMessage.Warning(this, exception.Message, MessageBoxButtons.OK);
            }
        }
    }
}
