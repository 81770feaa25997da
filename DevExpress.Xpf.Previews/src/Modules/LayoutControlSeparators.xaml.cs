/*
 * Preview module defined wholly in XAML; the constructor only runs InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class LayoutControlSeparators : PreviewModuleBase {
        public LayoutControlSeparators() {
            InitializeComponent();
        }
    }
}
