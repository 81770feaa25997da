/*
 * Preview module whose whole content comes from the XAML that InitializeComponent loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridFilterControlPreview : PreviewModuleBase {
        public GridFilterControlPreview() {
            InitializeComponent();
        }
    }
}
