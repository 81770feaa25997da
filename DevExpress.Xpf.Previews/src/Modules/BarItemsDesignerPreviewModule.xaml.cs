/*
 * Bar items designer preview page; its constructor only loads the markup.
 */
using DevExpress.Xpf.Bars;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class BarItemsDesignerPreviewModule : PreviewModuleBase {
        public BarItemsDesignerPreviewModule() {
            InitializeComponent();
        }
    }
}
