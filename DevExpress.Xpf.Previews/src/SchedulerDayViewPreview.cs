/*
 * Day View preview in the Scheduling group; each Control read creates a new SchedulerDayView.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerDayViewPreview : PreviewBase {
        public override string Header { get { return "Day View"; } }
        public override UserControl Control { get { return new SchedulerDayView(); } }
    }
}
