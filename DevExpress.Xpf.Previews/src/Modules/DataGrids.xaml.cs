/*
 * Shows a loading indicator each time the view loads and hides it again two seconds later.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using DevExpress.XtraRichEdit;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.RichEdit;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class DataGrids : PreviewModuleBase {
        public DataGrids() {
            this.InitializeComponent();
            this.Loaded += (s, e) => {
                indicator.DeferedVisibility = true;
                // A DispatcherTimer ticks on the UI thread, so the tick handler can change the
                // indicator directly.
                DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
                timer.Tick += (t, a) => {
                    // Stopping on the first tick makes the timer fire only once per load.
                    timer.Stop();
                    indicator.DeferedVisibility = false;
                };
                timer.Start();
            };
        }
    }
}
