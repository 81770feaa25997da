/*
 * Non-lightweight bar items designer preview page; its constructor only loads the markup.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
namespace DevExpress.Xpf.Previews.Modules {
    public partial class BarItemsNonLightweightDesignerPreviewModule : PreviewModuleBase {
        public BarItemsNonLightweightDesignerPreviewModule() {
            InitializeComponent();
        }
    }
}
