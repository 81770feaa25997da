/*
 * Defines a Badges group holding one preview entry, which builds the main badges module view.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class BadgesGroup : PreviewGroupBase {
    public BadgesGroup() {
        // This is the group's single entry, so the group lists only this preview.
        Previews.Add(new BadgesPreview());
    }
    public override string Header { get { return "Badges"; } }
}
class BadgesPreview : PreviewBase {
    public override string Header { get { return "Main Preview"; } }
    public override UserControl Control { get { return new BadgesMainPreview(); } }
}
