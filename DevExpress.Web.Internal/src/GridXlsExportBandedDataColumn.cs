/*
 * Lets an exported grid data column serve as both a banded column and a band: it always sits at
 * row 0 and column 0, spans one row, fills down, and reports no child bands or columns.
 */
namespace DevExpress.Web.Internal {
    using System;
    using System.Collections.Generic;
    using System.Web.UI.WebControls;
    using DevExpress.Utils;
    using DevExpress.Web;
    using DevExpress.XtraExport.Helpers;


    public class GridXlsExportBandedDataColumn : GridViewXlsExportColumn, IGridBand, IBandedGridColumn {
        public GridXlsExportBandedDataColumn(IWebGridExportColumn column, int index) : base(column, index) {
        }
        #region IBandedGridColumn Members
        bool IBandedGridColumn.AutoFillDown {
            get { return true; }
        }
        int IBandedGridColumn.ColIndex {
            get { return 0; }
        }
        int IBandedGridColumn.ColVIndex {
            get { return 0; }
        }
        /// <summary>
        /// The identifier is the index passed to the constructor, so columns built with distinct
        /// indexes get distinct identifiers.
        /// </summary>
        int IBandedGridColumn.Id {
            get { return Index; }
        }
        int IBandedGridColumn.RowCount {
            get { return 1; }
        }
        int IBandedGridColumn.RowIndex {
            get { return 0; }
        }
        #endregion
        #region IGridBand Members
        int IGridBand.VisibleChildrenBandsCount {
            get { return 0; }
        }
        /// <summary>
        /// Each call builds a new empty list, so iterating this band yields no columns.
        /// </summary>
        System.Collections.Generic.IEnumerable<DevExpress.XtraExport.Helpers.IBandedGridColumn> IGridBand.GetColumns() {
            return new List<IBandedGridColumn>();
        }
        #endregion
    }
}
