/*
 * Opens the page setup dialog on the rich edit control as soon as that control has loaded, using
 * the base class's ExecuteCommand helper.
 */
using System.Windows;
using DevExpress.Xpf.Previews.Modules;
using XtraRichEdit = DevExpress.XtraRichEdit;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class RichEditPageSetup : RichEditPreviewModuleBase {
        public RichEditPageSetup() {
            InitializeComponent();
        }

        void RichEditControl_Loaded(object sender, RoutedEventArgs e) {
            // Runs only after loading, so the richEdit field created by InitializeComponent
            // already exists.
            ExecuteCommand(richEdit, XtraRichEdit.Commands.RichEditCommandId.ShowPageSetupForm);
        }
    }
}
