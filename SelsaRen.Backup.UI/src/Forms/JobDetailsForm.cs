/*
 * Shows a list of name and value properties in a read-only grid and, when one of them is a script,
 * its text in a read-only memo docked under the grid.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Backup.Shared;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>Shows a job's properties (JobInfo.ExtractProperties), one row each; a script is shown whole below.</summary>
    public class JobDetailsForm : XtraForm
    {
        private readonly GridControl gridProperties = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView gridViewProperties = new GridView();
        private readonly MemoEdit memoScript = new MemoEdit { Dock = DockStyle.Bottom, Height = 120, Visible = false };

        public JobDetailsForm(List<Property> properties)
        {
            JobProperties = properties;
            Text = "Job details";
            ClientSize = new Size(520, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            gridProperties.MainView = gridViewProperties;
            gridViewProperties.Columns.AddVisible("Name", "Property");
            gridViewProperties.Columns.AddVisible("Value", "Value");
            gridViewProperties.OptionsBehavior.Editable = false;
            gridProperties.DataSource = properties;
            // Only the first script property found goes to the memo; without one, the memo stays
            // hidden and the grid takes the whole form.
            Property script = properties.Find(p => p.IsScript);
            if (script != null)
            {
                memoScript.Text = script.Value;
                memoScript.Properties.ReadOnly = true;
                memoScript.Visible = true;
            }
            // The grid is added first, so the bottom memo docks before it and the grid fills the
            // rest.
            Controls.Add(gridProperties);
            Controls.Add(memoScript);
        }

        public List<Property> JobProperties { get; }
    }
}
