/*
 * Defines the Docking preview group and seven namespace-level wrappers, each mapping a header to a
 * module of the same name in the Modules namespace. The constructor adds one instance of each
 * wrapper, so the list order follows the calls below. Each wrapper's Control getter constructs a
 * new module on every read and holds no state between calls.
 */
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;
using DevExpress.Xpf.Core.ThemeEditor.Interop;

namespace DevExpress.Xpf.Previews
{
    internal class DockingGroup : PreviewGroupBase
    {
        public DockingGroup() {
            // Order here sets list order: main, light view, auto-hidden panels, MDI, dock hints,
            // then the two entries whose headers start with an asterisk.
            Previews.Add(new DockingMainPreview());
            Previews.Add(new DockingLightViewPreview());
            Previews.Add(new DockingAutoHiddenPanelsPreview());
            Previews.Add(new DockingMDIPreview());
            Previews.Add(new DockingDockHintsPreview());
            Previews.Add(new DockingDocumentSelectorPreview());
            Previews.Add(new DockingLayoutPreview());
        }

        public override string Header
        {
            get { return "Docking"; }
        }

    }

    class DockingMainPreview : PreviewBase
    {
        /// <summary>
        /// The wrapper class has the same simple name as the module type, so the fully qualified
        /// name is needed; unqualified, it would refer back to this wrapper, which is not a
        /// UserControl.
        /// </summary>
        public override UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.DockingMainPreview(); }
        }
        public override string Header
        {
            get { return "Main Preview"; }
        }
    }

    class DockingLightViewPreview : PreviewBase
    {
        public override UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.DockingLightViewPreview(); }
        }
        public override string Header
        {
            get { return "Light View"; }
        }
    }

    class DockingAutoHiddenPanelsPreview : PreviewBase
    {
        public override UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.DockingAutoHiddenPanelsPreview(); }
        }
        public override string Header
        {
            get { return "Auto-Hidden Panels"; }
        }
    }

    class DockingMDIPreview : PreviewBase
    {
        public override UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.DockingMDIPreview(); }
        }
        public override string Header
        {
            get { return "MDI Panels"; }
        }
    }

    class DockingDockHintsPreview : PreviewBase
    {
        public override UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.DockingDockHintsPreview(); }
        }
        public override string Header
        {
            get { return "Dock Hints"; }
        }
    }

    class DockingDocumentSelectorPreview : PreviewBase
    {
        public override UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.DockingDocumentSelectorPreview(); }
        }
        public override string Header
        {
            // The leading asterisk is part of the returned header text and is passed on unchanged.
            get { return "*DocumentSelector"; }
        }
    }

    class DockingLayoutPreview : PreviewBase
    {
        public override UserControl Control
        {
            get { return new DevExpress.Xpf.Previews.Modules.DockingLayoutPreview(); }
        }
        public override string Header
        {
            get { return "*DockingLayout"; }
        }
    }
}
