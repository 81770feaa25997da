/*
 * Builds the view, then opens an empty new report in its designer.
 */
using System.Windows;
using DevExpress.Xpf.Diagram;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class ReportDesignerPreviewModule : PreviewModuleBase {
        public ReportDesignerPreviewModule() {
            InitializeComponent();
            // Runs after InitializeComponent because Designer comes from the markup.
            Designer.OpenDocument(new XtraReport());
        }
    }
}
