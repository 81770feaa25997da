/*
 * Shows a view whose content is defined entirely in its XAML.
 */
namespace DevExpress.Xpf.Previews.Modules {
    public partial class Schedulers : PreviewModuleBase {
        public Schedulers() {
            this.InitializeComponent();
        }
    }
}
