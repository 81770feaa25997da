/*
 * Preview entry for the themed splash screen module; SplashScreenGroup adds it first.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class ThemedSplashScreenPreview : PreviewBase {
    public override string Header { get { return "Themed SplashScreen"; } }
    /// <summary>
    /// Fully qualified, because the bare name resolves to this class.
    /// </summary>
    public override UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.ThemedSplashScreenPreview(); } }
}
