/*
 * Code-behind whose constructor only builds the module's XAML markup.
 */
namespace DevExpress.Xpf.Previews.Modules {
    public partial class SchedulerControlMonthViewHeaders : PreviewModuleBase {
        public SchedulerControlMonthViewHeaders() {
            InitializeComponent();
        }
    }
}
