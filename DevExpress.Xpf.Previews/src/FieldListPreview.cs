/*
 * Field List preview for the Pivot Grid group; each Control access constructs a new FieldList
 * module.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class FieldListPreview : PreviewBase {
        public override string Header { get { return "Field List"; } }
        public override UserControl Control { get { return new FieldList(); } }
    }
}
