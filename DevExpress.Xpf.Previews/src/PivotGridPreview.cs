/*
 * Pivot Grid preview, sharing its header text with its group; Control creates a new
 * Modules.PivotGrid on every access.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class PivotGridPreview : PreviewBase {
        public override string Header { get { return "Pivot Grid"; } }
        public override UserControl Control { get { return new Modules.PivotGrid(); } }
    }
}
