/*
 * Timeline View Headers preview in the deprecated Scheduler group; each Control access builds a
 * new SchedulerControlTimelineViewHeaders module.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerControlTimelineViewHeadersPreview : PreviewBase {
        public override string Header { get { return "Timeline View Headers"; } }
        public override UserControl Control { get { return new SchedulerControlTimelineViewHeaders(); } }
    }
}
