/*
 * Embeds the spreadsheet Page Setup form in the preview, built from the page setup command's view
 * model. Once the form has loaded, its print and print preview buttons are found by name and
 * disabled.
 */
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.Xpf.Core.Native;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Spreadsheet.Forms;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class SpreadsheetPageSetupForm : PreviewModuleBase {
        public SpreadsheetPageSetupForm() {
            InitializeComponent();
            InitializePageSetupControl();
        }
        void InitializePageSetupControl() {
            var pageSetupCommand = spreadsheet.CreateCommand(SpreadsheetCommandId.PageSetup) as ShowPageSetupCommand;
            if(pageSetupCommand is null)
                return;
            var viewModel = pageSetupCommand.CreateViewModel();
            var control = new PageSetupControl(viewModel);
            // The named buttons are looked up in the Loaded handler, after the control has been
            // added and loaded, rather than here.
            control.Loaded += OnPageSetupLoaded;
            Root.Children.Add(control);
        }
        void OnPageSetupLoaded(object sender, RoutedEventArgs e) {
            var pageSetupControl = sender as PageSetupControl;
            if(pageSetupControl is null)
                return;
            var btnPrintPreview = LayoutHelper.FindElementByName(pageSetupControl, "btnPrintPreview") as Button;
            // A button that is not found under its name is skipped.
            if(btnPrintPreview != null)
                btnPrintPreview.IsEnabled = false;
            var btnPrint = LayoutHelper.FindElementByName(pageSetupControl, "btnPrint") as Button;
            if(btnPrint != null)
                btnPrint.IsEnabled = false;
        }
    }
}
