/*
 * Paragraph dialog preview in the RichEdit group; every Control read constructs a new
 * RichEditParagraph.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class RichEditParagraphPreview : PreviewBase {
        public override string Header { get { return "Paragraph Dialog"; } }
        public override UserControl Control { get { return new RichEditParagraph(); } }
    }
}
