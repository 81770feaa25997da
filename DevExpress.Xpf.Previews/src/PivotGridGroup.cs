/*
 * Builds the "Pivot Grid" group, registering the Pivot Grid preview first and the Field List
 * preview second.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class PivotGridGroup : PreviewGroupBase {
        public PivotGridGroup() {
            Previews.Add(new PivotGridPreview());
            Previews.Add(new FieldListPreview());
        }
        public override string Header { get { return "Pivot Grid"; } }
    }
}
