/*
 * Edits a text that may contain variable tokens. Each variable button inserts its token at the
 * caret, replacing any selection. Every text change recomputes the preview by expanding the text
 * with VariablesProcessor.Process, using the sample database name "Database" and a Full backup.
 * Filename keeps the text passed in until OK copies the box into it, so after Cancel the caller
 * reads the original text. Mode only sets the window title here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Builds a backup file name, a backup set name or description, or a job name from text and variables
    /// (%Database%, %Date%, …); a preview shows the text as the agent will expand it.
    /// </summary>
    public class BackupFilenameGenerator : XtraForm
    {
        /// <summary>
        /// The variable buttons appear in this order.
        /// </summary>
        private static readonly string[] Variables =
        {
            VariablesProcessor.DATABASE, VariablesProcessor.SERVER, VariablesProcessor.SQLINSTANCE, VariablesProcessor.BACKUPTYPE,
            VariablesProcessor.DATE, VariablesProcessor.TIME24H, VariablesProcessor.TIME12H
        };

        private readonly TextEdit tbText = new TextEdit { Dock = DockStyle.Top };
        private readonly LabelControl lblPreview = new LabelControl { Dock = DockStyle.Top, AutoSize = false, Height = 36 };
        /// <summary>
        /// Because btnOk has DialogResult OK it closes the dialog. Its Click handler, added in the
        /// constructor, still runs first and stores the text in Filename.
        /// </summary>
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK", Dock = DockStyle.Right, DialogResult = DialogResult.OK };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };

        public BackupFilenameGenerator(GeneratorMode mode, SqlInstanceAddress instanceAddress, string text, object extra = null)
        {
            Mode = mode;
            InstanceAddress = instanceAddress;
            Filename = text;
            // The title is the enum member's name.
            Text = mode.ToString();
            ClientSize = new Size(560, 190);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            var variables = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            foreach (string variable in Variables)
            {
                var button = new SimpleButton { Text = variable, AutoSize = true };
                button.Click += (sender, e) => Insert(variable);
                variables.Controls.Add(button);
            }
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            Controls.Add(lblPreview);
            Controls.Add(variables);
            Controls.Add(tbText);
            Controls.Add(buttons);
            // The box is filled before TextChanged is subscribed, so the preview is computed once
            // explicitly at the end of the constructor.
            tbText.Text = text;
            tbText.TextChanged += (sender, e) => UpdatePreview();
            btnOk.Click += (sender, e) => Filename = tbText.Text;
            UpdatePreview();
        }

        public GeneratorMode Mode { get; }

        public SqlInstanceAddress InstanceAddress { get; }

        public string Filename { get; private set; }

        /// <summary>1 while the wizard shows the dialog for the default name.</summary>
        public int ChooseDef { get; set; }

        private void Insert(string variable)
        {
            int start = tbText.SelectionStart;
            // Whatever is selected is replaced by the token. For "backup_.bak" with the caret at 7
            // and nothing selected, a 10-character token lands at 7 and the caret moves to 17,
            // just after it.
            tbText.Text = tbText.Text.Remove(start, tbText.SelectionLength).Insert(start, variable);
            // The caret moves past the inserted token, so further clicks append tokens in
            // sequence.
            tbText.SelectionStart = start + variable.Length;
            tbText.Focus();
        }

        private void UpdatePreview()
        {
            // Without an instance address no variables are expanded, and the preview shows the raw
            // text.
            string text = InstanceAddress == null ? tbText.Text : VariablesProcessor.Process(tbText.Text, InstanceAddress, "Database", BackupType.Full);
            lblPreview.Text = "Example: " + text;
        }
    }
}
