/*
 * RichEdit with Bars preview, second in its group; each Control read creates a new
 * RichEditWithBars.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class RichEditWithBarsPreview : PreviewBase {
        public override string Header { get { return "RichEdit with Bars"; } }
        public override UserControl Control { get { return new RichEditWithBars(); } }
    }
}
