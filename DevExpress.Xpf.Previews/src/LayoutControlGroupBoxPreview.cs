/*
 * GroupBox preview for the Layout Control group; Control returns a new LayoutControlGroupBox on
 * each access.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class LayoutControlGroupBoxPreview : PreviewBase {
        public override string Header { get { return "GroupBox"; } }
        public override UserControl Control { get { return new LayoutControlGroupBox(); } }
    }
}
