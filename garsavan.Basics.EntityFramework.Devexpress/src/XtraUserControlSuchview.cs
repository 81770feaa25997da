/*
 * Builds in code a read-only grid over one search view, fed through an
 * EntityInstantFeedbackSource. The constructor turns the subclass's field names into columns,
 * hidden key columns first, and sets the default sort. Initialize then sets the Mandant, filter
 * and OK callback, puts the caret in the auto-filter row, optionally locks filtering and loads the
 * stored layout; it returns the control together with GetKeyValue. For each query the source
 * raises GetQueryable, which opens a context and hands it over in Tag, and later DismissQueryable,
 * which disposes it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Linq;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// A search control in the shape of XtraUserControlKunde: one grid over one search view, read
    /// through an EntityInstantFeedbackSource, hidden KeyValue and Mandant columns, the caret in
    /// the auto-filter row and the layout kept by XtraUserControlBase. A subclass names the view's
    /// query, its visible columns in order, the sorting and the column the caret starts in.
    /// </summary>
    public abstract class XtraUserControlSuchview<T> : XtraUserControlBase where T : class
    {
        /// <summary>
        /// Receives a fresh context and the Mandant; some subclasses ignore the Mandant. Any query
        /// run before Initialize uses Mandant 0.
        /// </summary>
        private readonly Func<garsavanEntities, short, IQueryable<T>> _query;
        private short _mandantId;
        /// <summary>
        /// Called from the double-click handler; while null, a double-click has no effect.
        /// </summary>
        private Action _invokeOkButtonParent;
        private readonly GridControl gridControl;
        private readonly GridView gridView;
        private readonly EntityInstantFeedbackSource entityInstantFeedbackSource;
        /// <summary>
        /// columns[0]: the KeyValue column when T has that property, otherwise the first column
        /// there is.
        /// </summary>
        private readonly GridColumn colKeyValue;
        private readonly GridColumn colFocused;

        /// <summary>
        /// False unless set before Initialize, in which case Initialize locks the filter UI.
        /// </summary>
        public bool AllowFilterChanges { get; internal set; }

        /// <param name="query">the rows of the view for a Mandant</param>
        /// <param name="sorting">field and direction, e.g. "Matchcode ASC"</param>
        /// <param name="focusedField">the auto-filter cell the caret starts in</param>
        /// <param name="visibleFields">the visible columns, in order</param>
        protected XtraUserControlSuchview(Func<garsavanEntities, short, IQueryable<T>> query, string sorting, string focusedField, params string[] visibleFields)
        {
            _query = query;
            gridControl = new GridControl();
            entityInstantFeedbackSource = new EntityInstantFeedbackSource();
            gridView = new GridView();
            var panelControlMain = new DevExpress.XtraEditors.PanelControl();

            // Only those of the two key fields that T actually has, found by reflection; these
            // columns stay hidden.
            var hidden = new[] { "KeyValue", "Mandant" }.Where(f => typeof(T).GetProperty(f) != null);
            var columns = hidden.Concat(visibleFields).Select(f => new GridColumn { FieldName = f, Name = "col" + f }).ToArray();
            // Visible columns are the last entries; e.g. with both hidden fields and 11 visible
            // ones, visible field 0 is columns[2] at VisibleIndex 0.
            for (var i = 0; i < visibleFields.Length; i++)
            {
                columns[columns.Length - visibleFields.Length + i].Visible = true;
                columns[columns.Length - visibleFields.Length + i].VisibleIndex = i;
            }
            colKeyValue = columns[0];
            // First throws if focusedField is not among the columns, as the sort lookup below does
            // for the sort field.
            colFocused = columns.First(c => c.FieldName == focusedField);
            // E.g. "FA_Nummer DESC" gives field FA_Nummer, sorted descending; any other suffix
            // sorts ascending.
            var sortField = sorting.Split(' ')[0];
            var sortOrder = sorting.EndsWith(" DESC") ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;

            gridControl.DataSource = entityInstantFeedbackSource;
            gridControl.Dock = DockStyle.Fill;
            gridControl.MainView = gridView;
            gridControl.Name = "gridControl";
            gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridView });

            // The source sorts the query with the same string, while SortInfo below shows that
            // sort in the grid.
            entityInstantFeedbackSource.DefaultSorting = sorting;
            entityInstantFeedbackSource.DesignTimeElementType = typeof(T);
            // The source identifies rows by KeyValue, which GetKeyValue reads back from the
            // focused row.
            entityInstantFeedbackSource.KeyExpression = "KeyValue";
            entityInstantFeedbackSource.GetQueryable += entityInstantFeedbackSource_GetQueryable;
            entityInstantFeedbackSource.DismissQueryable += entityInstantFeedbackSource_DismissQueryable;

            gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            gridView.Columns.AddRange(columns);
            gridView.GridControl = gridControl;
            // Includes the subclass name, e.g. gridViewXtraUserControlArtikel; the base stores
            // layouts under this view name.
            gridView.Name = "gridView" + GetType().Name;
            gridView.OptionsBehavior.Editable = false;
            gridView.OptionsBehavior.ReadOnly = true;
            gridView.OptionsView.ColumnAutoWidth = false;
            // Initialize hides this row again when filter changes are not allowed.
            gridView.OptionsView.ShowAutoFilterRow = true;
            gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            gridView.OptionsView.ShowGroupPanel = false;
            gridView.SortInfo.AddRange(new[] { new GridColumnSortInfo(columns.First(c => c.FieldName == sortField), sortOrder) });

            panelControlMain.Controls.Add(gridControl);
            panelControlMain.Dock = DockStyle.Fill;
            panelControlMain.Name = "panelControlMain";
            Controls.Add(panelControlMain);
            Name = GetType().Name;
            Size = new Size(800, 600);
        }

        /// <summary>
        /// Returns this control and a getter for the selected key.
        /// </summary>
        public Tuple<Control, Func<string>> Initialize(short mandantId, Action invokeOkButton, string activeFilterString)
        {
            _mandantId = mandantId;
            _invokeOkButtonParent = invokeOkButton;
            gridView.ActiveFilterString = activeFilterString;
            gridView.DoubleClick += (sender, args) =>
            {
                // Confirms only a double-click on the row that is already focused.
                if (gridView.CalcHitInfo((args as DXMouseEventArgs)?.Location ?? Point.Empty) is GridHitInfo info
                    && info.InRow && info.RowHandle == gridView.FocusedRowHandle)
                {
                    _invokeOkButtonParent?.Invoke();
                }
            };
            // Focuses the auto-filter cell of colFocused and opens its editor, so typing filters
            // at once; this happens before the lock below.
            gridView.FocusedRowHandle = GridControl.AutoFilterRowHandle;
            gridView.FocusedColumn = colFocused;
            gridView.ShowEditor();
            if (!AllowFilterChanges)
            {
                // Locked mode swaps the auto-filter row for the find panel and turns off the other
                // filter menus and editors.
                gridView.OptionsView.ShowAutoFilterRow = false;
                gridView.ShowFindPanel();
                gridView.OptionsFilter.AllowAutoFilterConditionChange = DefaultBoolean.False;
                gridView.OptionsFilter.AllowColumnMRUFilterList = false;
                gridView.OptionsFilter.AllowFilterEditor = false;
                gridView.OptionsFilter.AllowMRUFilterList = false;
                gridView.OptionsCustomization.AllowFilter = false;
                // Any editor that still opens in the filter row is disabled.
                gridView.ShownEditor += (o, e) => { if (gridView.IsFilterRow(gridView.FocusedRowHandle)) gridView.ActiveEditor.Enabled = false; };
            }
            // Removes itself first, so best fit runs only once, when the first focused row has
            // loaded, and the column widths fit real data.
            void GridViewOnFocusedRowLoaded(object sender, DevExpress.XtraGrid.Views.Base.RowEventArgs e)
            {
                gridView.FocusedRowLoaded -= GridViewOnFocusedRowLoaded;
                gridView.BestFitColumns(true);
            }
            gridView.FocusedRowLoaded += GridViewOnFocusedRowLoaded;
            // Restores stored layouts including sorting, which then overrides the constructor's
            // sort; the same options apply when the layout is saved at form close.
            LoadLayout(true, false);
            return Tuple.Create<Control, Func<string>>(this, GetKeyValue);
        }

        /// <summary>
        /// Returns null when no row is focused, the key is not a string or the grid throws.
        /// </summary>
        internal string GetKeyValue()
        {
            try
            {
                return gridView.GetFocusedRowCellValue(colKeyValue) as string;
            }
            catch
            {
                return null;
            }
        }

        private void entityInstantFeedbackSource_GetQueryable(object sender, GetQueryableEventArgs e)
        {
            // Each query gets its own context; Tag carries it to DismissQueryable, which disposes
            // it.
            var entities = EfHelper.GetEntities();
            e.QueryableSource = _query(entities, _mandantId);
            e.Tag = entities;
        }

        private void entityInstantFeedbackSource_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            ((garsavanEntities)e.Tag).Dispose();
        }
    }
}
