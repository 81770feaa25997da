/*
 * Separators preview for the Layout Control group; each Control read builds a new
 * LayoutControlSeparators module.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class LayoutControlSeparatorsPreview : PreviewBase {
        public override string Header { get { return "Separators"; } }
        public override UserControl Control { get { return new LayoutControlSeparators(); } }
    }
}
