/*
 * Font dialog preview in the RichEdit group; each Control access builds a new RichEditFont.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class RichEditFontPreview : PreviewBase {
        public override string Header { get { return "Font Dialog"; } }
        public override UserControl Control { get { return new RichEditFont(); } }
    }
}
