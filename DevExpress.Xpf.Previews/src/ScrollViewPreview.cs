/*
 * Scroll View preview for the Tab Control group; Control creates a new ScrollView on each access.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class ScrollViewPreview : PreviewBase {
        public override string Header { get { return "Scroll View"; } }
        public override UserControl Control { get { return new ScrollView(); } }
    }
}
