/*
 * Scheduling Buttons preview, last in the Scheduling group; each Control read returns a new
 * SchedulingButtons.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class SchedulingButtonsPreview : PreviewBase {
        public override string Header { get { return "Scheduling Buttons"; } }
        public override UserControl Control { get { return new SchedulingButtons(); } }
    }
}
