/*
 * Grouping preview that feeds GridPreviewBase through GetHeader and GetControl overrides, the
 * latter creating a new grouping module on each call.
 */
using DevExpress.Xpf.Previews.Modules;
namespace DevExpress.Xpf.Previews {
    class GridGroupingPreview : GridPreviewBase {
        protected override string GetHeader() {
            return "Grouping";
        }
        protected override DataControlPreviewModuleBase GetControl() {
            return new Modules.GridGroupingPreview();
        }
    }
}
