/*
 * Keeps one modeless wait window in a static field. Initialize stores the owner, and Show closes
 * any earlier window before it opens a new one over that owner. Hide closes the window, going
 * through BeginInvoke when it is called from another thread.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelsaRen.Common.UI
{
    /// <summary>A small window over the owner that says work is going on; Hide closes it.</summary>
    public static class PleaseWait
    {
        private static Form s_owner;
        private static Form s_window;

        public static void Initialize(Form owner)
        {
            s_owner = owner;
        }

        public static void Show(string caption, string description)
        {
            Hide();
            s_window = new Form
            {
                Text = caption,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                StartPosition = s_owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen,
                ClientSize = new Size(260, 60),
                ShowInTaskbar = false,
                ControlBox = false
            };
            s_window.Controls.Add(new Label { Text = description, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            s_window.Show(s_owner);
            // DoEvents lets the new window paint before the caller's long work blocks the UI
            // thread.
            Application.DoEvents();
        }

        public static void Hide()
        {
            if (s_window == null)
                return;
            var window = s_window;
            // The field is cleared before the window closes, so a second Hide returns at once.
            s_window = null;
            if (window.InvokeRequired)
                window.BeginInvoke(new MethodInvoker(window.Close));
            else
                window.Close();
        }
    }
}
