/*
 * Month View Headers preview in the deprecated Scheduler group; Control creates a new
 * SchedulerControlMonthViewHeaders on each access.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerControlMonthViewHeadersPreview : PreviewBase {
        public override string Header { get { return "Month View Headers"; } }
        public override UserControl Control { get { return new SchedulerControlMonthViewHeaders(); } }
    }
}
