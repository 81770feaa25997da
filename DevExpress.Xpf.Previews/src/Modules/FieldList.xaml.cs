/*
 * Builds a small in-memory sales table, binds it to the pivot grid created by the XAML, and adds
 * one filter value to the year field.
 */
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.PivotGrid;
using System.Data;
using DevExpress.Data.PivotGrid;
using DevExpress.Data.Summary;

namespace DevExpress.Xpf.Previews.Modules
{
    public partial class FieldList : PreviewModuleBase
    {
        public FieldList()
        {
            // InitializeComponent must run first, because pivot and yearField are created by it.
            InitializeComponent();
            // This is a static member, so the setting applies to every PivotGridControl in the
            // process, not just this one.
            PivotGridControl.AllowInfiniteGridSize = true;
            this.pivot.DataSource = CreatePivotGridDataSource();
            // The value 2011 does not occur in the data, whose Year values are only 1995 and 1996.
            this.yearField.FilterValues.Add(2011);
        }

        protected DataTable CreatePivotGridDataSource()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Category Name", typeof(string));
            table.Columns.Add("Product Name", typeof(string));
            table.Columns.Add("Year", typeof(int));
            table.Columns.Add("Sale", typeof(float));
            table.Columns.Add("Quantity", typeof(int));
            table.Columns.Add("Employee Name", typeof(string));
            // Employee Name is null in each row. The Sale literals are doubles that the DataTable
            // converts into the float column.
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
