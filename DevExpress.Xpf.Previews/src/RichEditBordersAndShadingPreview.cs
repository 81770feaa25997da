/*
 * Borders and Shading dialog preview for the RichEdit group; Control creates a new
 * RichEditBordersAndShading on each read.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class RichEditBordersAndShadingPreview : PreviewBase {
        public override string Header { get { return "Borders and Shading Dialog"; } }
        public override UserControl Control { get { return new RichEditBordersAndShading(); } }
    }
}
