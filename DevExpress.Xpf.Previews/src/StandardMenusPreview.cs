/*
 * Menus preview in the Standard Controls group; each Control access creates a new StandardMenus.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class StandardMenusPreview : PreviewBase {
        public override string Header { get { return "Menus"; } }
        public override UserControl Control { get { return new StandardMenus(); } }
    }
}
