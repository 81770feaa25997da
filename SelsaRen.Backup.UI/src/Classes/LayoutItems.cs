using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// Places the controls of the forms whose layout is written by hand (no designer file) in a layout control:
    /// one labelled row per control, and a row of buttons ending at the right edge.
    /// </summary>
    internal static class LayoutItems
    {
        public const int RowHeight = 26;

        /// <summary>Adds the rows one under the other from <paramref name="top"/> (at <paramref name="left"/>); a null text shows no label.</summary>
        public static void Add(LayoutControl layout, int top, int width, int textWidth, IEnumerable<(Control Control, string Text)> rows, LayoutControlGroup group = null, int height = RowHeight, int left = 0)
        {
            group = group ?? layout.Root;
            group.Size = new Size(Math.Max(group.Size.Width, group.Padding.Left + left + width + group.Padding.Right), group.Size.Height);
            foreach (var row in rows)
            {
                layout.Controls.Add(row.Control);
                group.Items.Add(new LayoutControlItem
                {
                    Name = "lci" + row.Control.Name,
                    Control = row.Control,
                    Text = row.Text,
                    TextVisible = row.Text != null,
                    TextSize = new Size(textWidth, 13),
                    Location = new Point(left, top),
                    Size = new Size(width, height)
                });
                top += height;
            }
        }

        /// <summary>Adds the buttons side by side, the last one at the right edge of <paramref name="width"/>.</summary>
        public static void AddButtons(LayoutControl layout, int top, int width, params SimpleButton[] buttons)
        {
            var widths = buttons.Select(b => Math.Max(80, TextRenderer.MeasureText(b.Text, b.Font).Width + 24)).ToList();
            int left = width - widths.Sum() - 4 * (buttons.Length - 1);
            for (int i = 0; i < buttons.Length; i++)
            {
                layout.Controls.Add(buttons[i]);
                layout.Root.Items.Add(new LayoutControlItem
                {
                    Name = "lci" + buttons[i].Name,
                    Control = buttons[i],
                    TextVisible = false,
                    Location = new Point(left, top),
                    Size = new Size(widths[i], RowHeight)
                });
                left += widths[i] + 4;
            }
        }

        /// <summary>Makes the form a fixed dialog with the caption and client size, centred on its owner.</summary>
        public static void Dialog(Form form, string text, Size clientSize)
        {
            form.ClientSize = clientSize;
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.Name = form.GetType().Name;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = text;
        }
    }
}
