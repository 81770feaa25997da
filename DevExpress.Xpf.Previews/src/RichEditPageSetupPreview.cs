/*
 * Page Setup dialog preview for the RichEdit group; Control returns a fresh RichEditPageSetup each
 * time.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class RichEditPageSetupPreview : PreviewBase {
        public override string Header { get { return "Page Setup Dialog"; } }
        public override UserControl Control { get { return new RichEditPageSetup(); } }
    }
}
