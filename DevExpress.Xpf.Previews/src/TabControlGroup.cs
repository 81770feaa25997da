/*
 * Builds the "Tab Control" group with the MultiLine View preview first and the Scroll View preview
 * second.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class TabControlGroup : PreviewGroupBase {
        public TabControlGroup() {
            Previews.Add(new MultiLineViewPreview());
            Previews.Add(new ScrollViewPreview());
        }
        public override string Header { get { return "Tab Control"; } }
    }
}
