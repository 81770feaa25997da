/*
 * Wraps the AppBar module view as a titled preview entry.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class AppBarsPreview : PreviewBase {
    public override string Header { get { return "AppBar"; } }
    /// <summary>
    /// Fully qualified because the bare name would resolve to this class itself.
    /// </summary>
    public override UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.AppBarsPreview(); } }
}
