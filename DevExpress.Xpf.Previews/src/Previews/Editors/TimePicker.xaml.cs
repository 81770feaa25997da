/*
 * Code-behind for the time picker preview; it only loads its XAML.
 */
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Previews.Previews.Editors {
    public partial class TimePicker : PreviewModuleBase {
        public TimePicker() {
            InitializeComponent();
        }
    }
}
