/*
 * Month View preview in the Scheduling group; its header matches the deprecated group's entry, but
 * it creates a SchedulerMonthView.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerMonthViewPreview : PreviewBase {
        public override string Header { get { return "Month View"; } }
        public override UserControl Control { get { return new SchedulerMonthView(); } }
    }
}
