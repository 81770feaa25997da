/*
 * Buttons preview in the Standard Controls group; every Control read constructs a new
 * StandardButtons.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class StandardButtonsPreview : PreviewBase {
        public override string Header { get { return "Buttons"; } }
        public override UserControl Control { get { return new StandardButtons(); } }
    }
}
