/*
 * Preview entry for the wait indicator splash screen module, added third in SplashScreenGroup.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class WaitIndicatorSplashScreenPreview : PreviewBase {
    public override string Header { get { return "WaitIndicator SplashScreen"; } }
    /// <summary>
    /// Fully qualified, because the bare name resolves to this class.
    /// </summary>
    public override UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.WaitIndicatorSplashScreenPreview(); } }
}
