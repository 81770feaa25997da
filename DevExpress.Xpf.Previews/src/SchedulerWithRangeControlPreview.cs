/*
 * Scheduler with RangeControl preview, last in the deprecated Scheduler group; Control builds a
 * new SchedulerWithRangeControl.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulerWithRangeControlPreview : PreviewBase {
        public override string Header { get { return "Scheduler with RangeControl"; } }
        public override UserControl Control { get { return new SchedulerWithRangeControl(); } }
    }
}
