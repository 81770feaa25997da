/*
 * Code-behind for the badges preview; the constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Badges;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class BadgesMainPreview : PreviewModuleBase {
        public BadgesMainPreview() {
            InitializeComponent();
        }
    }
}
