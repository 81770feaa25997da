/*
 * Builds the backstage view preview by registering the DX image service implementation with
 * SvgViewModel before the XAML content is created.
 */
using System.Windows;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Core;
using DevExpress.Images;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class BackstageViewPreviewModule : PreviewModuleBase
    {
        public BackstageViewPreviewModule() {
            SvgViewModel.InitializeReference<DXImageServicesImp>();
            InitializeComponent();
        }
    }
}
