using System.Drawing;
using System.Windows.Forms;

namespace SelsaRen.Common.UI.Classes
{
    /// <summary>Scales sizes given for 96 DPI to the screen's DPI.</summary>
    public static class HighDpi
    {
        private static float? s_scale;

        public static float Scale
        {
            get
            {
                if (s_scale == null)
                {
                    using (var graphics = Graphics.FromHwnd(System.IntPtr.Zero))
                        s_scale = graphics.DpiX / 96f;
                }
                return s_scale.Value;
            }
        }

        public static int GetSizeDpiScaled(int size) => (int)(size * Scale + 0.5f);

        public static Size GetSize(int width, int height) => new Size(GetSizeDpiScaled(width), GetSizeDpiScaled(height));
    }

    /// <summary>
    /// Keeps the Alt key from toggling the menu mnemonics of the window (a lone Alt press), so that
    /// Alt shortcuts of the ribbon work.
    /// </summary>
    public class AltKeyFilter : IMessageFilter
    {
        private const int WM_SYSKEYDOWN = 0x104;
        private const int WM_SYSKEYUP = 0x105;

        public bool PreFilterMessage(ref Message m)
        {
            return (m.Msg == WM_SYSKEYDOWN || m.Msg == WM_SYSKEYUP) && (Keys)m.WParam.ToInt32() == Keys.Menu;
        }
    }

    /// <summary>The window a log collection runs in (SendLogsForm), handed to its collectors.</summary>
    public interface IProgressInfo
    {
    }
}
