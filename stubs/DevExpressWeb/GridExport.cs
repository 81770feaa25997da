// Stands in for the DevExpress ASP.NET grid's XLS export types that 008 derives from or implements
// (DevExpress.Web.GridViewXlsExportColumn, IWebGridExportColumn; DevExpress.XtraExport.Helpers.IGridBand,
// IBandedGridColumn); the members are the ones 008 names.
using System.Collections.Generic;

namespace DevExpress.XtraExport.Helpers {
    /// <summary>A column as the banded export lays it out.</summary>
    public interface IBandedGridColumn {
        bool AutoFillDown { get; }
        int ColIndex { get; }
        int ColVIndex { get; }
        int Id { get; }
        int RowCount { get; }
        int RowIndex { get; }
    }
    /// <summary>A band of the export header: its child bands and columns.</summary>
    public interface IGridBand {
        int VisibleChildrenBandsCount { get; }
        IEnumerable<IBandedGridColumn> GetColumns();
    }
}

namespace DevExpress.Web {
    /// <summary>A grid column the export reads.</summary>
    public interface IWebGridExportColumn {
    }
    /// <summary>One grid column in the XLS export, at its position among the exported columns.</summary>
    public class GridViewXlsExportColumn {
        public GridViewXlsExportColumn(IWebGridExportColumn column, int index) {
            Index = index;
        }
        public int Index { get; private set; }
    }
}

// 008 imports this namespace but takes no type from it.
namespace DevExpress.Utils { internal static class NamespaceMarker { } }
