/*
 * Master-Detail preview; each Control read returns a new module of the same name from the Modules
 * namespace.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    class GridMasterDetailPreview : PreviewBase {
        public override string Header { get { return "Master-Detail"; } }
        public override UserControl Control { get { return new Modules.GridMasterDetailPreview(); } }
    }
}
