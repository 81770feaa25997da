using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    // ReSharper disable once MemberCanBeInternal
    // ReSharper disable once UnusedMember.Global

    /// <summary>
    /// Class XtraUserControlEinkaufsvorgang.
    /// Implements the <see cref="DevExpress.XtraEditors.XtraUserControl" />
    /// </summary>
    /// <seealso cref="DevExpress.XtraEditors.XtraUserControl" />
    public partial class XtraUserControlEinkaufsvorgang : XtraUserControlBase
    {
        #region Fields

        /// <summary>
        /// The mandant identifier
        /// </summary>
        private short _mandantId;

        /// <summary>
        /// The invoke ok button parent
        /// </summary>
        private Action _invokeOkButtonParent;
        public bool AllowFilterChanges { get; internal set; }
        #endregion Fields


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="XtraUserControlEinkaufsvorgang"/> class.
        /// </summary>
        public XtraUserControlEinkaufsvorgang()
        {
            InitializeComponent();

            // The fixed view name gives the saved layout a stable identity for LoadLayout and
            // SaveLayout.
            gridView.Name = @"gridViewXtraUserControlEinkaufsvorgang";

            // In the constructor the control is not yet placed on a form, so ParentForm is
            // normally null here and this FormClosed handler is not attached.
            if (ParentForm != null)
                ParentForm.FormClosed +=
                    (_, __) => { SaveLayout(true, false); };

            entityInstantFeedbackSource.GetQueryable += entityInstantFeedbackSource_GetQueryable;
            entityInstantFeedbackSource.DismissQueryable += entityInstantFeedbackSource_DismissQueryable;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Initializes the specified mandant identifier.
        /// </summary>
        /// <param name="mandantId">The mandant identifier.</param>
        /// <param name="invokeOkButton">The invoke ok button.</param>
        /// <param name="activeFilterString">The active filter string.</param>
        /// <returns>System.Tuple&lt;System.Windows.Forms.Control, System.Func&lt;System.String&gt;&gt;.</returns>
        public Tuple<Control, Func<string>> Initialize(short mandantId, Action invokeOkButton, string activeFilterString)
        {
            _mandantId = mandantId;
            _invokeOkButtonParent = invokeOkButton;

            gridView.ActiveFilterString = activeFilterString;
            // Each call adds another handler, so Initialize is meant to run once per instance.
            gridView.DoubleClick += (sender, args) =>
            {
                var hitInfo = gridView.CalcHitInfo((args as DevExpress.Utils.DXMouseEventArgs)?.Location ?? Point.Empty);
                if (hitInfo == null)
                    return;

                // Confirms only when the click lands inside a row that is already focused, so a
                // click on the header, the filter row or empty space does nothing. A missing mouse
                // location falls back to Point.Empty and is tested as such.
                if (hitInfo.InRow && hitInfo.RowHandle == gridView.FocusedRowHandle)
                    _invokeOkButtonParent?.Invoke();
            };

            // Focus starts on the auto-filter row at the Matchcode cell and its editor opens, so
            // typing goes straight into that column's filter. When filter changes are blocked, the
            // ShownEditor handler below disables this editor again.
            gridView.FocusedRowHandle = GridControl.AutoFilterRowHandle;
            gridView.FocusedColumn = colMatchcode;
            gridView.ShowEditor();

            // AllowFilterChanges must be set before Initialize; these settings are applied only
            // here. The filter passed in stays active while the auto-filter row is hidden and the
            // filter editor and lists are turned off, leaving only the find panel for searching.
            if (!AllowFilterChanges)
            {
                // Set allow user to see filters. Only.
                gridView.OptionsView.ShowAutoFilterRow = false; // Hide the AutoFilterRow.
                gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never; // Never display the filter panel within the view.
                gridView.ShowFindPanel(); // Open Find Panel.

                // block filtering changes:
                gridView.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.False; // User can't change the Filter Condition. This restricts additional filtering options in the condition menu.
                gridView.OptionsFilter.AllowColumnMRUFilterList = false; // The ability to select initial cell's values from thedrop down list. The dropdown normally includes filter values from previously selected columns.
                gridView.OptionsFilter.AllowFilterEditor = false; // Custom filter restriction.
                gridView.OptionsFilter.AllowMRUFilterList = false; // This property controls the ability to select initial column values from the drop-down list.The drop-down normally includes filter values from previously selected columns.
                gridView.OptionsCustomization.AllowFilter = false; // Block customization for complete filters.

                // disable clicking in the AutoFilter Row:
                gridView.ShownEditor += (o, e) => { if (gridView.IsFilterRow(gridView.FocusedRowHandle)) gridView.ActiveEditor.Enabled = false; };
            }

            // Best-fit the columns once the focused row has been loaded.
            void GridViewOnFocusedRowLoaded(object sender, RowEventArgs e)
            {
                // Unsubscribes first so the best fit runs once, on the first loaded row, and never
                // again on later focus changes.
                gridView.FocusedRowLoaded -= GridViewOnFocusedRowLoaded;
                gridView.BestFitColumns(true);
            }
            gridView.FocusedRowLoaded += GridViewOnFocusedRowLoaded;

            // Load layout.
            LoadLayout(true, false);

            // The caller gets the control to host and a function that reads the key of the focused
            // row when confirmed.
            return new Tuple<Control, Func<string>>(this, GetKeyValue);
        }

        /// <summary>
        /// Gets the key value.
        /// </summary>
        /// <returns>System.String.</returns>
        internal string GetKeyValue()
        {
            try
            {
                // Returns null when the focused row has no string KeyValue or reading it throws,
                // for example while rows are still loading, so callers must handle null.
                return gridView.GetFocusedRowCellValue("KeyValue") as string;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates an instance of the data source and assigns it to the QueryableSource property.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GetQueryableEventArgs"/> instance containing the event data.</param>
        private void entityInstantFeedbackSource_GetQueryable(object sender, GetQueryableEventArgs e)
        {
            var context = EfHelper.GetEntities();
            // Filters by the company id, so Initialize must set _mandantId before the grid first
            // asks for data. The context travels in e.Tag so that DismissQueryable disposes the
            // same instance that produced this query.
            e.QueryableSource = context.iskVwCustomSuchklasseEinkaufsvorgang.Where(x => x.Mandant == _mandantId);
            e.Tag = context;
        }

        /// <summary>
        /// Dismisses the queryable object when it is no longer needed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GetQueryableEventArgs"/> instance containing the event data.</param>
        private void entityInstantFeedbackSource_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            ((garsavanEntities)e.Tag).Dispose();
        }
        #endregion Methods
    }
}
