/*
 * Builds the "Layout Control" group, whose constructor registers the Separators preview and then
 * the GroupBox preview in the inherited Previews list.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
    class LayoutControlGroup : PreviewGroupBase {
        public LayoutControlGroup() {
            Previews.Add(new LayoutControlSeparatorsPreview());
            Previews.Add(new LayoutControlGroupBoxPreview());
        }
        public override string Header { get { return "Layout Control"; } }
    }
}
