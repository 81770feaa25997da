/*
 * Builds the "Printing" group, adding the plain document preview first and then the variant with a
 * ribbon.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class PrintingGroup : PreviewGroupBase {
        public PrintingGroup() {
            Previews.Add(new PrintingPreview());
            Previews.Add(new PrintingRibbonPreview());
        }
        public override string Header { get { return "Printing"; } }
    }
}
