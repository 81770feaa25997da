/*
 * Builds the group headed "Scheduler" by adding, in order, the day view and its headers, the month
 * view and its headers, then the time ruler and the scheduling buttons to the inherited Previews
 * list.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class SchedulingGroup : PreviewGroupBase {
        public SchedulingGroup() {
            Previews.Add(new SchedulerDayViewPreview());
            Previews.Add(new DayViewHeadersPreview());
            Previews.Add(new SchedulerMonthViewPreview());
            Previews.Add(new MonthViewHeadersPreview());
            Previews.Add(new TimeRulerPreview());
            Previews.Add(new SchedulingButtonsPreview());
        }
        public override string Header { get { return "Scheduler"; } }
    }
}
