/*
 * Extension methods that place layout items in one call. A control item gets its control, its
 * rectangle, a name built from the control's name and an optional caption. A label item gets only
 * its position, its text and a fixed 26-pixel height.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraLayout;

namespace SelsaRen.Backup.UI.Extensions
{
    /// <summary>The designer parts' placing of a layout item: its control, rectangle and label text (none hides it).</summary>
    internal static class LayoutItemExtensions
    {
        public static void Place(this LayoutControlItem item, Control control, int x, int y, int width, int height, string text = null)
        {
            item.Control = control;
            item.Location = new Point(x, y);
            item.Name = "item" + control.Name;
            item.Size = new Size(width, height);
            item.Text = text;
            // With no caption the text width is zero; any caption reserves 120 pixels, so
            // captioned items line up.
            item.TextSize = new Size(text == null ? 0 : 120, 13);
            item.TextVisible = text != null;
        }

        public static void Place(this SimpleLabelItem item, string text, int x, int y, int width)
        {
            item.Location = new Point(x, y);
            item.Size = new Size(width, 26);
            item.Text = text;
        }
    }
}
