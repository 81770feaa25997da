/*
 * Abstract base for a single preview: subclasses give a header and a control, and zooming is
 * allowed unless a subclass overrides CanZoom.
 */
using DevExpress.Pdf;
using System.Windows.Controls;
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Previews
{
    public abstract class PreviewBase : IPreview, IPreview2
    {
        public abstract string Header { get; }
        public abstract UserControl Control { get; }
        public virtual bool CanZoom { get { return true; } }
    }
}
