/*
 * Draws its text in bold with a separator line near the bottom of a 24-pixel-high control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>The header of a wizard page or group: its text in bold over a line.</summary>
    public class GroupTitle : UserControl
    {
        public GroupTitle()
        {
            Height = 24;
        }

        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                // Without Invalidate the old caption would stay until some other repaint.
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var font = new Font(Font, FontStyle.Bold))
                TextRenderer.DrawText(e.Graphics, Text, font, new Point(0, 2), ForeColor);
            using (var pen = new Pen(SystemColors.ControlDark))
                e.Graphics.DrawLine(pen, 0, Height - 2, Width, Height - 2);
        }
    }
}
