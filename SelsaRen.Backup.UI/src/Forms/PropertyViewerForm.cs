/*
 * Builds a read-only viewer that is centred on its parent and kept off the taskbar. A string value
 * is shown as scrollable multiline text; any other value goes into a property grid with the
 * toolbar and help pane hidden.
 */
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Shows an object's properties (a job's schedule, a task's message) read-only.</summary>
    public class PropertyViewerForm : XtraForm
    {
        public PropertyViewerForm(string title, object value)
        {
            Text = title;
            ClientSize = new Size(420, 360);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            // A null value fails this test and goes to the property grid.
            if (value is string text)
                Controls.Add(new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Text = text });
            else
                Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = value, ToolbarVisible = false, HelpVisible = false });
        }
    }
}
