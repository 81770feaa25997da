/*
 * Month View Headers preview in the Scheduling group; every Control access creates a new
 * MonthViewHeaders.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class MonthViewHeadersPreview : PreviewBase {
        public override string Header { get { return "Month View Headers"; } }
        public override UserControl Control { get { return new MonthViewHeaders(); } }
    }
}
