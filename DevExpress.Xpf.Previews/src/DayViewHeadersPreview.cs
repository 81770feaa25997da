/*
 * Day View Headers preview used by the Scheduling group; each Control read creates a new
 * DayViewHeaders module.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class DayViewHeadersPreview : PreviewBase {
        public override string Header { get { return "Day View Headers"; } }
        public override UserControl Control { get { return new DayViewHeaders(); } }
    }
}
