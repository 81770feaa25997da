// Stands in for DevExpress.XtraGrid (DevExpress.XtraGrid.dll): a GridControl shows its main view's columns of its
// DataSource rows in a DataGridView; views save and restore their column layout (order, widths, visibility).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public partial class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        private object _dataSource;
        private BaseView _mainView;

        public GridControl()
        {
            // The view is shown through a plain WinForms DataGridView that this control hosts,
            // unlike DevExpress, whose GridControl paints its own rows and cells.
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                AllowUserToOrderColumns = true, RowHeadersVisible = false
            };
            Controls.Add(Grid);
            ViewCollection = new ViewRepositoryCollection(this);
        }

        /// <summary>The DataGridView that shows the main view.</summary>
        internal DataGridView Grid { get; }

        public ViewRepositoryCollection ViewCollection { get; }

        public object DataSource
        {
            get => _dataSource;
            set { _dataSource = value; (MainView as ColumnView)?.Refresh(); }
        }

        public BaseView MainView
        {
            get => _mainView;
            set
            {
                _mainView = value;
                if (value != null && !ViewCollection.Contains(value)) ViewCollection.Add(value);
                if (value != null) value.GridControl = this;
                (value as ColumnView)?.Refresh();
            }
        }

        /// <summary>
        /// BeginInit does nothing in this stub, so property changes made before EndInit still
        /// refresh the main view at once; DevExpress holds such updates back until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() => (MainView as ColumnView)?.Refresh();
    }

    public class ViewRepositoryCollection : System.Collections.ObjectModel.Collection<BaseView>
    {
        private readonly GridControl _grid;
        internal ViewRepositoryCollection(GridControl grid) { _grid = grid; }
        public void AddRange(BaseView[] views) { foreach (var v in views) Add(v); }
        protected override void InsertItem(int index, BaseView item) { base.InsertItem(index, item); item.GridControl = _grid; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn : ILayoutColumn
    {
        private string _caption, _fieldName;
        private bool _visible;
        private int _visibleIndex = -1, _width = 75;

        internal ColumnView View { get; set; }

        public string Name { get; set; }
        public string Caption { get => _caption; set { _caption = value; Changed(); } }
        public string FieldName { get => _fieldName; set { _fieldName = value; Changed(); } }
        public int Width { get => _width; set { _width = value; Changed(); } }

        /// <summary>A column is shown where it is visible; VisibleIndex is its place among the shown ones
        /// (giving a column a place moves the others behind it).</summary>
        public bool Visible
        {
            get => _visible;
            set { if (value != _visible) VisibleIndex = value ? int.MaxValue : -1; }
        }

        public int VisibleIndex
        {
            get => _visibleIndex;
            set
            {
                _visible = value >= 0;
                // Outside a view the place is kept until the column is added to one.
                if (View == null) { _visibleIndex = value; return; }
                var shown = View.Columns.Where(c => c.Visible && c != this).OrderBy(c => c.VisibleIndex).ToList();
                _visibleIndex = -1;
                if (_visible) shown.Insert(Math.Min(value, shown.Count), this);
                for (int i = 0; i < shown.Count; i++) shown[i]._visibleIndex = i;
                Changed();
            }
        }

        private void Changed() => View?.Refresh();
    }

    public partial class GridColumnCollection : System.Collections.ObjectModel.Collection<GridColumn>
    {
        private readonly ColumnView _view;
        internal GridColumnCollection(ColumnView view) { _view = view; }

        public void AddRange(GridColumn[] columns) { foreach (var c in columns) Add(c); }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = _view;
            if (item.Visible) item.VisibleIndex = item.VisibleIndex;
            _view.Refresh();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>A view of a GridControl's data.</summary>
    public abstract partial class BaseView : Component, ISupportInitialize
    {
        private GridControl _gridControl;

        public string Name { get; set; }
        public event EventHandler DoubleClick;

        public GridControl GridControl
        {
            get => _gridControl;
            set
            {
                if (_gridControl == value) return;
                _gridControl = value;
                if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
                OnGridControlChanged();
            }
        }

        protected virtual void OnGridControlChanged() { }
        protected void RaiseDoubleClick(EventArgs e) => DoubleClick?.Invoke(this, e);

        public abstract void SaveLayoutToStream(Stream stream);
        public abstract void RestoreLayoutFromStream(Stream stream);

        /// <summary>
        /// Both calls are empty here, so a view gets no update lock between them, unlike DevExpress
        /// views.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }
    }

    public partial class ColumnViewOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public partial class ColumnViewOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
    }

    public partial class ColumnViewOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;
    }

    /// <summary>A view of columns; the main view of a GridControl shows them in its DataGridView.</summary>
    public abstract partial class ColumnView : BaseView
    {
        protected ColumnView() { Columns = new GridColumnCollection(this); }

        public GridColumnCollection Columns { get; }
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
        public ColumnViewOptionsView OptionsView { get; } = new ColumnViewOptionsView();

        private DataGridView Grid => GridControl?.MainView == this ? GridControl.Grid : null;

        /// <summary>The row handle of the focused row (the row's index), or GridControl.InvalidRowHandle.</summary>
        public int FocusedRowHandle
        {
            get => _filterRowFocused ? GridControl.AutoFilterRowHandle : Grid?.CurrentRow?.Index ?? GridControl.InvalidRowHandle;
            set
            {
                _filterRowFocused = value == GridControl.AutoFilterRowHandle;
                var grid = Grid;
                if (grid != null && value >= 0 && value < grid.Rows.Count)
                    grid.CurrentCell = grid.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            }
        }

        /// <summary>The data object behind the row.</summary>
        public object GetRow(int rowHandle)
        {
            var grid = Grid;
            return grid != null && rowHandle >= 0 && rowHandle < grid.Rows.Count ? grid.Rows[rowHandle].DataBoundItem : null;
        }

        protected override void OnGridControlChanged()
        {
            var grid = GridControl?.Grid;
            if (grid == null) return;
            grid.MouseDoubleClick += (s, e) => { if (GridControl.MainView == this) RaiseDoubleClick(new DXMouseEventArgs(e.Button, e.Clicks, e.X + grid.Left, e.Y + grid.Top, e.Delta)); };
            grid.ColumnWidthChanged += (s, e) => Take(e.Column);
            grid.ColumnDisplayIndexChanged += (s, e) => Take(e.Column);
            Refresh();
        }

        /// <summary>Keeps a width or place the user gave a column in the grid.</summary>
        private void Take(DataGridViewColumn shown)
        {
            if (_refreshing || !(shown.Tag is GridColumn column)) return;
            // The grid keeps its columns meanwhile (it may be laying them out).
            _refreshing = true;
            try
            {
                column.Width = shown.Width;
                foreach (DataGridViewColumn c in Grid.Columns)
                    if (c.Tag is GridColumn g) g.VisibleIndex = c.DisplayIndex;
            }
            finally { _refreshing = false; }
        }

        private bool _refreshing;

        /// <summary>Shows the visible columns in VisibleIndex order over the rows of the DataSource
        /// (all its fields, where the view has no columns).</summary>
        public void Refresh()
        {
            var grid = Grid;
            if (grid == null || _refreshing) return;
            _refreshing = true;
            try
            {
                if (Columns.Count == 0 && GridControl.DataSource != null)
                {
                    var index = 0;
                    foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(GridControl.DataSource))
                        Columns.Add(new GridColumn { FieldName = p.Name, Name = "col" + p.Name, Caption = p.DisplayName, VisibleIndex = index++ });
                }
                grid.DataSource = null;
                grid.Columns.Clear();
                foreach (var c in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
                    grid.Columns.Add(new DataGridViewTextBoxColumn
                    {
                        Name = c.Name ?? c.FieldName, DataPropertyName = c.FieldName, HeaderText = c.Caption ?? c.FieldName, Width = c.Width, Tag = c
                    });
                grid.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
                grid.SelectionMode = OptionsSelection.EnableAppearanceFocusedCell ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
                grid.DataSource = DataRows();
            }
            finally { _refreshing = false; }
        }

        /// <summary>
        /// Writes one tab-separated text line per column holding only name, field, visible flag,
        /// place and width, whereas DevExpress saves an XML layout by default.
        /// </summary>
        public override void SaveLayoutToStream(Stream stream) => ColumnLayout.Save(stream, Columns);

        /// <summary>
        /// Reads only the tab-separated text that SaveLayoutToStream here writes; an XML layout
        /// saved by DevExpress throws InvalidDataException at its first line, since that line has
        /// fewer than five fields.
        /// </summary>
        public override void RestoreLayoutFromStream(Stream stream)
        {
            ColumnLayout.Restore(stream, Columns);
            Refresh();
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : ColumnView
    {
    }
}

namespace DevExpress.Utils
{
    /// <summary>A column whose place, width and visibility a layout keeps.</summary>
    internal interface ILayoutColumn
    {
        string Name { get; }
        string FieldName { get; }
        bool Visible { get; set; }
        int VisibleIndex { get; set; }
        int Width { get; set; }
    }

    /// <summary>The layout stream of a grid, tree or pivot: one line per column (name, field, visible, place, width).</summary>
    internal static class ColumnLayout
    {
        public static void Save(Stream stream, IEnumerable<ILayoutColumn> columns)
        {
            var writer = new StreamWriter(stream);
            foreach (var c in columns)
                writer.WriteLine(string.Join("\t", c.Name ?? "", c.FieldName ?? "", c.Visible, c.VisibleIndex, c.Width));
            writer.Flush();
        }

        /// <summary>Gives each column what the layout holds for it (found by name, else by field).</summary>
        public static void Restore(Stream stream, IEnumerable<ILayoutColumn> columns)
        {
            var reader = new StreamReader(stream);
            string line;
            var list = columns.ToList();
            var places = new List<Tuple<ILayoutColumn, int>>();
            while ((line = reader.ReadLine()) != null)
            {
                var f = line.Split('\t');
                if (f.Length < 5) throw new InvalidDataException("Not a layout line: " + line);
                var c = list.FirstOrDefault(x => f[0] != "" && x.Name == f[0]) ?? list.FirstOrDefault(x => f[0] == "" && x.FieldName == f[1]);
                if (c == null) continue;
                c.Width = int.Parse(f[4]);
                places.Add(Tuple.Create(c, bool.Parse(f[2]) ? int.Parse(f[3]) : -1));
            }
            // hidden columns first, then the shown ones from the first place on, so each lands where it was
            foreach (var p in places.OrderBy(p => p.Item2))
                p.Item1.VisibleIndex = p.Item2;
        }
    }
}
