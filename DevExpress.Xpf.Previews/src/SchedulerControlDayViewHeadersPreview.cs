/*
 * Day View Headers preview in the deprecated Scheduler group; its header text matches
 * DayViewHeadersPreview, but it builds SchedulerControlDayViewHeaders.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerControlDayViewHeadersPreview : PreviewBase {
        public override string Header { get { return "Day View Headers"; } }
        public override UserControl Control { get { return new SchedulerControlDayViewHeaders(); } }
    }
}
