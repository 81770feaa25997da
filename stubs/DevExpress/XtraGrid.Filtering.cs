// Stands in for DevExpress.XtraGrid (DevExpress.XtraGrid.dll): a view's filter (ActiveFilterString, the auto-filter row,
// the find panel) and sorting, applied to the rows of its data source (an EntityInstantFeedbackSource queries them
// once the grid is shown), the focused row and column, the filter row's editor and best fit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        /// <summary>The row handle of a view's auto-filter row.</summary>
        public const int AutoFilterRowHandle = -2147483646;

        public bool UseEmbeddedNavigator { get; set; }
        public EmbeddedNavigator EmbeddedNavigator { get; } = new EmbeddedNavigator();
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new DevExpress.LookAndFeel.UserLookAndFeel();

        /// <summary>A server-mode source is read once the grid is shown.</summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            (MainView as ColumnView)?.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) (DataSource as EntityInstantFeedbackSource)?.Dismiss();
            base.Dispose(disposing);
        }
    }

    /// <summary>The record navigator under the grid: which of its buttons show.</summary>
    public class EmbeddedNavigator
    {
        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
    }

    public class NavigatorButtons
    {
        public NavigatorButton Append { get; } = new NavigatorButton();
        public NavigatorButton CancelEdit { get; } = new NavigatorButton();
        public NavigatorButton Edit { get; } = new NavigatorButton();
        public NavigatorButton EndEdit { get; } = new NavigatorButton();
        public NavigatorButton First { get; } = new NavigatorButton();
        public NavigatorButton Last { get; } = new NavigatorButton();
        public NavigatorButton Next { get; } = new NavigatorButton();
        public NavigatorButton NextPage { get; } = new NavigatorButton();
        public NavigatorButton Prev { get; } = new NavigatorButton();
        public NavigatorButton PrevPage { get; } = new NavigatorButton();
        public NavigatorButton Remove { get; } = new NavigatorButton();
    }

    public class NavigatorButton
    {
        public bool Visible { get; set; } = true;
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    public partial class GridColumn
    {
        /// <summary>The column's place in its view's sorting.</summary>
        public ColumnSortOrder SortOrder => View?.SortInfo.FirstOrDefault(s => s.Column == this)?.SortOrder ?? ColumnSortOrder.None;
    }

    public class GridColumnSortInfoCollection : System.Collections.ObjectModel.Collection<GridColumnSortInfo>
    {
        internal event Action Changed;
        public void AddRange(GridColumnSortInfo[] sortInfos) { foreach (var s in sortInfos) Items.Add(s); Changed?.Invoke(); }
        protected override void InsertItem(int index, GridColumnSortInfo item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public partial class ColumnViewOptionsView
    {
        private bool _showAutoFilterRow;
        internal event Action Changed;

        /// <summary>Shows the auto-filter row (one text box a column over the rows) at the view's next refresh.</summary>
        public bool ShowAutoFilterRow { get => _showAutoFilterRow; set { _showAutoFilterRow = value; Changed?.Invoke(); } }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class ColumnViewOptionsFilter
    {
        public DefaultBoolean AllowAutoFilterConditionChange { get; set; }
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }

    public class ColumnViewOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public DefaultBoolean AllowMergedGrouping { get; set; }
    }

    public partial class ColumnView
    {
        private string _activeFilterString;
        private bool _filterRowFocused, _hooked, _editorWaiting;
        private GridColumn _focusedColumn;
        private Panel _filterRow;
        private TextEdit _findPanel;
        private readonly Dictionary<GridColumn, TextEdit> _filterCells = new Dictionary<GridColumn, TextEdit>();
        private string _rowsQuery;
        private object _rows;

        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
        public ColumnViewOptionsCustomization OptionsCustomization { get; } = new ColumnViewOptionsCustomization();
        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public BorderStyles BorderStyle { get; set; }

        /// <summary>The filter (e.g. "Aktiv = True"); the rows shown are those it lets through.</summary>
        public string ActiveFilterString
        {
            get => _activeFilterString;
            set { _activeFilterString = value; Refresh(); }
        }

        public GridColumn FocusedColumn
        {
            get => _focusedColumn ?? (GridControl?.Grid.CurrentCell?.OwningColumn?.Tag as GridColumn);
            set
            {
                _focusedColumn = value;
                var grid = GridControl?.Grid;
                var shown = grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == value);
                if (!_filterRowFocused && shown != null && grid.CurrentRow != null) grid.CurrentCell = grid.CurrentRow.Cells[shown.Index];
            }
        }

        /// <summary>The editor open in the view (the filter row's text box of the focused column).</summary>
        public TextEdit ActiveEditor { get; private set; }

        public event EventHandler ShownEditor;
        public event RowEventHandler FocusedRowLoaded;

        public bool IsFilterRow(int rowHandle) => rowHandle == GridControl.AutoFilterRowHandle;

        /// <summary>Opens the editor of the focused cell; in the filter row, its text box.</summary>
        public void ShowEditor()
        {
            if (!_filterRowFocused || _focusedColumn == null) return;
            SyncFilterRow();
            if (!_filterCells.TryGetValue(_focusedColumn, out var cell)) return;
            ActiveEditor = cell;
            // Before the form is shown the cell cannot take the focus: it takes the focus the grid gets as the form shows.
            _editorWaiting = !cell.Focus();
            ShownEditor?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the find panel over the rows: its text narrows them to those with the text in a shown text column.</summary>
        public void ShowFindPanel()
        {
            if (_findPanel == null)
            {
                _findPanel = new TextEdit { Name = "findPanel", Dock = DockStyle.Top };
                _findPanel.TextChanged += (s, e) => Refresh();
            }
            GridControl?.Controls.Add(_findPanel);
            _findPanel.Visible = true;
        }

        public object GetFocusedRowCellValue(GridColumn column) => GetFocusedRowCellValue(column?.FieldName);

        /// <summary>
        /// The rows the grid shows: the data source's rows the filters let through, in the sorting. An
        /// EntityInstantFeedbackSource is asked for a query once the grid is shown, and again only when
        /// the filters or the sorting change.
        /// </summary>
        internal object DataRows()
        {
            Hook();
            SyncFilterRow();
            var source = GridControl.DataSource;
            var filter = string.Join(" And ", new[] { ActiveFilterString, FilterRowCriteria(), FindPanelCriteria() }
                .Where(f => !string.IsNullOrWhiteSpace(f)).Select(f => "(" + f + ")"));
            var sorting = SortInfo.Where(s => s.SortOrder != ColumnSortOrder.None)
                .Select(s => new KeyValuePair<string, bool>(s.Column.FieldName, s.SortOrder == ColumnSortOrder.Descending)).ToList();
            if (source is EntityInstantFeedbackSource serverMode)
            {
                if (!GridControl.IsHandleCreated) return null;
                var query = filter + "|" + string.Join(",", sorting.Select(s => s.Key + s.Value));
                if (query != _rowsQuery)
                {
                    var key = serverMode.GetKey(GetRow(FocusedRowHandle));
                    _rows = serverMode.GetRows(filter, sorting);
                    _rowsQuery = query;
                    GridControl.BeginInvoke(new Action(() => RowsLoaded(serverMode, key)));
                }
                return _rows;
            }
            if (source == null || (filter.Length == 0 && sorting.Count == 0)) return Listed(source);
            var list = ListBindingHelper.GetList(source) as IEnumerable;
            return list == null ? source : EntityInstantFeedbackSource.Query(Queryable.AsQueryable(list), filter, sorting);
        }

        /// <summary>A plain collection (a dictionary's values) as a typed list the grid binds to.</summary>
        private static object Listed(object source)
        {
            if (!(source is IEnumerable items) || source is IList || source is IListSource || source is string) return source;
            var type = source.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0] ?? typeof(object);
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
            foreach (var item in items) list.Add(item);
            return list;
        }

        /// <summary>Focuses the row that was focused before the query (by its key), then tells FocusedRowLoaded.</summary>
        private void RowsLoaded(EntityInstantFeedbackSource source, object key)
        {
            var grid = GridControl?.Grid;
            if (grid == null || grid.Rows.Count == 0) return;
            if (key != null)
                for (var i = 0; i < grid.Rows.Count; i++)
                    if (Equals(source.GetKey(grid.Rows[i].DataBoundItem), key)) { FocusedRowHandle = i; break; }
            FocusedRowLoaded?.Invoke(this, new RowEventArgs(FocusedRowHandle));
        }

        private void Hook()
        {
            if (_hooked) return;
            _hooked = true;
            OptionsView.Changed += Refresh;
            SortInfo.Changed += Refresh;
            GridControl.Grid.Enter += (s, e) => _filterRowFocused = false;
            GridControl.Enter += (s, e) =>
            {
                if (_editorWaiting && ActiveEditor is TextEdit editor && editor.CanFocus)
                    GridControl.BeginInvoke(new Action(() => editor.Focus()));
                _editorWaiting = false;
            };
            GridControl.Grid.ColumnWidthChanged += (s, e) => PlaceFilterCells();
        }

        /// <summary>The auto-filter row: a text box over each shown column while OptionsView.ShowAutoFilterRow.</summary>
        private void SyncFilterRow()
        {
            if (GridControl == null) return;
            if (_filterRow == null)
            {
                _filterRow = new Panel { Name = "autoFilterRow", Dock = DockStyle.Top, Height = 22 };
                GridControl.Controls.Add(_filterRow);
            }
            _filterRow.Visible = OptionsView.ShowAutoFilterRow;
            foreach (var column in Columns.Where(c => c.Visible && !_filterCells.ContainsKey(c)))
            {
                var cell = new TextEdit { Name = "filter" + column.FieldName };
                cell.TextChanged += (s, e) => Refresh();
                cell.Enter += (s, e) => _filterRowFocused = true;
                _filterCells[column] = cell;
                _filterRow.Controls.Add(cell);
            }
            PlaceFilterCells();
        }

        private void PlaceFilterCells()
        {
            var grid = GridControl?.Grid;
            if (grid == null) return;
            foreach (var pair in _filterCells)
            {
                var shown = grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == pair.Key);
                pair.Value.Visible = shown != null;
                if (shown != null) pair.Value.Bounds = new Rectangle(grid.GetColumnDisplayRectangle(shown.Index, false).X, 0, shown.Width, _filterRow.Height);
            }
        }

        /// <summary>Each filter cell's text: the rows whose field starts with it (text fields) or equals it.</summary>
        private string FilterRowCriteria() =>
            !OptionsView.ShowAutoFilterRow ? null : string.Join(" And ", _filterCells.Where(p => p.Value.Text.Length > 0).Select(p =>
                FieldType(p.Key.FieldName) == typeof(string) ? $"StartsWith([{p.Key.FieldName}], '{p.Value.Text.Replace("'", "''")}')" : $"[{p.Key.FieldName}] = {Literal(p.Key.FieldName, p.Value.Text)}"));

        private string FindPanelCriteria() =>
            _findPanel == null || !_findPanel.Visible || _findPanel.Text.Length == 0 ? null
            : string.Join(" Or ", Columns.Where(c => c.Visible && FieldType(c.FieldName) == typeof(string)).Select(c => $"Contains([{c.FieldName}], '{_findPanel.Text.Replace("'", "''")}')"));

        private Type FieldType(string field)
        {
            var source = GridControl?.DataSource;
            var type = (source as EntityInstantFeedbackSource)?.DesignTimeElementType ?? (source == null ? null : ListBindingHelper.GetListItemType(source));
            var property = type?.GetProperty(field);
            return property == null ? null : Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
        }

        private string Literal(string field, string text)
        {
            var type = FieldType(field);
            return type == typeof(DateTime) ? "#" + text + "#" : type == typeof(bool) || IsNumber(type) ? text : "'" + text.Replace("'", "''") + "'";
        }

        private static bool IsNumber(Type type) => type != null && type.IsPrimitive && type != typeof(char) || type == typeof(decimal);
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        /// <summary>Gives each shown column the width its header and cells need (narrower too, with allowShrink).</summary>
        public void BestFitColumns(bool allowShrink = false)
        {
            var grid = GridControl?.Grid;
            if (grid == null) return;
            foreach (var fit in ColumnWidths.Fit(grid))
                if (fit.Key.Tag is GridColumn column && (allowShrink || fit.Value > fit.Key.Width)) column.Width = fit.Value;
        }
    }
}

namespace DevExpress.Utils
{
    internal static class ColumnWidths
    {
        /// <summary>The width each shown column needs for its header and the texts of its cells.</summary>
        public static List<KeyValuePair<DataGridViewColumn, int>> Fit(DataGridView grid) =>
            grid.Columns.Cast<DataGridViewColumn>().Select(shown => new KeyValuePair<DataGridViewColumn, int>(shown, 12 + grid.Rows.Cast<DataGridViewRow>()
                .Select(r => TextRenderer.MeasureText(Convert.ToString(r.Cells[shown.Index].FormattedValue), grid.Font).Width)
                .Concat(new[] { TextRenderer.MeasureText(shown.HeaderText, grid.Font).Width }).Max())).ToList();
    }
}

