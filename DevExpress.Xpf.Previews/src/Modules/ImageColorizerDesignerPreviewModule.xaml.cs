/*
 * Image colorizer designer preview page; its constructor only loads the markup.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class ImageColorizerDesignerPreviewModule : PreviewModuleBase {
        public ImageColorizerDesignerPreviewModule() {
            InitializeComponent();
        }
    }
}
