/*
 * Opens a new report whose style sheet holds one control style in a report designer. Its report
 * model becomes the view's data context before the markup is built.
 */
using DevExpress.Xpf.Reports.UserDesigner;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class StyleSheetEditorPreviewModule : PreviewModuleBase {
        public StyleSheetEditorPreviewModule() {
            DataContext = CreateDataContext();
            InitializeComponent();
        }

        XtraReportDiagramItem CreateDataContext() {
            var newDocument = new ReportDesigner().OpenDocument(new XtraReport() {
                StyleSheet = { new XRControlStyle() }
            });
            return newDocument.ReportModel;
        }
    }
}
