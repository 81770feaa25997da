/*
 * Code-behind for the radar and polar diagram preview; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Charts;

namespace DevExpress.Xpf.Previews.Modules {
    /// <summary>
    /// Interaction logic for RadarPolarDiagram.xaml
    /// </summary>
    public partial class RadarPolarDiagram : PreviewModuleBase {
        public RadarPolarDiagram() {
            InitializeComponent();
        }
    }
}
