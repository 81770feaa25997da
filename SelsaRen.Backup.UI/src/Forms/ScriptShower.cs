/*
 * Shows a script file in a monospace rich edit control with syntax highlighting, and lets the user
 * save the shown text to another file. The constructor reads the whole file at once, so a missing
 * or unreadable file makes construction throw. Save writes the current editor text, including any
 * edits when the editor is not read-only, to the path picked in a dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.Services;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Common.Logging;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Shows a generated T-SQL script (the file the wizard wrote) in a rich edit; Save copies it to a file of the
    /// user's choice.
    /// </summary>
    public class ScriptShower : XtraForm
    {
        private readonly RichEditControl richEdit = new RichEditControl { Dock = DockStyle.Fill, WordWrap = false, Font = new Font(FontFamily.GenericMonospace, 9F) };
        private readonly SimpleButton btnSave = new SimpleButton { Text = "Save...", Dock = DockStyle.Right };
        private readonly SimpleButton btnClose = new SimpleButton { Text = "Close", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };

        public ScriptShower(string filename, object owner, bool readOnly, string fileInfo, bool allowSave, bool allowRun,
            SelsaRen.Common.Db.CurrentSession session, object extra = null)
        {
            Filename = filename;
            Session = session;
            Text = fileInfo;
            ClientSize = new Size(760, 520);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            // Escape presses Close, whose Cancel result closes the dialog.
            CancelButton = btnClose;
            richEdit.Text = File.ReadAllText(filename);
            richEdit.ReadOnly = readOnly;
            // Highlighting comes from CustomSyntaxHighlightService working on this editor's
            // document, not from the built-in service.
            richEdit.ReplaceService<ISyntaxHighlightService>(new CustomSyntaxHighlightService(richEdit.Document));
            btnSave.Visible = allowSave;
            btnSave.Click += btnSave_Click;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnSave);
            buttons.Controls.Add(btnClose);
            // The fill editor is added before the bottom panel so the panel docks first and the
            // editor takes only the space left above it.
            Controls.Add(richEdit);
            Controls.Add(buttons);
        }

        public string Filename { get; }

        public SelsaRen.Common.Db.CurrentSession Session { get; }

        /// <summary>The script as shown.</summary>
        public string Script => richEdit.Text;

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The suggested name drops the folder, so C:\scripts\job.sql is offered as job.sql.
            using (var dialog = new SaveFileDialog { Filter = "SQL script (*.sql)|*.sql", FileName = Path.GetFileName(Filename) })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    File.WriteAllText(dialog.FileName, richEdit.Text);
                }
                catch (Exception exception)
                {
                    // A failed write is logged and shown, and the form stays open so the user can
                    // try another path.
                    Logger.Exception(exception);
                    MetroMessage.Warning(this, exception.Message, MessageBoxButtons.OK);
                }
            }
        }
    }
}
