using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using garsavan.Basics.Devexpress.Winforms.Helpers.InputBoxEx;

namespace garsavan.Basics.Devexpress.Winforms.UI
{
    /// <summary>
    ///     Grundform der Eingabe-Dialoge: Text, ein Eingabefeld (bei einem Bereich zwei: von, bis) und OK.
    ///     Schließen ohne OK bricht ab.
    /// </summary>
    public abstract class InputBoxExBase : XtraForm
    {
        protected readonly LabelControl lblText = new LabelControl();
        protected readonly SimpleButton btnOk = new SimpleButton();
        private readonly ErrorProvider _errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };

        /// <param name="options">Optionen (Titel, Text, Position, ein Wert oder Bereich).</param>
        /// <param name="editor1">Eingabefeld für den Wert bzw. Wert-Von.</param>
        /// <param name="editor2">Eingabefeld für Wert-Bis (nur bei einem Bereich).</param>
        protected InputBoxExBase(Options options, Control editor1, Control editor2)
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            FormBorderEffect = FormBorderEffect.Shadow;
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = options.Title ?? " ";

            lblText.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            lblText.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblText.Location = new Point(12, 12);
            lblText.Width = 383;
            lblText.Text = options.Text;
            Controls.Add(lblText);

            editor1.Name = "editor1";
            editor1.Location = new Point(12, lblText.Bottom + 10);
            editor1.Width = options.OnlyOneValue ? 383 : 185;
            Controls.Add(editor1);
            if (!options.OnlyOneValue)
            {
                editor2.Name = "editor2";
                editor2.Location = new Point(210, editor1.Top);
                editor2.Size = editor1.Size;
                Controls.Add(editor2);
            }

            btnOk.Name = "btnOk";
            btnOk.Text = "OK";
            btnOk.Location = new Point(12, editor1.Bottom + 15);
            btnOk.Size = new Size(383, 35);
            btnOk.Click += delegate {
                _errors.Clear();
                if (Accept())
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            Controls.Add(btnOk);
            AcceptButton = btnOk;
            ClientSize = new Size(407, btnOk.Bottom + 12);

            if (options.StartupPositionAtMouseLocation)
            {
                StartPosition = FormStartPosition.Manual;
                var p = MousePosition;
                Location = new Point(p.X - (Width / 2), p.Y - (Height / 2));
            }
            else if (options.StartupPositionCustom is Point custom)
            {
                StartPosition = FormStartPosition.Manual;
                Location = options.StartupPositionCustomUpperLeftCorner ? custom : new Point(custom.X - (Width / 2), custom.Y - (Height / 2));
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        ///     Übernimmt die Eingaben; false, wenn eine Eingabe den Optionen nicht genügt (der Dialog bleibt offen).
        /// </summary>
        protected abstract bool Accept();

        /// <summary>
        ///     Weist eine Eingabe zurück: der Hinweis erscheint am Eingabefeld.
        /// </summary>
        protected bool Refuse(Control editor, string message)
        {
            _errors.SetError(editor, message);
            editor.Focus();
            return false;
        }
    }
}
