/*
 * Code-behind for a preview module defined in XAML; the constructor only builds that markup.
 */
using DevExpress.Xpf.Scheduler;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class SchedulerControlTimelineView : PreviewModuleBase {
        public SchedulerControlTimelineView() {
            InitializeComponent();
        }
    }
}
