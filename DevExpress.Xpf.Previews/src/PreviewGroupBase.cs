/*
 * Base for preview groups: it starts each group with an empty Previews list that subclass
 * constructors fill, and the protected setter lets a subclass swap in a reordered list.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Xpf.Core.ThemeEditor.Interop;

namespace DevExpress.Xpf.Previews
{
    public abstract class PreviewGroupBase : IPreviewGroup, IPreview
    {
        public PreviewGroupBase()
        {
            Previews = new List<IPreview>();
        }
        public List<IPreview> Previews { get; protected set; }
        public abstract string Header { get; }
        public UserControl Control { get; private set; }
    }
}
