/*
 * Code-behind for a ribbon preview view that builds its UI from markup and can set the ribbon's
 * style.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class DXRibbonWindowDesignerPreviewModule : PreviewModuleBase {
        public DXRibbonWindowDesignerPreviewModule() {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this(), so ribbonControl1 already exists when its style is set.
        /// </summary>
        public DXRibbonWindowDesignerPreviewModule(RibbonStyle ribbonStyle) : this() {
            this.ribbonControl1.RibbonStyle = ribbonStyle;
        }
    }
}
