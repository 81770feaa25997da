/*
 * Registers eight window and message box previews that all use the WindowsPreview module. Each
 * call pairs a header string with a different WindowsPreviews value.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;

namespace DevExpress.Xpf.Previews;

class WindowsGroup : PreviewGroupBase2 {
    public WindowsGroup() {
        // Every entry passes false as the second argument and a distinct WindowsPreviews value as
        // the third.
        Add<WindowsPreview>("DXWindow", false, WindowsPreviews.DXWindow);
        Add<WindowsPreview>("DXTabbedWindow", false, WindowsPreviews.DXTabbedWindow);
        Add<WindowsPreview>("DXMessageBox", false, WindowsPreviews.DXMessageBox);
        Add<WindowsPreview>("ThemedWindow (Normal)", false, WindowsPreviews.ThemedWindowNormal);
        Add<WindowsPreview>("ThemedWindow (Tabbed)", false, WindowsPreviews.ThemedWindowTabbed);
        Add<WindowsPreview>("ThemedWindow (Ribbon)", false, WindowsPreviews.ThemedWindowRibbon);
        Add<WindowsPreview>("ThemedWindow BackButton", false, WindowsPreviews.ThemedWindowBackButton);
        // The last of the eight entries, using the same module type as the rest.
        Add<WindowsPreview>("ThemedMessageBox", false, WindowsPreviews.ThemedMessageBox);
    }
    public override string Header { get { return "Windows"; } }
}
