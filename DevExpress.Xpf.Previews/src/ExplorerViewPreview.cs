/*
 * ExplorerBar preview for the NavBar group; Control returns a newly created ExplorerView on each
 * access.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class ExplorerViewPreview : PreviewBase {
        public override string Header { get { return "ExplorerBar"; } }
        public override UserControl Control { get { return new ExplorerView(); } }
    }
}
