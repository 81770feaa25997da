/*
 * Preview entry for the wait indicator module; SplashScreenGroup adds it last.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class WaitIndicatorPreview : PreviewBase {
    public override string Header { get { return "WaitIndicator"; } }
    /// <summary>
    /// Fully qualified because the bare name would resolve to this class.
    /// </summary>
    public override UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.WaitIndicatorPreview(); } }
}
