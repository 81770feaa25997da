/*
 * Builds the "NavBar" group from four previews that the constructor adds in this order:
 * ExplorerBar, NavPane, SideBar, then Horizontal NavBar.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class NavBarGroup : PreviewGroupBase {
        public NavBarGroup() {
            Previews.Add(new ExplorerViewPreview());
            Previews.Add(new NavPanePreview());
            Previews.Add(new SideBarPreview());
            Previews.Add(new HorizontalOrientationPreview());
        }
        public override string Header { get { return "NavBar"; } }
    }
}
