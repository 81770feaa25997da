/*
 * A Windows Forms control that shows rows of iskVwCustomSuchklasseProjekt for one Mandant in a
 * read-only grid, fed by an instant feedback source. Initialize must be called after construction.
 * It stores the Mandant id and a callback, applies a filter string, makes a double-click on the
 * focused row run the callback, and loads the saved layout. It returns the control together with a
 * function that reads the focused row's KeyValue. Each query gets its own entity context, which
 * the source passes back through Tag when it dismisses the query so that context can be disposed.
 */
using System;
using DevExpress.Utils;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using garsavan.Basics.EntityFramework.Devexpress.Data;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;
using DevExpress.Data.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    public partial class XtraUserControlProjekt : XtraUserControlBase
    {
        public bool AllowFilterChanges { get; internal set; }

        private short _mandantId;
        private Action _invokeOkButtonParent;

        public XtraUserControlProjekt()
        {
            InitializeComponent();

            gridView.Name = "gridViewXtraUserControlProjekt";

            if (ParentForm != null)
                ParentForm.FormClosed += (_, __) => SaveLayout(true, false);

            entityInstantFeedbackSource.GetQueryable += entityInstantFeedbackSource_GetQueryable;
            entityInstantFeedbackSource.DismissQueryable += entityInstantFeedbackSource_DismissQueryable;
        }

        public Tuple<Control, Func<string>> Initialize(short mandantId, Action invokeOkButton, string activeFilterString)
        {
            _mandantId = mandantId;
            _invokeOkButtonParent = invokeOkButton;
            gridView.ActiveFilterString = activeFilterString;

            gridView.DoubleClick += (sender, args) =>
            {
                // If the event args are not DXMouseEventArgs, the hit test uses Point.Empty. The
                // callback fires only when the double-click lands on a row that is already
                // focused.
                var hitInfo = gridView.CalcHitInfo(((MouseEventArgs)(args as DXMouseEventArgs))?.Location ?? Point.Empty);
                if (hitInfo is {InRow: true} && hitInfo.RowHandle == gridView.FocusedRowHandle)
                    _invokeOkButtonParent?.Invoke();
            };

            // Focusing the auto-filter cell of Projektnummer and opening its editor lets the user
            // type a filter right away.
            gridView.FocusedRowHandle = GridControl.AutoFilterRowHandle;
            gridView.FocusedColumn = colProjektnummer;
            gridView.ShowEditor();

            // Filterwerte nicht änderbar
            if (!AllowFilterChanges)
            {
                gridView.OptionsView.ShowAutoFilterRow = false;
                gridView.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
                // With the auto-filter row hidden, the find panel is left as the only search
                // input.
                gridView.ShowFindPanel();
                gridView.OptionsFilter.AllowAutoFilterConditionChange = DefaultBoolean.False;
                gridView.OptionsFilter.AllowColumnMRUFilterList = false;
                gridView.OptionsFilter.AllowFilterEditor = false;
                gridView.OptionsFilter.AllowMRUFilterList = false;
                gridView.OptionsCustomization.AllowFilter = false;
                gridView.ShownEditor += (o, e) =>
                {
                    // Editors in the filter row are disabled, while other cells keep their normal
                    // read-only behaviour.
                    if (gridView.IsFilterRow(gridView.FocusedRowHandle))
                        // disables editing of the grid cell editor
                        gridView.ActiveEditor.Enabled = false;
                };
            }

            // alle spalten auf die breite des inhalts setzen
            void GridViewOnFocusedRowLoaded(object sender, RowEventArgs e)
            {
                // The handler unsubscribes itself, so best-fit runs once, after the first focused
                // row loads.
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
                // A value that is not a string yields null, just as a thrown exception does.
                return gridView.GetFocusedRowCellValue(colKeyValue) as string;
            }
            catch
            {
                return null;
            }
        }

        private void entityInstantFeedbackSource_GetQueryable(object sender, GetQueryableEventArgs e)
        {
            var entities = EfHelper.GetEntities();
            // The filter uses whatever _mandantId holds at the moment the source asks for its
            // query.
            e.QueryableSource = entities.iskVwCustomSuchklasseProjekt.Where(x => x.Mandant == _mandantId);
            e.Tag = entities;
        }

        private void entityInstantFeedbackSource_DismissQueryable(object sender, GetQueryableEventArgs e)
        {
            ((garsavanEntities)e.Tag).Dispose();
        }
    }
}
