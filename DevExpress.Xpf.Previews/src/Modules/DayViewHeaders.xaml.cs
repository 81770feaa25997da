/*
 * Hosts a scheduler day-view headers preview whose content is built entirely by its markup through
 * InitializeComponent.
 */
using System.Windows.Controls;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.AppointmentDragDrop;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class DayViewHeaders : PreviewModuleBase {
        public DayViewHeaders() {
            InitializeComponent();
        }
    }
}
