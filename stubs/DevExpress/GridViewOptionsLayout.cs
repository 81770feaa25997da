// Stands in for DevExpress.XtraGrid: a grid view's layout options, as 020's FormHelper sets them before saving a
// layout. The stand-in's layout holds the columns only (no filter or sorting), so whether data settings are
// stored changes nothing in it.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class OptionsLayoutGrid
    {
        public bool StoreDataSettings { get; set; } = true;
    }

    public partial class GridView
    {
        public OptionsLayoutGrid OptionsLayout { get; } = new OptionsLayoutGrid();
    }
}
