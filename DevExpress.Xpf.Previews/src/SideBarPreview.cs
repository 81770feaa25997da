/*
 * SideBar preview for the NavBar group; Control returns a fresh SideBar module on each access.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SideBarPreview : PreviewBase {
        public override string Header { get { return "SideBar"; } }
        public override UserControl Control { get { return new SideBar(); } }
    }
}
