/*
 * Builds the group headed "Scheduler (deprecated)" from the SchedulerControl-based previews: the
 * day, month and timeline views, each followed by its headers preview, and last the range control
 * preview. Several of these headers repeat ones in the Scheduling group, so only the group header
 * tells them apart.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class SchedulerGroup : PreviewGroupBase {
        public SchedulerGroup() {
            Previews.Add(new SchedulerControlDayViewPreview());
            Previews.Add(new SchedulerControlDayViewHeadersPreview());
            Previews.Add(new SchedulerControlMonthViewPreview());
            Previews.Add(new SchedulerControlMonthViewHeadersPreview());
            Previews.Add(new SchedulerControlTimelineViewPreview());
            Previews.Add(new SchedulerControlTimelineViewHeadersPreview());
            Previews.Add(new SchedulerWithRangeControlPreview());
        }
        public override string Header { get { return "Scheduler (deprecated)"; } }
    }
}
