/*
 * Layout preview in the Standard Controls group; Control constructs a new Modules.Layout each time
 * it is read.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class LayoutPreview : PreviewBase {
        public override string Header { get { return "Layout"; } }
        public override UserControl Control { get { return new Modules.Layout(); } }
    }
}
