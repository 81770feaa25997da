/*
 * Style dialog preview for the RichEdit group; Control builds a new RichEditStyle on each access.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class RichEditStylePreview : PreviewBase {
        public override string Header { get { return "Style Dialog"; } }
        public override UserControl Control { get { return new RichEditStyle(); } }
    }
}
