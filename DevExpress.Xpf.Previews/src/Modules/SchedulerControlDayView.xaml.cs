/*
 * Code-behind for a preview module whose content is defined in XAML; the constructor only builds
 * that markup.
 */
using DevExpress.Xpf.Scheduler;
using DevExpress.Xpf.Scheduler.UI;
using DevExpress.Xpf.Scheduler.Themes;
using DevExpress.XtraScheduler;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class SchedulerControlDayView : PreviewModuleBase {
        public SchedulerControlDayView() {
            InitializeComponent();
        }
    }
}
