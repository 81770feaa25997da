/*
 * Builds a report with one pivot grid in its top margin band and opens it in a report designer. It
 * then selects the pivot grid's diagram item and uses the report model as the view's data context.
 */
using DevExpress.Xpf.Reports.UserDesigner;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using System.Windows;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class PivotGridDesignerPreviewModule : PreviewModuleBase  {
		public PivotGridDesignerPreviewModule() {
			// Assigned before InitializeComponent, so the model is already in place when the
			// markup is built.
			this.DataContext = CreateDataContext();
			InitializeComponent();
		}
		XtraReportDiagramItem CreateDataContext() {
			var designer = new ReportDesigner();
			var report = new XtraReport() {
				Bands = { new TopMarginBand() { Controls = { new XRPivotGrid() { Name = "PivotGrid1" } } } }
			};
			var model = designer.OpenDocument(report).ReportModel;
			var pivotGrid = (XRPivotGrid)model.XRObject.FindControl("PivotGrid1", false);
			var pivotGridModel = (XRPivotGridDiagramItem)model.Factory.GetModel(pivotGrid);
			model.Diagram.SelectItem(pivotGridModel);
			return model;
		}
	}
}
