/*
 * Embeds a chart designer window inside the preview. On Loaded it builds a bar chart from three
 * sample rows, wraps it in a ChartDesignerWindow, shows that window and hosts its window handle in
 * stackPanel. While the module is loaded, the allowCloseWindow flag makes OnWindowClosing cancel
 * every close. On Unloaded the flag is lifted and the window is closed without a dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

using DevExpress.Charts.Designer;
using DevExpress.Charts.Designer.Native;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.VisualElements;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class ChartDesignerModule : PreviewModuleBase {
        /// <summary>
        /// True except between Loaded and Unloaded; OnWindowClosing cancels closing whenever it is
        /// false.
        /// </summary>
        bool allowCloseWindow = true;
        ChartDesignerWindow designerWindow;

        public ChartDesignerModule() {
            InitializeComponent();
            SubscribeEvents();
        }
        void SubscribeEvents() {
            Loaded += OnWindowsPreviewLoaded;
            Unloaded += OnWindowsPreviewUnloaded;
        }
        void OnWindowsPreviewUnloaded(object sender, RoutedEventArgs e) {
            // Lifted before closing so that OnWindowClosing does not cancel this close.
            allowCloseWindow = true;
            if(designerWindow != null)
                designerWindow.CloseWithoutDialog();
        }
        void OnWindowsPreviewLoaded(object sender, RoutedEventArgs e) {
            allowCloseWindow = false;
            ShowDesignerWindow(CreateDesignerWindow);
        }
        void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e) {
            e.Cancel = !allowCloseWindow;
        }
        ChartDesignerWindow CreateDesignerWindow() {
            ChartControl chart = new ChartControl();
            chart.Legend = new Legend();
            chart.Diagram = new XYDiagram2D();
            chart.Diagram.SeriesTemplate = new BarSideBySideSeries2D();
            // Series are split by ArgumentString, so rows A, B and C give three series of one bar
            // each, placed at ArgumentDouble with height Value.
            chart.Diagram.SeriesDataMember = "ArgumentString";
            chart.Diagram.SeriesTemplate.ArgumentDataMember = "ArgumentDouble";
            chart.Diagram.SeriesTemplate.ValueDataMember = "Value";
            chart.DataSource = new List<ChartDataSource>() {
    new ChartDataSource(1,"A", 1.0),
    new ChartDataSource(2, "B", 3.0),
    new ChartDataSource(3, "C", 2.0)
                };
            ChartDesigner designer = new ChartDesigner(chart);
            ChartDesignerHelper.PrepareDesignerChart(designer);
            // The designer window takes the theme that is currently applied to the application.
            return new ChartDesignerWindow(designer, false, Theme.FindTheme(ThemeManager.ActualApplicationThemeName));
        }
        private void ShowDesignerWindow(Func<ChartDesignerWindow> createWindow) {
            designerWindow = createWindow();
            designerWindow.Width = 900;
            designerWindow.Height = 600;
            designerWindow.Closing += OnWindowClosing;
            designerWindow.ShowActivated = true;
            designerWindow.ShowInTaskbar = false;
            // Show comes first because the window's HwndSource exists only after it is shown, and
            // WindowHwndHost embeds that source's handle.
            designerWindow.Show();
            var source = PresentationSource.FromVisual(designerWindow) as System.Windows.Interop.HwndSource;
            stackPanel.Children.Add(new WindowHwndHost(source.Handle));
        }
    }
    public class ChartDataSource {
        public double ArgumentDouble { get; set; }
        public string ArgumentString { get; set; }
        public double Value { get; set; }
        public ChartDataSource(double argumentDouble, string argumentString, double value) {
            this.ArgumentDouble = argumentDouble;
            this.ArgumentString = argumentString;
            this.Value = value;
        }
    }
}
