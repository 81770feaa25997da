/*
 * Preview module whose constructor only runs InitializeComponent, so everything it shows is
 * declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridSummaryPreview : PreviewModuleBase {
        public GridSummaryPreview() {
            InitializeComponent();
        }
    }
}
