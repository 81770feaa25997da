/*
 * ScrollViewer preview in the Standard Controls group; each Control read returns a new
 * Modules.ScrollViewer module.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews
{
    class ScrollViewerPreview : PreviewBase
    {
        public override string Header { get { return "ScrollViewer"; } }
        public override UserControl Control { get { return new Modules.ScrollViewer(); } }
    }
}
