/*
 * Filtering UI preview; Control returns a fresh Modules.GridFilteringUIPreview, qualified because
 * this class has the same name.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    class GridFilteringUIPreview : PreviewBase {
        public override string Header { get { return "Filtering UI"; } }
        public override UserControl Control { get { return new Modules.GridFilteringUIPreview(); } }
    }
}
