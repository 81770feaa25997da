/*
 * Builds in-memory sample data for chart previews: a fixed three-level sales tree of branches,
 * product categories and products with monthly income, and a seeded daily price series. Both are
 * computed the same way on every call, so repeated calls return equal data.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.Xpf.Previews.Modules {
    /// <summary>
    /// What the DevAV sales levels share: a name and the income of everything below.
    /// </summary>
    public abstract class DevAVSalesModelBase {
        protected DevAVSalesModelBase(string name) {
            Name = name;
        }
        public string Name { get; private set; }
        /// <summary>
        /// Only derived classes can set this; the base class never computes it.
        /// </summary>
        public double TotalIncome { get; protected set; }
    }
    /// <summary>
    /// The drill-down chart's data: branches, their product categories, products and a year of monthly income.
    /// </summary>
    public class DevAVSales {
        /// <summary>
        /// Yields 2 branches × 2 categories × 2 products × 12 months = 96 income records, and
        /// builds a new tree on each call.
        /// </summary>
        public List<DevAVBranch> GetHierarchicalSalesData() {
            var branches = new List<DevAVBranch>();
            foreach(string branch in new[] { "North", "South" }) {
                var categories = new List<DevAVProductCategory>();
                foreach(string category in new[] { "Monitors", "Projectors" }) {
                    var products = new List<DevAVProduct>();
                    for(int p = 1; p <= 2; p++) {
                        var sales = new List<DevAVMonthlyIncome>();
                        for(int month = 1; month <= 12; month++)
                            sales.Add(new DevAVMonthlyIncome(new DateTime(2019, month, 1), 1000 * p + 100 * month + 10 * branch.Length + category.Length));
                        products.Add(new DevAVProduct(category + " " + p, sales));
                    }
                    categories.Add(new DevAVProductCategory(category, products));
                }
                branches.Add(new DevAVBranch(branch, categories));
            }
            return branches;
        }
    }
    public sealed class FinancialPoint {
        public DateTime Date { get; set; }
        public double Open { get; set; }
        public double High { get; set; }
        public double Low { get; set; }
        public double Close { get; set; }
    }
    /// <summary>
    /// Daily prices for the financial chart, from January to August 2019.
    /// </summary>
    public static class FinancialDataGenerator {
        public static List<FinancialPoint> Generate() {
            var points = new List<FinancialPoint>();
            // Seed 1 makes the series identical on every run.
            var random = new Random(1);
            double close = 100;
            // Covers every day from 1 January to 31 August 2019 inclusive, which gives 243 points.
            for(var date = new DateTime(2019, 1, 1); date < new DateTime(2019, 9, 1); date = date.AddDays(1)) {
                double open = close;
                // Each day opens at the previous close. The close moves from the open by a value
                // in [-2, 2), but never drops below 1.
                close = Math.Max(1, open + random.NextDouble() * 4 - 2);
                // High and Low add up to 1 above and below the open/close range. Because Min(open,
                // close) is at least 1 and NextDouble is below 1, Low stays above 0.
                points.Add(new FinancialPoint { Date = date, Open = open, Close = close, High = Math.Max(open, close) + random.NextDouble(), Low = Math.Min(open, close) - random.NextDouble() });
            }
            return points;
        }
    }
}
