// Stands in for the parts of the DevExpress grid view that 006 uses, on the stand-in's DataGridView: row
// selection with check boxes (CheckBoxRowSelect) or one row at a time, the focused row, cell texts
// (display formats, unbound columns, CustomColumnDisplayText, image combo items), the draw and menu events
// (CustomDrawCell, CustomDrawColumnHeader, PopupMenuShowing with the column menu), sorting, hit tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Utils
{
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
}

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        /// <summary>Shows the data source's rows anew (after the list changed).</summary>
        public void RefreshDataSource() => (MainView as ColumnView)?.Refresh();
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowOnlyInEditor }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class OptionsColumnFilter
    {
        public bool AllowAutoFilter { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
    }

    public class GridColumnImageOptions
    {
        public StringAlignment Alignment { get; set; }
    }

    public partial class GridColumn
    {
        public UnboundColumnType UnboundType { get; set; }
        public string UnboundExpression { get; set; }
        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public GridColumnImageOptions ImageOptions { get; } = new GridColumnImageOptions();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public int MinWidth { get; set; }
    }

    public partial class GridColumnCollection
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName || c.Name == fieldName);

        public GridColumn AddVisible(string fieldName, string caption = null)
        {
            var column = new GridColumn { FieldName = fieldName, Name = "col" + fieldName, Caption = caption ?? fieldName };
            Add(column);
            column.Visible = true;
            return column;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class BaseView
    {
        public int RowCount => GridControl?.MainView == this ? GridControl.Grid.Rows.Count : 0;
    }

    public abstract partial class ColumnView
    {
        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            var row = GetRow(rowHandle);
            // In this stub the value comes from a property of the row object only, so a field with
            // no such property (an unbound column) gives null; DevExpress returns the unbound
            // column's value here.
            return row == null || fieldName == null ? null : TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
        }

        public object GetRowCellValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column?.FieldName);

        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);
    }

    public partial class ColumnViewOptionsBehavior
    {
        public DefaultBoolean AlignGroupSummaryInGroupRow { get; set; }
        public DefaultBoolean AllowFixedGroups { get; set; }
        public DefaultBoolean AllowGroupExpandAnimation { get; set; }
        public DefaultBoolean AllowPartialGroups { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
    }

    public partial class ColumnViewOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
        public int CheckBoxSelectorColumnWidth { get; set; } = 30;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool EnableAppearanceHideSelection { get; set; } = true;
        public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; }
        public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; }
    }

    public partial class ColumnViewOptionsView
    {
        public bool AllowHtmlDrawGroups { get; set; }
        public GridAnimationType AnimationType { get; set; }
        public bool ColumnAutoWidth { get; set; } = true;
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public bool RowAutoHeight { get; set; }
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public DefaultBoolean ShowHorizontalLines { get; set; }
        public bool ShowVerticalLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; }
        public int FocusedRowHandle { get; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        internal CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, bool isGetData)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Row = row;
            Value = value;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
        public object Value { get; set; }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        internal CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object row, object value, string displayText)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Row = row;
            Value = value;
            DisplayText = displayText;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    /// <summary>The style of a cell as a draw handler changes it.</summary>
    public class CellAppearance
    {
        public FontStyle FontStyleDelta { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
    }

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        internal RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, Graphics graphics, Rectangle bounds, string displayText)
        {
            RowHandle = rowHandle;
            // This stub passes the row handle as the list source index. DevExpress maps the handle
            // to the row's index in the data source, and once the view is sorted the two can
            // differ.
            ListSourceRowIndex = rowHandle;
            Column = column;
            Graphics = graphics;
            Bounds = bounds;
            DisplayText = displayText;
        }

        public int RowHandle { get; }
        public int ListSourceRowIndex { get; }
        public GridColumn Column { get; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public string DisplayText { get; set; }
        /// <summary>
        /// This stub draws the cell using only FontStyleDelta and the cell's context image. It
        /// ignores any ForeColor or BackColor a handler sets here, whereas DevExpress applies the
        /// changed appearance to the cell.
        /// </summary>
        public CellAppearance Appearance { get; } = new CellAppearance();
        public object Cell { get; } = new GridCellInfo();
        public bool Handled { get; set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridCellInfo
    {
        public TextEditViewInfo ViewInfo { get; } = new TextEditViewInfo();
    }

    public class GridHitInfo
    {
        public static readonly GridHitInfo Empty = new GridHitInfo { RowHandle = GridControl.InvalidRowHandle };

        public int RowHandle { get; internal set; }
        public GridColumn Column { get; internal set; }
        public bool InRow => RowHandle >= 0;
        public bool InRowCell => InRow && Column != null;
        public bool InColumn { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Menu
{
    /// <summary>The menu of a column header: sort ascending, descending, clear sorting, best fit.</summary>
    public class GridViewColumnMenu : GridViewMenu
    {
        public GridViewColumnMenu(GridView view, GridColumn column) : base(view)
        {
            Column = column;
            // This stub's column menu holds only these four commands. The DevExpress column menu
            // also offers grouping, the column chooser and other items.
            Add(GridStringId.MenuColumnSortAscending, () => view.Sort(column, ColumnSortOrder.Ascending));
            Add(GridStringId.MenuColumnSortDescending, () => view.Sort(column, ColumnSortOrder.Descending));
            Add(GridStringId.MenuColumnClearSorting, () => view.Sort(column, ColumnSortOrder.None));
            Add(GridStringId.MenuColumnBestFit, () => view.BestFitColumns());
        }

        public GridColumn Column { get; }

        private void Add(GridStringId id, Action action)
        {
            var item = new DXMenuItem(GridLocalizer.Active.GetLocalizedString(id)) { Tag = id };
            item.Click += (s, e) => action();
            Items.Add(item);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridAnimationType { Default, AnimateAllContent, AnimateFocusedItem, NeverAnimate }
    public enum GridMenuType { User, Summary, Column, Group, Row, AutoFilter }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        internal PopupMenuShowingEventArgs(GridMenuType menuType, GridViewMenu menu, GridHitInfo hitInfo, Point point)
        {
            MenuType = menuType;
            Menu = menu;
            HitInfo = hitInfo;
            Point = point;
        }

        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class ColumnHeaderCustomDrawEventArgs : EventArgs
    {
        internal ColumnHeaderCustomDrawEventArgs(GridColumn column, Graphics graphics, Rectangle bounds)
        {
            Column = column;
            Graphics = graphics;
            Bounds = bounds;
        }

        public GridColumn Column { get; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public bool Handled { get; set; }
    }

    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    public class GridViewAppearances
    {
        public AppearanceObject FocusedRow { get; } = new AppearanceObject();
        public AppearanceObject SelectedRow { get; } = new AppearanceObject();
    }

    public class OptionsLayoutColumns
    {
        public bool AddNewColumns { get; set; } = true;
        public bool RemoveOldColumns { get; set; } = true;
    }

    public partial class OptionsLayoutGrid
    {
        public OptionsLayoutColumns Columns { get; } = new OptionsLayoutColumns();
    }

    public class GridOptionsMenu
    {
        public bool EnableGroupPanelMenu { get; set; } = true;
        public bool ShowAutoFilterRowItem { get; set; } = true;
        public bool ShowDateTimeGroupIntervalItems { get; set; } = true;
        public bool ShowGroupSortSummaryItems { get; set; } = true;
    }

    public partial class GridView
    {
        private const string CheckColumnName = "DX$CheckboxSelectorColumn";
        private DataGridView m_grid;
        private int m_focused = GridControl.InvalidRowHandle;
        private bool m_binding;

        public GridView()
        {
        }

        public GridView(GridControl gridControl)
        {
            GridControl = gridControl;
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler EndSorting;
        public event EventHandler EndGrouping;
        public event CancelEventHandler ShowingEditor;
        public event MouseEventHandler MouseDown;
        public event KeyEventHandler KeyDown;

        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        /// <summary>
        /// This stub always reports zero groups, even when GroupedColumns is not empty. DevExpress
        /// returns the number of columns the view is grouped by.
        /// </summary>
        public int GroupCount => 0;
        public List<GridColumn> GroupedColumns { get; } = new List<GridColumn>();
        public List<GridColumn> VisibleColumns => Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();

        private DataGridView Shown => GridControl?.MainView == this ? GridControl.Grid : null;

        private bool CheckBoxes => OptionsSelection.MultiSelect && OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect;

        protected override void OnGridControlChanged()
        {
            base.OnGridControlChanged();
            var grid = GridControl?.Grid;
            if (grid == null || grid == m_grid)
                return;
            m_grid = grid;
            grid.DataBindingComplete += (s, e) => OnBound();
            grid.CurrentCellChanged += (s, e) => OnFocusChanged();
            grid.CellFormatting += Grid_CellFormatting;
            grid.CellPainting += Grid_CellPainting;
            grid.CellContentClick += (s, e) =>
            {
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && grid.Columns[e.ColumnIndex].Name == CheckColumnName)
                    grid.Rows[e.RowIndex].Selected = !grid.Rows[e.RowIndex].Selected;
            };
            grid.SelectionChanged += (s, e) => grid.InvalidateColumn(grid.Columns.Contains(CheckColumnName) ? grid.Columns[CheckColumnName].Index : 0);
            grid.MouseDown += (s, e) => MouseDown?.Invoke(this, new MouseEventArgs(e.Button, e.Clicks, e.X + grid.Left, e.Y + grid.Top, e.Delta));
            grid.MouseUp += Grid_MouseUp;
            grid.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
            grid.CellBeginEdit += (s, e) =>
            {
                var cancel = new CancelEventArgs();
                ShowingEditor?.Invoke(this, cancel);
                e.Cancel = cancel.Cancel;
            };
            grid.ColumnHeaderMouseClick += (s, e) =>
            {
                if (e.Button == MouseButtons.Left && grid.Columns[e.ColumnIndex].Tag is GridColumn column && column.OptionsColumn.AllowSort != DefaultBoolean.False)
                    Sort(column, column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending);
            };
        }

        /// <summary>After each binding: the check box column, the selection mode, the sort order, the focus.</summary>
        private void OnBound()
        {
            var grid = Shown;
            if (grid == null || m_binding)
                return;
            m_binding = true;
            try
            {
                grid.RowHeadersVisible = false;
                if (CheckBoxes && !grid.Columns.Contains(CheckColumnName))
                    grid.Columns.Insert(0, new DataGridViewCheckBoxColumn { Name = CheckColumnName, HeaderText = "", Width = OptionsSelection.CheckBoxSelectorColumnWidth, ReadOnly = true });
                grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                grid.MultiSelect = OptionsSelection.MultiSelect;
                grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                if (CheckBoxes)
                    grid.ClearSelection();
            }
            finally
            {
                m_binding = false;
            }
            OnFocusChanged();
        }

        private void OnFocusChanged()
        {
            int focused = FocusedRowHandle;
            if (focused == m_focused)
                return;
            int previous = m_focused;
            m_focused = focused;
            FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, focused));
        }

        public int[] GetSelectedRows()
        {
            var grid = Shown;
            if (grid == null)
                return new int[0];
            var rows = grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).Union(grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex));
            if (!OptionsSelection.MultiSelect && FocusedRowHandle >= 0)
                rows = rows.Union(new[] { FocusedRowHandle });
            return rows.Where(r => r >= 0).Distinct().OrderBy(r => r).ToArray();
        }

        public bool IsRowSelected(int rowHandle) => GetSelectedRows().Contains(rowHandle);

        public void SelectRow(int rowHandle) => SetSelected(rowHandle, true);

        public void UnselectRow(int rowHandle) => SetSelected(rowHandle, false);

        private void SetSelected(int rowHandle, bool selected)
        {
            var grid = Shown;
            if (grid != null && rowHandle >= 0 && rowHandle < grid.Rows.Count)
                grid.Rows[rowHandle].Selected = selected;
        }

        public void SelectAll() => Shown?.SelectAll();

        public void ClearSelection() => Shown?.ClearSelection();

        public object GetFocusedRow() => GetRow(FocusedRowHandle);

        /// <summary>
        /// This stub returns the list source index unchanged. DevExpress translates it to the row's
        /// handle in the view, which differs once the rows are sorted.
        /// </summary>
        public int GetRowHandle(int listSourceRowIndex) => listSourceRowIndex;

        public void MoveFirst() => FocusedRowHandle = 0;

        public void MakeRowVisible(int rowHandle, bool invalidate = false)
        {
            var grid = Shown;
            // This stub always scrolls the row to the top of the grid, even when the row is
            // already in view, and ignores invalidate. DevExpress scrolls only when the row is out
            // of view.
            if (grid != null && rowHandle >= 0 && rowHandle < grid.Rows.Count)
                grid.FirstDisplayedScrollingRowIndex = rowHandle;
        }

        public void RefreshData() => Refresh();

        /// <summary>
        /// This stub always gives null. DevExpress returns the detail view of a master row whose
        /// detail is open.
        /// </summary>
        public BaseView GetDetailView(int rowHandle, int relationIndex) => null;

        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName) => GetRowCellValue(GetRowHandle(listSourceRowIndex), fieldName);

        /// <summary>
        /// This stub reads the first visible column. DevExpress uses the focused column for the
        /// focused cell's text.
        /// </summary>
        public string GetFocusedDisplayText() => GetRowCellDisplayText(FocusedRowHandle, VisibleColumns.FirstOrDefault());

        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns[fieldName]);

        /// <summary>The text of a cell as it is shown: its value (or an unbound column's), formatted, then CustomColumnDisplayText.</summary>
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            if (column == null)
                return "";
            var row = GetRow(rowHandle);
            object value = CellValue(rowHandle, row, column);
            return DisplayText(rowHandle, row, column, value);
        }

        private object CellValue(int rowHandle, object row, GridColumn column)
        {
            if (row == null)
                return null;
            // A field of the row keeps the column bound, whatever its UnboundType says.
            var property = column.FieldName == null ? null : TypeDescriptor.GetProperties(row)[column.FieldName];
            if (column.UnboundType == UnboundColumnType.Bound || property != null)
                return property?.GetValue(row);
            var args = new CustomColumnDataEventArgs(column, rowHandle, row, null, true);
            CustomUnboundColumnData?.Invoke(this, args);
            return args.Value;
        }

        private string DisplayText(int rowHandle, object row, GridColumn column, object value)
        {
            string text = column.ColumnEdit is RepositoryItemImageComboBox combo ? combo.Items.GetItem(value)?.Description ?? column.DisplayFormat.Format(value)
                : value is Image ? "" : column.DisplayFormat.Format(value);
            var args = new CustomColumnDisplayTextEventArgs(column, rowHandle, row, value, text);
            CustomColumnDisplayText?.Invoke(this, args);
            return args.DisplayText;
        }

        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));

        /// <summary>The handle of the row that shows the object.</summary>
        public int FindRow(object row)
        {
            var grid = Shown;
            return grid?.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => Equals(r.DataBoundItem, row))?.Index ?? GridControl.InvalidRowHandle;
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            var grid = Shown;
            if (grid == null)
                return GridHitInfo.Empty;
            var hit = grid.HitTest(point.X - grid.Left, point.Y - grid.Top);
            return new GridHitInfo
            {
                RowHandle = hit.RowIndex >= 0 ? hit.RowIndex : GridControl.InvalidRowHandle,
                Column = hit.ColumnIndex >= 0 ? grid.Columns[hit.ColumnIndex].Tag as GridColumn : null,
                InColumn = hit.Type == DataGridViewHitTestType.ColumnHeader
            };
        }

        /// <summary>Sorts the rows by the column alone (or by none).</summary>
        internal void Sort(GridColumn column, ColumnSortOrder order)
        {
            SortInfo.Clear();
            if (order != ColumnSortOrder.None)
                SortInfo.Add(new GridColumnSortInfo(column, order));
            EndSorting?.Invoke(this, EventArgs.Empty);
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var grid = (DataGridView)sender;
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            if (grid.Columns[e.ColumnIndex].Name == CheckColumnName)
            {
                e.Value = grid.Rows[e.RowIndex].Selected;
                e.FormattingApplied = true;
                return;
            }
            if (!(grid.Columns[e.ColumnIndex].Tag is GridColumn column))
                return;
            var row = grid.Rows[e.RowIndex].DataBoundItem;
            var value = column.UnboundType == UnboundColumnType.Bound ? e.Value : CellValue(e.RowIndex, row, column);
            e.Value = DisplayText(e.RowIndex, row, column, value);
            e.FormattingApplied = true;
        }

        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            var grid = (DataGridView)sender;
            if (e.ColumnIndex < 0 || !(grid.Columns[e.ColumnIndex].Tag is GridColumn column))
                return;
            if (e.RowIndex < 0)
            {
                var header = new ColumnHeaderCustomDrawEventArgs(column, e.Graphics, e.CellBounds);
                CustomDrawColumnHeader?.Invoke(this, header);
                e.Handled = header.Handled;
                return;
            }
            var args = new RowCellCustomDrawEventArgs(e.RowIndex, column, e.Graphics, e.CellBounds, e.FormattedValue?.ToString());
            CustomDrawCell?.Invoke(this, args);
            if (args.Handled)
            {
                e.Handled = true;
                return;
            }
            var image = ((GridCellInfo)args.Cell).ViewInfo.ContextImage;
            if (args.Appearance.FontStyleDelta == FontStyle.Regular && image == null)
                return;
            e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
            int x = e.CellBounds.X + 2;
            if (image != null)
            {
                e.Graphics.DrawImage(image, x, e.CellBounds.Y + (e.CellBounds.Height - image.Height) / 2);
                x += image.Width + 2;
            }
            using (var font = new Font(e.CellStyle.Font, args.Appearance.FontStyleDelta))
                TextRenderer.DrawText(e.Graphics, args.DisplayText, font, new Rectangle(x, e.CellBounds.Y, e.CellBounds.Right - x, e.CellBounds.Height),
                    (e.State & DataGridViewElementStates.Selected) != 0 ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            e.Handled = true;
        }

        /// <summary>A right click asks PopupMenuShowing: on a header with the column menu, on a row with none.</summary>
        private void Grid_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            var grid = (DataGridView)sender;
            var point = new Point(e.X + grid.Left, e.Y + grid.Top);
            var hit = CalcHitInfo(point);
            var menu = hit.InColumn && hit.Column != null ? new GridViewColumnMenu(this, hit.Column) : null;
            var args = new PopupMenuShowingEventArgs(menu != null ? GridMenuType.Column : GridMenuType.Row, menu, hit, point);
            PopupMenuShowing?.Invoke(this, args);
            if (!args.Allow || menu == null)
                return;
            var strip = new ContextMenuStrip();
            foreach (var item in menu.Items.Where(i => i.Visible))
            {
                var current = item;
                strip.Items.Add(item.Caption, item.Image, (s, a) => current.OnClick());
            }
            strip.Show(grid, e.Location);
        }
    }
}
