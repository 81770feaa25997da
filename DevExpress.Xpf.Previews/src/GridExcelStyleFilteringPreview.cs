/*
 * Excel Style Filtering preview; on every access Control creates the same-named module type,
 * reached through the Modules qualifier.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    class GridExcelStyleFilteringPreview : PreviewBase {
        public override string Header { get { return "Excel Style Filtering"; } }
        public override UserControl Control { get { return new Modules.GridExcelStyleFilteringPreview(); } }
    }
}
