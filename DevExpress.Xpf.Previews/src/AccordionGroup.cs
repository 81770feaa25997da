/*
 * Defines the Accordion preview group: its constructor registers three nested previews, and each
 * preview builds a fresh module control from the Modules namespace every time its Control property
 * is read. Registration order in the constructor is the order of the Previews list.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;

namespace DevExpress.Xpf.Previews
{
    internal class AccordionGroup : PreviewGroupBase
    {
        public AccordionGroup() {
            Previews.Add(new AccordionNormalModePreview());
            Previews.Add(new AccordionTreeViewModePreview());
            Previews.Add(new AccordionDesignerPreview());
        }

        public override string Header { get { return "Accordion"; } }

        /// <summary>
        /// The module types share these nested class names, so each getter spells out the full
        /// namespace; an unqualified name here would resolve to the nested wrapper class, which is
        /// not a UserControl.
        /// </summary>
        class AccordionDesignerPreview : PreviewBase
        {
            public override UserControl Control
            {
                get { return new DevExpress.Xpf.Previews.Modules.AccordionDesignerPreview(); }
            }
            public override string Header
            {
                get { return "*DesignerPreview"; }
            }
        }

        class AccordionNormalModePreview : PreviewBase
        {
            public override UserControl Control
            {
                get { return new DevExpress.Xpf.Previews.Modules.AccordionNormalModePreview(); }
            }
            public override string Header
            {
                get { return "Accordion Control"; }
            }
        }

        class AccordionTreeViewModePreview : PreviewBase
        {
            public override UserControl Control
            {
                get { return new DevExpress.Xpf.Previews.Modules.AccordionTreeViewModePreview(); }
            }
            public override string Header
            {
                get { return "Hierarchical Accordion"; }
            }
        }
    }
}
