/*
 * Defines the Diagram group, whose constructor registers a single preview; that preview returns a
 * new DiagramControl module instance each time its Control property is read, keeping no state
 * between reads.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;

namespace DevExpress.Xpf.Previews
{
    internal class DiagramGroup : PreviewGroupBase
    {
        public DiagramGroup() {
            Previews.Add(new DiagramControlPreview());
        }

        public override string Header { get { return "Diagram"; } }
    }

    class DiagramControlPreview : PreviewBase
    {
        public override string Header
        {
            get { return "Diagram Designer"; }
        }
        public override UserControl Control
        {
            get { return new DiagramControl(); }
        }

    }
}
