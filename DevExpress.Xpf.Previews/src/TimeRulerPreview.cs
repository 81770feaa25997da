/*
 * TimeRuler preview for the Scheduling group; Control builds a new TimeRuler module each time it
 * is read.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
namespace DevExpress.Xpf.Previews {
    class TimeRulerPreview : PreviewBase {
        public override string Header { get { return "TimeRuler"; } }
        public override UserControl Control { get { return new TimeRuler(); } }
    }
}
