/*
 * Radial context menu preview page; its constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Resources;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class RadialContextMenuPreviewModule : PreviewModuleBase {
        public RadialContextMenuPreviewModule() {
            InitializeComponent();
        }
    }
}
