/*
 * Fills a preview screen's two pivot grids and six charts with fixed in-memory sample data. Two
 * similar sets are built, one per group of controls: each group gets a pivot grid table, a bar and
 * a pie chart of named values, and an area chart of dated values. The constructor must run
 * InitializeComponent first, because the named controls it assigns to only exist after the XAML is
 * loaded. Each pivot grid gets its own table from CreatePivotGridDataSource, while the chart lists
 * are written inline.
 */
using System;
using System.Data;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.PivotGrid;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;


namespace DevExpress.Xpf.Previews.Modules {
    public partial class Dashboard : PreviewModuleBase {
        public Dashboard() {
            this.InitializeComponent();
            // This is set through the type name, so it changes the setting for every
            // PivotGridControl in the process, not only pivot1 and pivot2.
            PivotGridControl.AllowInfiniteGridSize = true;
            pivot1.DataSource = CreatePivotGridDataSource();
            // The bar and pie lists use the string-argument Point type, so their arguments are
            // category labels rather than dates.
            barChart1.DataSource = new List<Point>() {
                new Point() { Argument = "Jan", Value = 150},
                new Point() { Argument = "May", Value = 190},
                new Point() { Argument = "Dec", Value = 120}
            };
            // The area series uses dated points: both sets share the months January, March, May,
            // July, September and December, the first in 2015 and the second in 2016.
            areaChart1.DataSource = new List<AreaPoint>() {
                new AreaPoint() { Argument = new DateTime(2015, 1, 1), Value = 100},
                new AreaPoint() { Argument = new DateTime(2015, 3, 1), Value = 120},
                new AreaPoint() { Argument = new DateTime(2015, 5, 1), Value = 200},
                new AreaPoint() { Argument = new DateTime(2015, 7, 1), Value = 150},
                new AreaPoint() { Argument = new DateTime(2015, 9, 1), Value = 190},
                new AreaPoint() { Argument = new DateTime(2015, 12, 1), Value = 210}
            };
            pieChart1.DataSource = new List<Point>() {
                new Point() { Argument = "Other", Value = 150},
                new Point() { Argument = "Chai", Value = 190},
                new Point() { Argument = "Coffe", Value = 170},
                new Point() { Argument = "Chocolade", Value = 120}
            };
            // A fresh call returns a separate table, so the two pivot grids do not share one
            // DataTable instance.
            pivot2.DataSource = CreatePivotGridDataSource();
            barChart2.DataSource = new List<Point>() {
                new Point() { Argument = "Jan", Value = 125},
                new Point() { Argument = "May", Value = 190},
                new Point() { Argument = "Dec", Value = 250}
            };
            areaChart2.DataSource = new List<AreaPoint>() {
                new AreaPoint() { Argument = new DateTime(2016, 1, 1), Value = 125},
                new AreaPoint() { Argument = new DateTime(2016, 3, 1), Value = 60},
                new AreaPoint() { Argument = new DateTime(2016, 5, 1), Value = 250},
                new AreaPoint() { Argument = new DateTime(2016, 7, 1), Value = 220},
                new AreaPoint() { Argument = new DateTime(2016, 9, 1), Value = 190},
                new AreaPoint() { Argument = new DateTime(2016, 12, 1), Value = 235}
            };
            pieChart2.DataSource = new List<Point>() {
                new Point() { Argument = "Other", Value = 125},
                new Point() { Argument = "Chai", Value = 190},
                new Point() { Argument = "Coffe", Value = 250},
                new Point() { Argument = "Chocolade", Value = 180}
            };
        }
        /// <summary>
        /// Builds a new table of eight rows, two categories times two products times two years,
        /// with each product's sale and quantity per year. For example, Chai has quantities 319 for
        /// 2015 and 399 for 2016. The Employee Name column is declared but every row leaves it
        /// null.
        /// </summary>
        protected DataTable CreatePivotGridDataSource() {
            DataTable table = new DataTable();
            table.Columns.Add("Category Name", typeof(string));
            table.Columns.Add("Product Name", typeof(string));
            table.Columns.Add("Year", typeof(int));
            table.Columns.Add("Sale", typeof(float));
            table.Columns.Add("Quantity", typeof(int));
            table.Columns.Add("Employee Name", typeof(string));
            table.Rows.Add("Beverages", "Chai", 2015, 5070.6, 319, null);
            table.Rows.Add("Beverages", "Chai", 2016, 6295.5, 399, null);
            table.Rows.Add("Beverages", "Ipoh Coffee", 2015, 10034.9, 228, null);
            table.Rows.Add("Beverages", "Ipoh Coffee", 2016, 8560.6, 216, null);
            table.Rows.Add("Confections", "Chocolade", 2015, 1282.01, 130, null);
            table.Rows.Add("Confections", "Chocolade", 2016, 86.7, 8, null);
            table.Rows.Add("Confections", "Scottish Breads", 2015, 3909.0, 380, null);
            table.Rows.Add("Confections", "Scottish Breads", 2016, 4175.0, 354, null);
            return table;
        }
        /// <summary>
        /// Holds one label-and-value pair, used by the bar and pie charts.
        /// </summary>
        class Point {
            public string Argument { get; set; }
            public int Value { get; set; }
        }
        /// <summary>
        /// Holds one dated value, used by the area charts.
        /// </summary>
        class AreaPoint {
            public DateTime Argument { get; set; }
            public int Value { get; set; }
        }


    }
}
