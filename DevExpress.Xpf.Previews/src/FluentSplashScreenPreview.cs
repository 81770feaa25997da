/*
 * Preview entry for the fluent splash screen module; SplashScreenGroup adds it second.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class FluentSplashScreenPreview : PreviewBase {
    public override string Header { get { return "Fluent SplashScreen"; } }
    /// <summary>
    /// Fully qualified, because the bare name resolves to this class.
    /// </summary>
    public override UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.FluentSplashScreenPreview(); } }
}
