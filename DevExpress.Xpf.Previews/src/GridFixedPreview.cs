/*
 * Fixed Columns and Rows preview; unlike its neighbours, the module it creates is named
 * GridFixedColumnRowPreview and not after this class.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    class GridFixedPreview : PreviewBase {
        public override string Header { get { return "Fixed Columns and Rows"; } }
        public override UserControl Control { get { return new Modules.GridFixedColumnRowPreview(); } }
    }
}
