/*
 * Brings a form up: a minimized form is restored through the Win32 ShowWindow call and not shown
 * again, otherwise showModal chooses a blocking ShowDialog over Show.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace garsavan.Basics.Sage.Extensions
{
    public static class FormsExtensions
    {
        /// <summary>
        /// Command value that ShowWindow takes to restore a minimized window.
        /// </summary>
        private const uint SwRestore = 0x00000009u;

        public static void ShowOrRestore(this Form f, bool showModal = false)
        {
            if (f.WindowState == FormWindowState.Minimized)
            {
                Restore(f);
                return;
            }

            if (showModal)
                f.ShowDialog();
            else
                f.Show();
        }

        [DllImport("user32.dll")]
        private static extern int ShowWindow(IntPtr hWnd, uint msg);

        private static void Restore(Form form)
        {
            if (form.WindowState == FormWindowState.Minimized)
                ShowWindow(form.Handle, SwRestore);
        }
    }
}
