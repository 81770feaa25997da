/*
 * Timeline View preview for the deprecated Scheduler group; Control returns a freshly constructed
 * SchedulerControlTimelineView on each read.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerControlTimelineViewPreview : PreviewBase {
        public override string Header { get { return "Timeline View"; } }
        public override UserControl Control { get { return new SchedulerControlTimelineView(); } }
    }
}
