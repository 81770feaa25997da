/*
 * Shows a spreadsheet preview preloaded with a workbook: after the markup builds the control, the
 * embedded xlsx resource stream is read and loaded as OpenXml.
 */
using System.Reflection;
using System.Windows;
using DevExpress.Spreadsheet;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class EmptySpreadsheet : PreviewModuleBase {
        public EmptySpreadsheet() {
            InitializeComponent();
            var stream =Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Xpf.Previews.Data.SpreadsheetTemplate.xlsx");
            spreadsheet.LoadDocument(stream, DocumentFormat.OpenXml);
        }
    }
}
