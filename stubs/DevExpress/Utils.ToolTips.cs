// Stands in for DevExpress.Utils' tool tips on plain Windows Forms: super tool tips (their items' texts)
// and a tool tip controller that asks GetActiveObjectInfo what to show over a control it serves.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum ToolTipType { Default, Standard, SuperTip, Flyout }
    public enum ToolTipLocation { Default, BottomLeft, BottomCenter, BottomRight, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom }

    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class SuperToolTip
    {
        public List<ToolTipItem> Items { get; } = new List<ToolTipItem>();

        public override string ToString() => string.Join(Environment.NewLine, Items.Select(i => i.Text));
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object objectInfo, string text)
        {
            Object = objectInfo;
            Text = text;
        }

        public object Object { get; }
        public string Text { get; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control selectedControl, Point controlMousePosition)
        {
            SelectedControl = selectedControl;
            ControlMousePosition = controlMousePosition;
        }

        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>Shows over the controls it serves the text that GetActiveObjectInfo gives for the mouse position.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip m_toolTip = new ToolTip();
        private string m_shown;

        public ToolTipController()
        {
        }

        public ToolTipController(IContainer container)
        {
            container?.Add(this);
        }

        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        public ToolTipType ToolTipType { get; set; }

        /// <summary>Shows a text by the control (under its left side for BottomLeft).</summary>
        public void ShowHint(string text, Control control, ToolTipLocation location)
        {
            m_toolTip.Show(text, control, 0, control.Height, 3000);
        }

        /// <summary>Serves the control: its mouse moves ask for the text, <paramref name="owner"/> is the control asked about.</summary>
        internal void Attach(Control control, Control owner)
        {
            control.MouseMove += (s, e) =>
            {
                var args = new ToolTipControllerGetActiveObjectInfoEventArgs(owner, owner.PointToClient(control.PointToScreen(e.Location)));
                GetActiveObjectInfo?.Invoke(this, args);
                string text = args.Info?.Text;
                if (text == m_shown)
                    return;
                m_shown = text;
                if (text == null)
                    m_toolTip.Hide(control);
                else
                    m_toolTip.Show(text, control, e.Location.X + 12, e.Location.Y + 18);
            };
            control.MouseLeave += (s, e) =>
            {
                m_shown = null;
                m_toolTip.Hide(control);
            };
        }
    }
}
