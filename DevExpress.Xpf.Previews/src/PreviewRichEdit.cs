/*
 * Changes how the rich edit control shows dialogs. Instead of opening a window, the dialog form is
 * added as a child of the Grid that hosts the root element; if that parent is not a Grid, no
 * dialog appears. The preview base class runs rich edit commands by id.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.RichEdit;
using DevExpress.XtraRichEdit.Commands;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    public class PreviewRichEditControl : RichEditControl {
        protected override void ShowDialog(UserControl form, FrameworkElement rootElement, DialogClosedDelegate onDialogClosed, string title, bool allowSizing) {
            System.Windows.Controls.Grid parent = rootElement.Parent as System.Windows.Controls.Grid;
            if(parent != null) parent.Children.Add(form);
        }
    }
    public class RichEditPreviewModuleBase : PreviewModuleBase {
        protected void ExecuteCommand(RichEditControl rich, RichEditCommandId id) {
            RichEditCommand command = rich.CreateCommand(id);
            // CreateCommand may return null for an id, and then nothing is executed.
            if(command != null)
                command.Execute();
        }
    }
}
