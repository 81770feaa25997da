/*
 * Month View preview in the deprecated Scheduler group; every Control read returns a new
 * SchedulerControlMonthView.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerControlMonthViewPreview : PreviewBase {
        public override string Header { get { return "Month View"; } }
        public override UserControl Control { get { return new SchedulerControlMonthView(); } }
    }
}
