/*
 * Hosts a scheduler day-view preview whose content is built entirely by its markup through
 * InitializeComponent.
 */
using DevExpress.XtraScheduler;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class SchedulerDayView : PreviewModuleBase {
        public SchedulerDayView() {
            InitializeComponent();
        }
    }
}
