/*
 * Document Preview entry in the Printing group; each Control read returns a new Modules.Printing.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class PrintingPreview : PreviewBase {
        public override string Header { get { return "Document Preview"; } }
        public override UserControl Control { get { return new Modules.Printing(); } }
    }
}
