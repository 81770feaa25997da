/*
 * Shows the owner's IList in a grid with Add, Edit and Delete buttons docked under it. InitGrid
 * picks the columns and SetDataSource binds the list. Add and Edit only raise events, so the owner
 * changes the list itself and then calls RefreshDataSource. Delete removes the checked rows from
 * that same list and refreshes.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Backup.UI.Classes;
using SelsaRen.Backup.UI.Enums;

namespace SelsaRen.Backup.UI.Controls
{
    /// <summary>
    /// A list of destinations (paths, folder patterns, or servers and databases) with Add, Edit and
    /// Delete. The wizard owns the list: Add and Edit are its handlers; Delete removes the checked rows.
    /// </summary>
    public class DestinationGrid : UserControl
    {
        private readonly GridControl m_grid = new GridControl { Dock = DockStyle.Fill };
        private readonly GridView m_view;
        /// <summary>
        /// Kept so DeleteChecked can remove rows from the owner's list; while it is null, Delete
        /// only refreshes.
        /// </summary>
        private IList m_dataSource;

        public DestinationGrid()
        {
            m_view = new GridView(m_grid);
            m_grid.MainView = m_view;
            GridViewHelper = new GridViewHelper(m_view);
            // DeleteChecked reads the checked rows through this helper.
            GridViewHelper.SetupMultiSelection();
            // RightToLeft puts the first-added button rightmost, so the buttons read Add, Edit,
            // Delete from left to right.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(Button("Delete", (s, e) => DeleteChecked()));
            buttons.Controls.Add(Button("Edit", (s, e) => EditClicked?.Invoke(this, e)));
            buttons.Controls.Add(Button("Add", (s, e) => AddClicked?.Invoke(this, e)));
            // The Fill grid is added before the Bottom panel, so the panel docks first and the
            // grid takes the space left.
            Controls.Add(m_grid);
            Controls.Add(buttons);
        }

        public event EventHandler AddClicked;

        public event EventHandler EditClicked;

        public GridViewHelper GridViewHelper { get; }

        /// <summary>
        /// Columns bind by field name, so each name must match a property of the list's items. Any
        /// other type leaves the grid with no columns.
        /// </summary>
        public void InitGrid(DestinationGridType type)
        {
            m_view.Columns.Clear();
            switch (type)
            {
                case DestinationGridType.Path:
                    m_view.Columns.AddVisible("Path");
                    break;
                case DestinationGridType.PatternAndSubfolders:
                    m_view.Columns.AddVisible("Path");
                    m_view.Columns.AddVisible("FilenamePattern", "Pattern");
                    m_view.Columns.AddVisible("SearchSubfolders", "Subfolders");
                    break;
                case DestinationGridType.ServerAndDatabase:
                    m_view.Columns.AddVisible("Server");
                    m_view.Columns.AddVisible("Database");
                    break;
            }
        }

        public void SetDataSource(IList dataSource)
        {
            m_dataSource = dataSource;
            m_grid.DataSource = dataSource;
        }

        public void RefreshDataSource()
        {
            m_grid.RefreshDataSource();
        }

        private void DeleteChecked()
        {
            // Row handles are turned into objects and copied with ToList before anything is
            // removed, so a removal cannot shift the handles still being read.
            foreach (var row in GridViewHelper.GetCheckedRows().Select(m_view.GetRow).ToList())
                m_dataSource?.Remove(row);
            RefreshDataSource();
        }

        private static Button Button(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }
    }
}
