/*
 * Binds the pivot grid created by the XAML to an eight-row in-memory sales table, after
 * InitializeComponent has built the grid.
 */
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.PivotGrid;
using System.Data;
using DevExpress.Data.PivotGrid;

namespace DevExpress.Xpf.Previews.Modules
{
    public partial class PivotGrid : PreviewModuleBase
    {
        public PivotGrid()
        {
            InitializeComponent();
            // This is a static member, so the setting applies to every PivotGridControl in the
            // process.
            PivotGridControl.AllowInfiniteGridSize = true;
            this.pivot.DataSource = CreatePivotGridDataSource();
        }

        protected DataTable CreatePivotGridDataSource()
        {
            DataTable table = new DataTable();
            // The table has six columns. Each Rows.Add call below must supply its values in
            // exactly this column order.
            table.Columns.Add("Category Name", typeof(string));
            table.Columns.Add("Product Name", typeof(string));
            table.Columns.Add("Year", typeof(int));
            table.Columns.Add("Sale", typeof(float));
            table.Columns.Add("Quantity", typeof(int));
            table.Columns.Add("Employee Name", typeof(string));
            // The data covers two categories with two products each, for the years 1995 and 1996.
            // The double Sale literals are stored into the float column, and Employee Name stays
            // null.
            table.Rows.Add("Beverages", "Chai", 1995, 5070.6, 319, null);
            table.Rows.Add("Beverages", "Chai", 1996, 6295.5, 399, null);
            table.Rows.Add("Beverages", "Ipoh Coffee", 1995, 10034.9, 228, null);
            table.Rows.Add("Beverages", "Ipoh Coffee", 1996, 8560.6, 216, null);
            table.Rows.Add("Confections", "Chocolade", 1995, 1282.01, 130, null);
            table.Rows.Add("Confections", "Chocolade", 1996, 86.7, 8, null);
            table.Rows.Add("Confections", "Scottish Breads", 1995, 3909d, 380, null);
            table.Rows.Add("Confections", "Scottish Breads", 1996, 4175d, 354, null);
            return table;
        }
    }
}
