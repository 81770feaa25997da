/*
 * Builds an in-memory report holding one named chart in its top margin band and opens it in a
 * report designer. The chart's diagram item is then selected and the report model is returned as
 * the view's data context. The view therefore starts with that chart already selected. The data
 * context is set before InitializeComponent, so the XAML bindings are created against the prepared
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Reports.UserDesigner;
using DevExpress.Xpf.Reports.UserDesigner.ChartDesigner;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using DevExpress.Charts.Designer.Native;
using System.Windows.Threading;
using DevExpress.XtraReports.UI;
using DevExpress.XtraCharts;
using DevExpress.Diagram.Core;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class ChartDesignerPreviewModule : PreviewModuleBase {
        public ChartDesignerPreviewModule() {
            this.DataContext = CreateDataContext();
            InitializeComponent();            
        }

        XtraReportDiagramItem CreateDataContext() {
			ReportDesigner designer = new ReportDesigner();
            XtraReport report = new XtraReport() {
                Bands = { new TopMarginBand() { 
                    Controls = {
                        new XRChart() { 
                            Name = "Chart1",
                            Series = {  
                                new Series() { Name = "Series1" }
                            }
                        }                        
                    } } }
            };
            ReportDesignerDocument document = designer.OpenDocument(report);
            XtraReport root = document.ReportModel.XRObject;
            // The chart is found by its Name in the opened document's report object, not the local
            // report instance; the cast throws if the search finds nothing else than an XRChart.
            XRChart xrChart = (XRChart)root.FindControl("Chart1", false);
            XRChartDiagramItem chartModel = (XRChartDiagramItem)document.ReportModel.Factory.GetModel(xrChart);
            document.ReportModel.Diagram.SelectItem(chartModel, ModifySelectionMode.ReplaceSelection);
			return document.ReportModel;
        }
    }
}
