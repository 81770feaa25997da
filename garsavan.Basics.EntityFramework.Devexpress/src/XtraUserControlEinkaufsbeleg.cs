/*
 * Shows rows of the iskVwCustomSuchklasseEinkaufsbeleg view in a read-only DevExpress grid,
 * limited to records whose Mandant equals _mandantId, and lets a host read the focused row's key.
 * The host calls Initialize after construction to pass the mandant id, an OK callback and a
 * starting filter. It gets back this control and GetKeyValue. Each query the instant-feedback
 * source opens builds its own entities context, which travels in the event Tag and is disposed
 * when the source dismisses that query.
 */
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    public partial class XtraUserControlEinkaufsbeleg : XtraUserControlBase
    {
        /// <summary>
        /// The GetQueryable handler reads whatever value this holds when the source asks for data;
        /// before Initialize it is 0.
        /// </summary>
        private short _mandantId;
        private Action _invokeOkButtonParent;

        /// <summary>
        /// Read only once, inside Initialize, so it has to be set before that call to take effect.
        /// </summary>
        public bool AllowFilterChanges { get; internal set;}

        public XtraUserControlEinkaufsbeleg()
        {
            InitializeComponent();

            gridView.Name = "gridViewXtraUserControlEinkaufsbeleg";

            if (ParentForm != null)
            {
                ParentForm.FormClosed += (_, __) => SaveLayout(true, false);
            }

            #region FeatureTrace

            // These two handlers are a pair: the context created in GetQueryable is disposed in
            // DismissQueryable through e.Tag.
            entityInstantFeedbackSource.GetQueryable += entityInstantFeedbackSource_GetQueryable;
            entityInstantFeedbackSource.DismissQueryable += entityInstantFeedbackSource_DismissQueryable;
            #endregion FeatureTrace
        }

        public Tuple<Control, Func<string>> Initialize(short mandantId, Action invokeOkButton, string activeFilterString)
        {
            _mandantId = mandantId;
            _invokeOkButtonParent = invokeOkButton;
            gridView.ActiveFilterString = activeFilterString;

            // Only a double-click on a row that already has focus invokes the OK callback.
            // Headers, the filter row's header area and other rows do nothing. If the arguments
            // are not DXMouseEventArgs, Point.Empty is hit-tested instead.
            gridView.DoubleClick += (sender, args) =>
            {
                var hitInfo = gridView.CalcHitInfo((args as DevExpress.Utils.DXMouseEventArgs)?.Location ?? Point.Empty);
                if (hitInfo == null)
                {
                    return;
                }
                if (hitInfo.InRow && hitInfo.RowHandle == gridView.FocusedRowHandle)
                {
                    _invokeOkButtonParent?.Invoke();
                }
            };

            // Focus starts in the auto-filter row on the Belegmatchcode column, with its editor
            // open.
            gridView.FocusedRowHandle = DevExpress.XtraGrid.GridControl.AutoFilterRowHandle;
            gridView.FocusedColumn = colBelegmatchcode;
            gridView.ShowEditor(); // Needed to turn off search on typing.

            // When filter changes are not allowed, the filter row, filter editor and MRU lists are
            // switched off and the find panel is shown instead. The ShownEditor handler disables
            // any editor opened in a filter row, so the activeFilterString passed in stays as
            // given.
            if (!AllowFilterChanges)
            {
                gridView.OptionsView.ShowAutoFilterRow = false;
                gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
                gridView.ShowFindPanel();
                gridView.OptionsFilter.AllowAutoFilterConditionChange = DevExpress.Utils.DefaultBoolean.False;
                gridView.OptionsFilter.AllowColumnMRUFilterList = false;
                gridView.OptionsFilter.AllowFilterEditor = false;
                gridView.OptionsFilter.AllowMRUFilterList = false;
                gridView.OptionsCustomization.AllowFilter = false;

                gridView.ShownEditor += (o, e) =>
                {
                    if (!gridView.IsFilterRow(gridView.FocusedRowHandle))
                    {
                        return;
                    }

                    gridView.ActiveEditor.Enabled = false;
                };
            }

            // Set best-fit after the focused-row ("filter" row) has been loaded. 
            void GridViewOnFocusedRowLoaded(object sender, DevExpress.XtraGrid.Views.Base.RowEventArgs e)
            {
                // The handler unsubscribes itself, so best-fit runs only on the first focused-row
                // load.
                gridView.FocusedRowLoaded -= GridViewOnFocusedRowLoaded;
                gridView.BestFitColumns(true);
            }
            gridView.FocusedRowLoaded += GridViewOnFocusedRowLoaded;

            LoadLayout(true, false);

            return new Tuple<Control, Func<string>>(this, GetKeyValue);
        }

        internal string GetKeyValue()
        {
            try
            {
                // Yields null when the cell value is not a string or the call throws.
                return gridView.GetFocusedRowCellValue(colKeyValue) as string;
            }
            catch
            {
                return null;
            }
        }

        private void entityInstantFeedbackSource_GetQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e)
        {
            // A fresh context is created for each request and kept in e.Tag, so DismissQueryable
            // can dispose exactly that one.
            var entities = EfHelper.GetEntities();
            e.QueryableSource =
                entities.iskVwCustomSuchklasseEinkaufsbeleg.Where(x =>
                    x.Mandant == _mandantId);
            e.Tag = entities;
        }

        /// <summary>
        /// The cast expects the garsavanEntities stored by GetQueryable; any other Tag makes it
        /// throw.
        /// </summary>
        private void entityInstantFeedbackSource_DismissQueryable(object sender, DevExpress.Data.Linq.GetQueryableEventArgs e)
        {
            ((garsavanEntities)e.Tag).Dispose();
        }
    }
}
