/*
 * Day View preview for the deprecated Scheduler group; each Control read constructs a new
 * SchedulerControlDayView.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerControlDayViewPreview : PreviewBase {
        public override string Header { get { return "Day View"; } }
        public override UserControl Control { get { return new SchedulerControlDayView(); } }
    }
}
