/*
 * Registers four designer previews (report, style sheet, chart and pivot grid) in that order
 * through the generic Add helper, under one group header.
 */
using DevExpress.Xpf.Previews.Modules;
namespace DevExpress.Xpf.Previews;

class ReportDesignerGroup : PreviewGroupBase2 {
    public ReportDesignerGroup() {
        Add<ReportDesignerPreviewModule>("Report Designer");
        Add<StyleSheetEditorPreviewModule>("Style Sheet Dialog");
        Add<ChartDesignerPreviewModule>("Chart Designer");
        Add<PivotGridDesignerPreviewModule>("Pivot Grid Designer");
    }
    public override string Header { get { return "Report Designer"; } }
}
