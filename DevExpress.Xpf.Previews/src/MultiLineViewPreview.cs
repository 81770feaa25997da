/*
 * MultiLine View preview for the Tab Control group; Control returns a fresh MultiLineView on each
 * read.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class MultiLineViewPreview : PreviewBase {
        public override string Header { get { return "MultiLine View"; } }
        public override UserControl Control { get { return new MultiLineView(); } }
    }
}
