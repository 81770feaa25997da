/*
 * RichEdit with Ribbon preview, first in its group; Control returns a newly built
 * RichEditWithRibbon each time.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class RichEditWithRibbonPreview : PreviewBase {
        public override string Header { get { return "RichEdit with Ribbon"; } }
        public override UserControl Control { get { return new RichEditWithRibbon(); } }
    }
}
