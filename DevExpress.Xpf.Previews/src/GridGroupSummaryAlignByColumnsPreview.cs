/*
 * Group Summary aligned by columns preview; Control qualifies the same-named module type with
 * Modules and builds a new one on each read.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    class GridGroupSummaryAlignByColumnsPreview : PreviewBase {
        public override string Header { get { return "Group Summary aligned by columns"; } }
        public override UserControl Control { get { return new Modules.GridGroupSummaryAlignByColumnsPreview(); } }
    }
}
