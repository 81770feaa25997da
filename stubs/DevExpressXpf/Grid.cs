// Stands in for the DevExpress WPF data grid, property grid and their data-layer helpers
// (DevExpress.Xpf.Grid, DevExpress.Xpf.PropertyGrid, DevExpress.Data) as far as 016 uses them; compile only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/grid", "DevExpress.Xpf.Grid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/propertygrid", "DevExpress.Xpf.PropertyGrid")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core.ConditionalFormattingManager")]

namespace DevExpress.Data.Filtering {
    public abstract class CriteriaOperator {
        /// <summary>
        /// And and Or ignore their operands and return an empty group, unlike DevExpress, which
        /// builds a group that joins the operands.
        /// </summary>
        public static CriteriaOperator And(params CriteriaOperator[] operands) { return new GroupOperator(); }
        public static CriteriaOperator Or(params CriteriaOperator[] operands) { return new GroupOperator(); }
    }
    class GroupOperator : CriteriaOperator { }
    public class BinaryOperator : CriteriaOperator {
        /// <summary>
        /// This constructor, like those of InOperator and BetweenOperator, keeps none of its
        /// arguments, so the criteria it makes test nothing.
        /// </summary>
        public BinaryOperator(string propertyName, object value) { }
    }
    public class InOperator : CriteriaOperator {
        public InOperator(string propertyName, System.Collections.IEnumerable values) { }
    }
    public class BetweenOperator : CriteriaOperator {
        public BetweenOperator(string propertyName, object begin, object end) { }
    }
}


namespace DevExpress.Xpf.Grid {
    public enum UseLightweightTemplates { None, Row, Cell, All }
    public enum UseCardLightweightTemplates { None, Always }
    public enum GridMenuType { Column, ColumnHeader, GroupPanel, RowCell, TotalSummary }
    public enum CompactFilterElementShowMode { FilterPopup, FilterMenu, Interchangeable }
    public class ColumnBase : DependencyObject {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(ColumnBase));
        public string FieldName { get { return (string)GetValue(FieldNameProperty); } set { SetValue(FieldNameProperty, value); } }
    }
    public class GridColumn : ColumnBase { }
    public abstract class DataControlBase : Control {
        public static readonly DependencyProperty FilterCriteriaProperty = DependencyProperty.Register(nameof(FilterCriteria), typeof(DevExpress.Data.Filtering.CriteriaOperator), typeof(DataControlBase));
        public DevExpress.Data.Filtering.CriteriaOperator FilterCriteria { get { return (DevExpress.Data.Filtering.CriteriaOperator)GetValue(FilterCriteriaProperty); } set { SetValue(FilterCriteriaProperty, value); } }
        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
    }
    [ContentProperty(nameof(View))]
    public class GridControl : DataControlBase {
        public static readonly DependencyProperty ViewProperty = DependencyProperty.Register(nameof(View), typeof(GridViewBase), typeof(GridControl));
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(GridControl));
        readonly HashSet<int> expandedRows = new HashSet<int>();
        readonly HashSet<int> selectedRows = new HashSet<int>();
        public GridViewBase View { get { return (GridViewBase)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
        public object ItemsSource { get { return GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        System.Collections.IList Rows { get { return ItemsSource as System.Collections.IList ?? (ItemsSource as System.Data.DataTable)?.DefaultView; } }
        /// <summary>
        /// The visible index is returned unchanged, unlike DevExpress, where sorting and grouping
        /// make row handles differ from visible indices.
        /// </summary>
        public int GetRowHandleByVisibleIndex(int visibleIndex) { return visibleIndex; }
        public void ExpandGroupRow(int rowHandle) { expandedRows.Add(rowHandle); }
        /// <summary>
        /// The handle is only recorded, so this returns true the first time for a handle and false
        /// afterwards; unlike in DevExpress, no detail is shown.
        /// </summary>
        public bool ExpandMasterRow(int rowHandle, object detailDescriptor) { return expandedRows.Add(rowHandle); }
        public void SelectRange(int startRowHandle, int endRowHandle) {
            // Handles go into a set that nothing reads, so no row appears selected, unlike in
            // DevExpress.
            for(int i = startRowHandle; i <= endRowHandle; i++) selectedRows.Add(i);
        }
        /// <summary>
        /// The row handle is used directly as an index into ItemsSource, so sorting and grouping
        /// are not taken into account; an unknown field or an out-of-range handle gives null.
        /// </summary>
        public object GetCellValue(int rowHandle, string fieldName) {
            var row = Rows != null && rowHandle >= 0 && rowHandle < Rows.Count ? Rows[rowHandle] : null;
            if(row is System.Data.DataRowView view) return view.Row.Table.Columns.Contains(fieldName) ? view[fieldName] : null;
            return row == null ? null : System.ComponentModel.TypeDescriptor.GetProperties(row)[fieldName]?.GetValue(row);
        }
    }
    public abstract class GridViewBase : DependencyObject {
        /// <summary>
        /// Nothing in this stub assigns Grid, so it stays null, unlike DevExpress, where it returns
        /// the grid that owns the view.
        /// </summary>
        public GridControl Grid { get; internal set; }
    }
    public class GridMenuEventArgs : RoutedEventArgs {
        public GridMenuType? MenuType { get; set; }
        public ObservableCollection<object> Customizations { get; } = new ObservableCollection<object>();
    }
    public class GridCellValidationEventArgs : DevExpress.Xpf.Editors.ValidationEventArgs {
        public GridColumn Column { get; set; }
        public object CellValue { get; set; }
        public void SetError(string errorContent) { ErrorContent = errorContent; }
    }
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
    public delegate void GridCellValidationEventHandler(object sender, GridCellValidationEventArgs e);
    public class TableView : GridViewBase {
        public static readonly DependencyProperty CompactFilterElementShowModeProperty = DependencyProperty.Register(nameof(CompactFilterElementShowMode), typeof(CompactFilterElementShowMode), typeof(TableView));
        public CompactFilterElementShowMode CompactFilterElementShowMode { get { return (CompactFilterElementShowMode)GetValue(CompactFilterElementShowModeProperty); } set { SetValue(CompactFilterElementShowModeProperty, value); } }
        /// <summary>
        /// Neither event is ever raised in this stub.
        /// </summary>
        public event GridMenuEventHandler ShowGridMenu;
        public event GridCellValidationEventHandler ValidateCell;
    }
    public class RowHandle {
        public RowHandle(int value) { Value = value; }
        public int Value { get; }
    }
    public class RowData {
        public RowHandle RowHandle { get; set; }
    }
    public class GridCellData {
        public GridViewBase View { get; set; }
        public RowData RowData { get; set; }
    }
    public class GridColumnHeader : Control {
        public static readonly DependencyProperty ShowFilterButtonOnHoverProperty = DependencyProperty.Register(nameof(ShowFilterButtonOnHover), typeof(bool), typeof(GridColumnHeader));
        public bool ShowFilterButtonOnHover { get { return (bool)GetValue(ShowFilterButtonOnHoverProperty); } set { SetValue(ShowFilterButtonOnHoverProperty, value); } }
    }
}

namespace DevExpress.Xpf.Core.ConditionalFormatting {
    public interface IDialogContext {
        DevExpress.Xpf.Grid.ColumnBase Column { get; }
    }
}

namespace DevExpress.Xpf.Grid.Native {
    public class DataControlDialogContext : DevExpress.Xpf.Core.ConditionalFormatting.IDialogContext {
        public DataControlDialogContext(DevExpress.Xpf.Grid.ColumnBase column) { Column = column; }
        public DevExpress.Xpf.Grid.ColumnBase Column { get; }
    }
}

namespace DevExpress.Xpf.Core.ConditionalFormattingManager {
    public class ManagerViewModel {
        public static Func<DevExpress.Xpf.Core.ConditionalFormatting.IDialogContext, ManagerViewModel> Factory = context => new ManagerViewModel { Context = context };
        public DevExpress.Xpf.Core.ConditionalFormatting.IDialogContext Context { get; private set; }
    }
    public class ManagerView : UserControl { }
}

namespace DevExpress.Xpf.PropertyGrid {
    public class CustomExpandEventArgs : RoutedEventArgs {
        public bool IsInitializing { get; set; }
        public bool IsExpanded { get; set; }
    }
    public delegate void CustomExpandEventHandler(object sender, CustomExpandEventArgs e);
    public class PropertyGridControl : Control {
        /// <summary>
        /// CustomExpand is never raised in this stub.
        /// </summary>
        public event CustomExpandEventHandler CustomExpand;
    }
}
