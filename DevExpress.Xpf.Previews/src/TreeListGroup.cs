/*
 * Builds the "Tree List" group, registering TreeListPreview and then TreeViewControlPreview in the
 * inherited Previews list.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class TreeListGroup : PreviewGroupBase {
        public TreeListGroup() {
            Previews.Add(new TreeListPreview());
            Previews.Add(new TreeViewControlPreview());
        }
        public override string Header { get { return "Tree List"; } }
    }
}
