/*
 * Provides a small fixed dialog with one day spinner and OK and Cancel buttons. Subclasses reuse
 * it by passing a title, a label and a minimum, and by implementing Accept. OK calls Accept, and
 * Cancel closes the dialog with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>A dialog that asks for a number of days (the activities' time range, or their age to delete).</summary>
    public abstract class DaysForm : XtraForm
    {
        private readonly SpinEdit spinDays = new SpinEdit { Location = new Point(200, 16), Width = 80 };
        private readonly SimpleButton btnOk = new SimpleButton { Text = "OK", Location = new Point(120, 56) };
        private readonly SimpleButton btnCancel = new SimpleButton { Text = "Cancel", Location = new Point(205, 56), DialogResult = DialogResult.Cancel };

        protected DaysForm(string title, string label, int minimum)
        {
            Text = title;
            ClientSize = new Size(300, 96);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            spinDays.Properties.MinValue = minimum;
            spinDays.Properties.MaxValue = 3650;
            // Starts from the saved filter days but never below the minimum, so a saved 0 with a
            // minimum of 1 shows 1.
            spinDays.Value = Math.Max(minimum, Settings.Default.FilterDays);
            Controls.Add(new LabelControl { Text = label, Location = new Point(12, 19), AutoSize = true });
            Controls.AddRange(new Control[] { spinDays, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            // btnOk has no DialogResult, so the dialog stays open unless Accept sets DialogResult
            // itself.
            btnOk.Click += (sender, e) => Accept();
        }

        /// <summary>The number of days.</summary>
        public int Days
        {
            get => (int)spinDays.Value;
            set => spinDays.Value = value;
        }

        /// <summary>Does the dialog's work with the days (OK).</summary>
        protected abstract void Accept();
    }
}
