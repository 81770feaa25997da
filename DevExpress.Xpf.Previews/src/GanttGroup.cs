/*
 * Groups three Gantt previews (base chart, editing and resources) in that order. Each entry's
 * expression-bodied Control creates a new module view on every read.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class GanttGroup : PreviewGroupBase {
    public GanttGroup() {
        // Added first, so it leads the group's list.
        Previews.Add(new GanttControlPreview());
        Previews.Add(new GanttControlEditingPreview());
        Previews.Add(new GanttControlResourcesPreview());
    }
    public override string Header { get { return "Gantt"; } }
}
class GanttControlPreview : PreviewBase {
    /// <summary>
    /// Uses the same header text as the group itself.
    /// </summary>
    public override string Header { get { return "Gantt"; } }
    public override UserControl Control => new GanttPreview();
}
class GanttControlEditingPreview : PreviewBase {
    public override string Header { get { return "Editing"; } }
    public override UserControl Control => new GanttEditingPreview();
}
class GanttControlResourcesPreview : PreviewBase {
    public override string Header { get { return "Resources"; } }
    public override UserControl Control => new GanttResourcesPreview();
}
