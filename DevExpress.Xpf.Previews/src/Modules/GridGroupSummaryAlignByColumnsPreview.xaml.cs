/*
 * Preview module with no logic beyond InitializeComponent; its content is defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridGroupSummaryAlignByColumnsPreview : PreviewModuleBase {
        public GridGroupSummaryAlignByColumnsPreview() {
            InitializeComponent();   
        }
    }
}
