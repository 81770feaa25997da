/*
 * Builds the "Windows UI" group, whose constructor adds nine previews to the inherited Previews
 * list: app bars; the page, slide and flip views; the navigation bar; the tile controls; the
 * message box; and last the hamburger menu.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class WindowsUIGroup : PreviewGroupBase {
        public WindowsUIGroup() {
            Previews.Add(new AppBarsPreview());
            Previews.Add(new PageViewPreview());
            Previews.Add(new SlideViewPreview());
            Previews.Add(new FlipViewPreview());
            Previews.Add(new OfficeNavigationBarPreview());
            Previews.Add(new TileNavPanePreview());
            Previews.Add(new TileBarPreview());
            Previews.Add(new WinUIMessageBoxPreview());
            Previews.Add(new HamburgerMenuPreview());
        }
        public override string Header { get { return "Windows UI"; } }
    }
}
