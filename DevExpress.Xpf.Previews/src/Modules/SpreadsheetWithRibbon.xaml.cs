/*
 * Shows a spreadsheet with a ribbon, preloaded by reading the embedded xlsx template resource and
 * loading it as OpenXml after the markup is built.
 */
using System.Reflection;
using System.Windows;
using DevExpress.Spreadsheet;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class SpreadsheetWithRibbon : PreviewModuleBase {
        public SpreadsheetWithRibbon() {
            InitializeComponent();
            var stream =Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Xpf.Previews.Data.SpreadsheetTemplate.xlsx");
            spreadsheet.LoadDocument(stream, DocumentFormat.OpenXml);
        }
    }
}
