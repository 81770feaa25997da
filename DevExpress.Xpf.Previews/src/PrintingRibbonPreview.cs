/*
 * Document preview with ribbon, in the Printing group; Control builds a fresh PrintingRibbon each
 * time.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class PrintingRibbonPreview : PreviewBase {
        public override string Header { get { return "Document Preview with Ribbon"; } }
        public override UserControl Control { get { return new PrintingRibbon(); } }
    }
}
