/*
 * Internal preview entry for the WinUI-style message box module.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
internal class WinUIMessageBoxPreview : PreviewBase {
    public override string Header => "WinUI MessageBox";
    /// <summary>
    /// Fully qualified because the bare name would resolve to this class.
    /// </summary>
    public override UserControl Control => new DevExpress.Xpf.Previews.Modules.WinUIMessageBoxPreview();
}
