/*
 * Builds and runs a modal-style message dialog: the constructor reads an options object, fills the
 * captions, icon and text, and sizes and places every control in code, overriding the designer
 * layout. Work that needs the visible window is deferred to the Shown handler, which sets focus
 * and starts two one-second timers. One timer counts down a delay before the buttons are enabled;
 * the other counts down to closing the dialog with an Abort result. The shared flag _canClose ties
 * them together: while it is false, the close box is disabled and FormClosing cancels every close.
 */
using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace garsavan.Basics.Devexpress.Winforms.UI {
    internal partial class MessageBoxEx : XtraForm {

        /// <summary>
        /// Trimmed button captions, kept so the delay countdown can prefix them with the remaining
        /// seconds and later restore them.
        /// </summary>
        string _btnOkText;
        int _buttonEnableDelaySeconds;
        int _autoCloseSeconds;
        bool _clipboardMonitorShouldFire;
        Helpers.MessageBoxEx.MessageBoxExType _type;
        /// <summary>
        /// False only while the button-enable countdown runs; read by CreateParams and FormClosing.
        /// </summary>
        bool _canClose;
        /// <summary>
        /// 1 focuses OK (or Yes for questions), 2 focuses No when it is visible, and any other
        /// value focuses the form itself.
        /// </summary>
        int _defaultFocusedButton;
        string _info;
        string _btnYesText;
        string _btnNoText;
        /// <summary>
        /// Class style OR-ed into CreateParams to disable the window's close button.
        /// </summary>
        const int CP_DISABLE_CLOSE_BUTTON = 0x200;

        internal MessageBoxEx(Helpers.MessageBoxEx.MessageBoxExType type, Form owner, string text, string title, Helpers.MessageBoxEx.Options options) {

            // A null options argument means all defaults.
            options = options ?? new Helpers.MessageBoxEx.Options();

            _type = type;

            _canClose = true;

            _defaultFocusedButton = options.DefaultFocusedButtonNumber;

            // Must run before any control is touched below, since it creates them.
            InitializeComponent();

            if (owner != null) {
                Owner = owner;
            }

            if (options.ButtonOkCaption != null) {
                btnOk.Text = options.ButtonOkCaption?.Trim();
            }

            _btnOkText = btnOk.Text;

            if (options.ButtonYesCaption != null) {
                btnYes.Text = options.ButtonYesCaption?.Trim();
            }

            _btnYesText = btnYes.Text;

            if (options.ButtonNoCaption != null) {
                btnNo.Text = options.ButtonNoCaption?.Trim();
            }

            _btnNoText = btnNo.Text;

            if (options.ButtonOkIcon != null) {
                btnOk.ImageOptions.Image = options.ButtonOkIcon;
            }

            if (options.ButtonYesIcon != null) {
                btnYes.ImageOptions.Image = options.ButtonYesIcon;
            }

            if (options.ButtonNoIcon != null) {
                btnNo.ImageOptions.Image = options.ButtonNoIcon;
            }

            if (options.Icon != null) {
                picIcon.Image = options.Icon;
            } else {
                // Without a custom icon the image is picked by dialog type and may be null for an
                // unmapped type.
                picIcon.Image = GetImage();
            }

            if (string.IsNullOrWhiteSpace(title)) {
                // A blank or null title becomes a single space.
                Text = " ";
            } else {
                Text = title;
            }

            // Question dialogs show Yes and No; every other type shows only OK.
            btnOk.Visible = type != Helpers.MessageBoxEx.MessageBoxExType.Question;
            btnYes.Visible = _type == Helpers.MessageBoxEx.MessageBoxExType.Question;
            btnNo.Visible = _type == Helpers.MessageBoxEx.MessageBoxExType.Question;

            lblText.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            lblText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            // Sizing is switched off while the text is assigned, then set to grow vertically only,
            // so the label wraps within the width limits below.
            lblText.AutoSizeMode = LabelAutoSizeMode.None;

            lblText.Text = text;

            lblText.AutoSizeMode = LabelAutoSizeMode.Vertical;
            lblText.MinimumSize = new Size(60, 20);
            // A maximum height of 0 leaves the height unlimited, so long text makes the label
            // taller, not wider than 630.
            lblText.MaximumSize = new Size(630, 0);

            var bestSize = lblText.CalcBestSize();

            if (bestSize.Width > lblText.MaximumSize.Width) {
                bestSize = new Size(lblText.MaximumSize.Width, bestSize.Height);
            }

            lblText.Width = bestSize.Width;
            lblText.Size = bestSize;

            // Worked example: a 200-wide, 40-high label at (63, 12) with a 35-high OK button gives
            // a client area of 273 by 112.
            ClientSize = new Size(lblText.Left + lblText.Width + 10, lblText.Top + lblText.Height + 25 + btnOk.Height);

            //
            // set delay for button enabled state
            //

            _buttonEnableDelaySeconds = options.DelayButtonsEnabledStateSeconds;

            if (_buttonEnableDelaySeconds > 0) {
                _canClose = false;

                btnOk.Enabled = false;
                btnYes.Enabled = false;
                btnNo.Enabled = false;

                // N00 prints the seconds with no decimals, e.g. "(5)  OK" for a five-second delay.
                btnOk.Text = $"({_buttonEnableDelaySeconds:N00})  {_btnOkText}";
                btnYes.Text = $"({_buttonEnableDelaySeconds:N00})  {_btnYesText}";
                btnNo.Text = $"({_buttonEnableDelaySeconds:N00})  {_btnNoText}";

            }

            //
            // show additional information memo
            //

            _info = options.Information;

            var showInfo = !string.IsNullOrWhiteSpace(_info);

            memInfos.Visible = showInfo;
            // The text is set even when the memo stays hidden; the drop-down shows it under a
            // fixed heading.
            memInfos.Text = "Weitere Details \r\n\r\n" + _info;

            if (showInfo) {
                memInfos.Top = lblText.Bottom + 15;
            }

            // Buttons sit 5 px under the memo when it is shown, else 15 px under the label.
            btnOk.Top = showInfo ? memInfos.Bottom + 5 : lblText.Bottom + 15;

            _autoCloseSeconds = options.AutoCloseSeconds;

            if (_autoCloseSeconds > 0) {

                chkAutoClose.Visible = true;
                chkAutoClose.Text = $"(Dialog wird geschlossen: {_autoCloseSeconds:N00} Sek.)";

                //
                // tooltip tells if auto close can be cancelled
                //

                chkAutoClose.ReadOnly = !options.AllowAutoCloseCancellation;
                // When cancellation is not allowed the checkbox is both read-only and disabled, so
                // its unchecked handler can never run.
                chkAutoClose.Enabled = options.AllowAutoCloseCancellation;
                chkAutoClose.ToolTip = chkAutoClose.Enabled
                    ? "Hier klicken, um das automatische Schließen zu stoppen."
                    : "Dialog wird automatisch geschlossen, dies kann nicht unterbunden werden.";

            }

            var btnOkTop = btnOk.Top;

            // With auto-close, the height is taken from the bottom-docked checkbox plus the
            // separator line, plus the memo height when shown; otherwise it ends 12 px under the
            // OK button.
            ClientSize = new Size(ClientSize.Width, (_autoCloseSeconds > 0 ? chkAutoClose.Bottom + lblLine.Height + 3 + (showInfo ? memInfos.Height + 2 : 0) : btnOk.Bottom) + 12);

            // The buttons have no anchor, so resizing the form just shifted them; their saved top
            // is restored.
            btnOk.Top = btnOkTop;
            btnYes.Top = btnOk.Top;
            btnNo.Top = btnOk.Top;

            // Width always grows by the clipboard button's width, plus 2 px when that button is
            // shown.
            ClientSize = new Size(ClientSize.Width + btnClipboard.Width + (options.ShowCopyToClipboardButton ? 2 : 0), ClientSize.Height);

            if (options.ShowCopyToClipboardButton) {
                btnClipboard.Visible = true;
            }

            memInfos.Left = (ClientSize.Width / 2) - (memInfos.Width / 2);

            btnOk.Left = (ClientSize.Width / 2) - (btnOk.Width / 2);
            // Yes and No are centred as a pair with a 4 px gap: for a 300-wide form and 100-wide
            // buttons Yes spans 48 to 148 and No 152 to 252.
            btnYes.Left = (ClientSize.Width / 2) - (btnYes.Width / 2) - (btnNo.Width / 2) - 2;
            btnNo.Left = (ClientSize.Width / 2) - (btnYes.Width / 2) + (btnNo.Width / 2) + 2;

            if (_type == Helpers.MessageBoxEx.MessageBoxExType.Question) {
                // "equally" align memos position switching between having 1 or 2 buttons
                memInfos.Left = btnYes.Left;
                // The memo then spans from Yes's left edge to No's right edge, 204 px in that
                // example.
                memInfos.Width = btnNo.Right - memInfos.Left;
            }

            FocusButton();

            if (options.StartupPositionAtMouseLocation) {
                StartPosition = FormStartPosition.Manual;
                Point p = MousePosition;
                // The dialog is centred on the mouse pointer; a custom point is used as the
                // upper-left corner or as the centre, depending on the option.
                Location = new Point(p.X - (Width / 2), p.Y - (Height / 2));
            } else {
                if (options.StartupPositionCustom is Point customStartPosition) {
                    StartPosition = FormStartPosition.Manual;
                    Location = options.StartupPositionCustomUpperLeftCorner
                        ? new Point(customStartPosition.X, customStartPosition.Y)
                        : new Point(customStartPosition.X - (Width / 2), customStartPosition.Y - (Height / 2));
                } else {
                    // Centred on the owner when one was given, else on the screen.
                    StartPosition = Owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                }
            }

            // Timers and focus wait until the window is first shown, so countdowns start when the
            // user can see the dialog.
            Shown += delegate {

                FocusButton();

                //
                // start button delay timer
                //

                if (_buttonEnableDelaySeconds > 0) {
                    timerButtonEnableDelay.Enabled = true;
                }

                //
                // focus first button (again), timer-hack might be required...
                //

                else {
                    // A one-millisecond timer repeats the focus call after the Shown handler has
                    // returned; it stops and disposes itself on its first tick.
                    var t = new Timer();
                    t.Interval = 1;
                    t.Tick += delegate {
                        t.Enabled = false;
                        FocusButton();
                        t.Dispose();
                    };
                    t.Enabled = true;
                }

                //
                // start auto close timer
                //

                if (_autoCloseSeconds > 0) {
                    timerAutoClose.Enabled = true;
                }

            };

        }

        private void FocusButton() {
            switch (_defaultFocusedButton) {
                case 1:
                    // For question dialogs OK is hidden, so number 1 falls through to Yes.
                    var c = (Control)(btnOk.Visible ? btnOk : btnYes);
                    c.Select();
                    c.Focus();
                    break;
                // When No is hidden (non-question dialogs), number 2 falls to the default and the
                // form gets focus.
                case 2 when btnNo.Visible:
                    btnNo.Select();
                    btnNo.Focus();
                    break;
                default:
                    Select();
                    Focus();
                    break;
            }
        }

        private void btnOk_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Runs once a second; a start value of 10 closes the dialog on the tenth tick.
        /// </summary>
        private void timerAutoClose_Tick(object sender, EventArgs e) {
            _autoCloseSeconds -= 1;
            chkAutoClose.Text = $"(Dialog wird geschlossen: {_autoCloseSeconds:N00} Sek.)";
            if (_autoCloseSeconds <= 0) {
                timerButtonEnableDelay.Enabled = false;
                timerAutoClose.Enabled = false;
                // Closing is re-allowed first, or FormClosing would cancel this close while the
                // button countdown is still running.
                _canClose = true;
                // Abort lets the caller tell an automatic close from a button click.
                DialogResult = DialogResult.Abort;
                Close();
            }
        }

        /// <summary>
        /// For a start value of 3 the captions show (2), then (1), and on the third tick the
        /// buttons are enabled with their plain captions and focus is applied again.
        /// </summary>
        private void timerButtonEnableDelay_Tick(object sender, EventArgs e) {

            _buttonEnableDelaySeconds -= 1;

            btnOk.Text = $"({_buttonEnableDelaySeconds:N00})  {_btnOkText}";
            btnYes.Text = $"({_buttonEnableDelaySeconds:N00})  {_btnYesText}";
            btnNo.Text = $"({_buttonEnableDelaySeconds:N00})  {_btnNoText}";

            if (_buttonEnableDelaySeconds <= 0) {
                timerButtonEnableDelay.Enabled = false;
                btnOk.Enabled = true;
                btnOk.Text = _btnOkText;
                btnYes.Enabled = true;
                btnYes.Text = _btnYesText;
                btnNo.Enabled = true;
                btnNo.Text = _btnNoText;
                _canClose = true;
                FocusButton();
            }

        }

        private void btnClipboard_Click(object sender, EventArgs e) {

            // Flag is lowered while this dialog writes to the clipboard, so the content-changed
            // handler ignores its own write.
            _clipboardMonitorShouldFire = false;

            try {
                // Copies the label text and, when information is present, a heading and that
                // information, trimmed; a failure is only written to the console.
                ClipboardEx.SetText((lblText.Text + (string.IsNullOrWhiteSpace(_info) ? null : "\r\n\r\nErweiterte Details:\r\n" + _info))?.Trim());
            } catch (Exception x) {
                Console.WriteLine(x);
            }

            // Pending window messages are processed before the flag is raised again.
            Application.DoEvents();

            _clipboardMonitorShouldFire = true;

        }

        private void ClipboardMonitor_OnClipboardContentChanged(object sender, EventArgs e) {
            if (!_clipboardMonitorShouldFire) {
                return;
            }
            btnClipboard.Enabled = true;
        }

        private void chkAutoClose_CheckedChanged(object sender, EventArgs e) {
            // Unchecking stops the countdown for good: the checkbox is disabled, so it cannot be
            // checked again.
            if (!chkAutoClose.Checked) {
                timerAutoClose.Enabled = false;
                chkAutoClose.Enabled = false;
                chkAutoClose.Text = "(autom. Schließen gestoppt)";
                chkAutoClose.ShowToolTips = false;
                chkAutoClose.Cursor = Cursors.Default;
            }
        }

        protected override CreateParams CreateParams {
            get {
                if (_canClose) {
                    return base.CreateParams;
                }
                var myCp = base.CreateParams;
                // CreateParams is read when the window handle is created, so the _canClose value
                // at that moment decides whether the close button starts disabled.
                myCp.ClassStyle = myCp.ClassStyle | CP_DISABLE_CLOSE_BUTTON;
                return myCp;
            }
        }

        private void MessageBoxExInfo_FormClosing(object sender, FormClosingEventArgs e) {
            // While the button countdown runs, every close attempt is cancelled, except the one
            // from the auto-close timer.
            e.Cancel = !_canClose;
        }

        private void chkAutoClose_VisibleChanged(object sender, EventArgs e) {
            // The separator line above the checkbox is shown and hidden together with it.
            lblLine.Visible = chkAutoClose.Visible;
        }

        private void memInfos_PopupButtonsCreating(object sender, PopupButtonsEventArgs e) {
            // Hides the OK/Cancel buttons of the memo's drop-down, which is read-only.
            e.ShowButtons = false;
        }

        private Image GetImage() {
            switch (_type) {
                // Indexes follow the order of the image collection: info, question, warning,
                // error, success.
                case Helpers.MessageBoxEx.MessageBoxExType.Info: return imageCollection.Images[0];
                case Helpers.MessageBoxEx.MessageBoxExType.Question: return imageCollection.Images[1];
                case Helpers.MessageBoxEx.MessageBoxExType.Warning: return imageCollection.Images[2];
                case Helpers.MessageBoxEx.MessageBoxExType.Error: return imageCollection.Images[3];
                case Helpers.MessageBoxEx.MessageBoxExType.Success: return imageCollection.Images[4];
            }
            return null;
        }

        private void btnYes_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.Yes;
            Close();
        }

        private void btnNo_Click(object sender, EventArgs e) {
            DialogResult = DialogResult.No;
            Close();
        }

        public static class ClipboardEx {
            public static void SetText(string p_Text) {
                Exception a_Error = null;
                // The clipboard API needs a single-threaded apartment, so each call runs on a new
                // STA thread and the caller blocks on Join until it finishes.
                System.Threading.Thread a_Thread = new System.Threading.Thread(
                     delegate () {
                         try {
                             Clipboard.SetText(p_Text);
                         } catch (Exception x) {
                             a_Error = x;
                         }
                     }
                );
                a_Thread.SetApartmentState(System.Threading.ApartmentState.STA);
                a_Thread.Start();
                a_Thread.Join();
                if (a_Error != null) {
                    // An exception caught on the worker thread is rethrown on the calling thread.
                    throw a_Error;
                }
            }

            public static string GetText() {
                // Starts as an empty string and is replaced by whatever text the worker thread
                // reads from the clipboard.
                string ReturnValue = string.Empty;
                System.Threading.Thread a_Thread = new System.Threading.Thread(
                     delegate () {
                         ReturnValue = Clipboard.GetText();
                     }
                );
                a_Thread.SetApartmentState(System.Threading.ApartmentState.STA);
                a_Thread.Start();
                a_Thread.Join();
                return ReturnValue;
            }
        }

    }
}
