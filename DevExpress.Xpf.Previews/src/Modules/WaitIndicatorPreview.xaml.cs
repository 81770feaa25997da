/*
 * Hosts a wait indicator preview defined entirely in its markup.
 */
using System.Windows;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class WaitIndicatorPreview : PreviewModuleBase {
        public WaitIndicatorPreview() {
            InitializeComponent();
        }
    }
}
