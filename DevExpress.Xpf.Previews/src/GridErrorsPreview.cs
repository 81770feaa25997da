/*
 * Error Indication preview; each Control read builds a new Modules.GridErrorsPreview, qualified so
 * it does not resolve to this class.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    class GridErrorsPreview : PreviewBase {
        public override string Header { get { return "Error Indication"; } }
        public override UserControl Control { get { return new Modules.GridErrorsPreview(); } }
    }
}
