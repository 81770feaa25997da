/*
 * Opens the font dialog on the rich edit control as soon as that control has loaded, using the
 * base class's ExecuteCommand helper.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows;
using XtraRichEdit = DevExpress.XtraRichEdit;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class RichEditFont : RichEditPreviewModuleBase {
        public RichEditFont() {
            InitializeComponent();
        }

        void RichEditControl_Loaded(object sender, RoutedEventArgs e) {
            // Runs only after loading, so the richEdit field created by InitializeComponent
            // already exists.
            ExecuteCommand(richEdit, XtraRichEdit.Commands.RichEditCommandId.ShowFontForm);
        }
    }
}
