/*
 * Conditional Formatting Manager preview; Control must qualify
 * Modules.GridConditionalFormattingRulesManagerPreview, because the bare name would resolve to
 * this class.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    class GridConditionalFormattingRulesManagerPreview : PreviewBase {
        public override string Header { get { return "Conditional Formatting Manager"; } }
        public override UserControl Control { get { return new Modules.GridConditionalFormattingRulesManagerPreview(); } }
    }
}
