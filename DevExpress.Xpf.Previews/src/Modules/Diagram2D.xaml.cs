/*
 * Sets up the 2D chart preview. The module binds its own data, and a drill-down chart gets a
 * hierarchy of branches, categories, products and monthly incomes. Each of these classes totals
 * its children's income in its constructor. A financial chart gets generated data, and its X axis
 * range is narrowed once the template has been applied.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Charts;

namespace DevExpress.Xpf.Previews.Modules {
    /// <summary>
    /// Interaction logic for Diagram2D.xaml
    /// </summary>
    public partial class Diagram2D : PreviewModuleBase {
        public Diagram2D() {
            InitializeComponent();
            DataContext = ChartPoints;
            drillDownChart.DataContext = new DevAVSales().GetHierarchicalSalesData();
            financialChart.DataContext = FinancialDataGenerator.Generate();
        }

        public override void OnApplyTemplate() {
            base.OnApplyTemplate();
            // Assumes the financial chart's diagram is an XYDiagram2D; any other type makes this
            // cast throw.
            Axis2D axis = ((XYDiagram2D)financialChart.Diagram).ActualAxisX;
            axis.ActualVisualRange.SetMinMaxValues(new DateTime(2019, 6, 1), new DateTime(2019, 8, 1));
        }
    }

    /// <summary>
    /// TotalIncome is summed once, at construction, so later edits to Categories do not change it;
    /// an empty list gives 0.
    /// </summary>
    public sealed class DevAVBranch : DevAVSalesModelBase {

        public List<DevAVProductCategory> Categories { get; private set; }
        public DevAVBranch(string name, List<DevAVProductCategory> categories)
            : base(name) {
            this.Categories = categories;

            double totalIncome = 0;
            foreach(DevAVProductCategory category in categories) {
                totalIncome += category.TotalIncome;
            }
            this.TotalIncome = totalIncome;
        }
    }

    public sealed class DevAVProductCategory : DevAVSalesModelBase {

        public List<DevAVProduct> Products { get; private set; }
        public DevAVProductCategory(string name, List<DevAVProduct> products)
            : base(name) {
            this.Products = products;

            double totalIncome = 0;
            foreach(DevAVProduct product in products) {
                totalIncome += product.TotalIncome;
            }
            this.TotalIncome = totalIncome;
        }
    }

    public sealed class DevAVProduct : DevAVSalesModelBase {

        public List<DevAVMonthlyIncome> Sales { get; private set; }
        public DevAVProduct(string name, List<DevAVMonthlyIncome> sales)
            : base(name) {
            this.Sales = sales;

            // E.g. monthly incomes of 100 and 250 give 350, and a category holding two such
            // products then totals 700.
            double totalIncome = 0;
            foreach(DevAVMonthlyIncome monthlyIncome in sales) {
                totalIncome += monthlyIncome.Income;
            }
            this.TotalIncome = totalIncome;
        }
    }

    /// <summary>
    /// Leaf of the hierarchy: one month's income, which DevAVProduct adds up.
    /// </summary>
    public sealed class DevAVMonthlyIncome {

        public DateTime Month { get; private set; }
        public double Income { get; private set; }
        public DevAVMonthlyIncome(DateTime month, double income) {
            this.Month = month;
            this.Income = income;
        }
    }
}
