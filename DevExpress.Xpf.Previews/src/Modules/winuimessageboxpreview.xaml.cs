/*
 * Code-behind for the WinUIMessageBoxPreview module; its constructor only loads the markup through
 * InitializeComponent.
 */
using DevExpress.Xpf.WindowsUI;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    /// <summary>
    /// Interaction logic for WinUIMessageBoxPreview.xaml
    /// </summary>
    public partial class WinUIMessageBoxPreview : PreviewModuleBase {
        public WinUIMessageBoxPreview() {
            InitializeComponent();
        }
    }
}
