/*
 * Hosts the XAML-defined view and makes the module itself the binding source for that view's
 * bindings.
 */
using DevExpress.Data;
using System.Windows;
using System.Windows.Media.Animation;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class ClusterizationMapDashboardModule : PreviewModuleBase {
        public ClusterizationMapDashboardModule() {
            this.InitializeComponent();
            this.DataContext = this;
        }
    }
}
