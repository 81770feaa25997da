/*
 * Builds the "Standard Controls" group from six previews that the constructor adds to the
 * inherited Previews list in this order: editors, buttons, menus, scroll viewer, layout and tree
 * view.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class StandardGroup : PreviewGroupBase {
        public StandardGroup() {
            Previews.Add(new EditorsPreview());
            Previews.Add(new StandardButtonsPreview());
            Previews.Add(new StandardMenusPreview());
            Previews.Add(new ScrollViewerPreview());
            Previews.Add(new LayoutPreview());
            Previews.Add(new TreeViewPreview());
        }
        public override string Header { get { return "Standard Controls"; } }
    }
}
