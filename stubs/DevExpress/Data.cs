// Stands in for DevExpress.Data: the kinds of unbound grid columns and sort orders.
namespace DevExpress.Data
{
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
    public enum ColumnSortOrder { None, Ascending, Descending }
}
