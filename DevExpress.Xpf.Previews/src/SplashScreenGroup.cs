/*
 * Groups the splash screen and wait indicator previews in Add order: themed and fluent splash
 * screens first, then the two wait indicator entries.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;

namespace DevExpress.Xpf.Previews;
class SplashScreenGroup : PreviewGroupBase {
    public override string Header { get { return "SplashScreen and WaitIndicator"; } }
    public SplashScreenGroup() {
        Previews.Add(new ThemedSplashScreenPreview());
        Previews.Add(new FluentSplashScreenPreview());
        Previews.Add(new WaitIndicatorSplashScreenPreview());
        Previews.Add(new WaitIndicatorPreview());
    }
}
