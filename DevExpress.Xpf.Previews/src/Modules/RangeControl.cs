/*
 * Preview page for range controls: supplies a random numeric series as the data context and
 * preselects a one-month span on the calendar range control.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.DemoBase.Controls;
using System.Collections;
using System.Windows.Controls;
using DevExpress.Xpf.Editors.RangeControl;
#region Using directives


#endregion Using directives

namespace DevExpress.Xpf.Previews.Modules
{
    /// <summary>
    /// Interaction logic for RangeControl.xaml
    /// </summary>
    public partial class RangeControl : PreviewModuleBase
    {
        public RangeControl()
        {
            // The data context is assigned before InitializeComponent, so bindings in the loaded
            // markup see the series from the start.
            DataContext = GenerateNumericData();
            InitializeComponent();

            DateTime dateThisMonth = DateTime.Now;
            DateTime dateNextMonth = DateTime.Now.AddMonths(1);
            // Selection runs from the first day of the current month to the first day of the next;
            // in December AddMonths rolls the year over.
            rcCalendar.SelectionRangeStart = new DateTime(dateThisMonth.Year, dateThisMonth.Month, 1);
            rcCalendar.SelectionRangeEnd = new DateTime(dateNextMonth.Year, dateNextMonth.Month, 1);
        }

        /// <summary>
        /// Random walk of 50 points starting at 0, where each step adds a value in [-0.5, 0.5);
        /// steps 0.2 and then -0.4 give 0.2 and then -0.2.
        /// </summary>
        IEnumerable GenerateNumericData()
        {
            List<double> data = new List<double>();
            Random random = new Random();
            double item1 = 0.0;
            for (int i = 0; i < 50; i++)
            {
                item1 += random.NextDouble() - 0.5;
                data.Add(item1);
            }

            return data;
        }
    }
}
