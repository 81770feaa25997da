/*
 * Builds the "Ribbon" group through PreviewGroupBase2's generic Add, which takes a module type, a
 * header and, in some calls, a RibbonStyle and two flags. Unlike the other groups, it declares
 * entries by type instead of adding preview instances, so a new entry needs only another Add line.
 * The constructor registers the ribbon control variants first, then the application menu,
 * backstage, gallery and window previews, and last three designer modules.
 */
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Previews.Modules;

namespace DevExpress.Xpf.Previews {
    class RibbonGroup : PreviewGroupBase2 {
        public RibbonGroup() {
            // Each control variant pairs a module type with a style; the two boolean arguments are
            // true only for the two Simplified mode entries.
            Add<RibbonControlPreviewModule>("Ribbon Control", RibbonStyle.Office2010, false, false);
            Add<RibbonControlPreviewModuleLightweight>("Ribbon Control Lightweight", RibbonStyle.Office2010, false, false);
            Add<RibbonControlPreviewModule>("Ribbon Control (Simplified mode)", RibbonStyle.Office2019, true, true);
            Add<RibbonControlPreviewModuleLightweight>("Ribbon Control Lightweight (Simplified mode)", RibbonStyle.Office2019, true, true);
            Add<RibbonControlPreviewModule>("Ribbon Control (Office 2019 Style)", RibbonStyle.Office2019, false, false);
            Add<RibbonControlPreviewModule>("Ribbon Control (Office 2007 Style)", RibbonStyle.Office2007, false, false);
            Add<RibbonControlPreviewModule>("Ribbon Control (Tablet Style)", RibbonStyle.TabletOffice, false, false);
            Add<RibbonControlPreviewModule>("Ribbon Control (Slim Style)", RibbonStyle.TabletOffice, false, false);

            Add<RibbonApplicationMenuDesignerPreviewModule>("Application Menu");
            Add<BackstageViewPreviewModule>("Backstage View");
            Add<GalleryDesignerPreviewModule>("DropDown Gallery");
            Add<DXRibbonWindowDesignerPreviewModule>("Ribbon Window", RibbonStyle.Office2010);
            Add<DXRibbonWindowDesignerPreviewModule>("Ribbon Window (Office 2019 Style)", RibbonStyle.Office2019);
            Add<DXRibbonWindowDesignerPreviewModule>("Ribbon Window (Office 2007 Style)", RibbonStyle.Office2007);
            Add<DXRibbonWindowDesignerPreviewModule>("Ribbon Window (Tablet Style)", RibbonStyle.TabletOffice);
            Add<DXRibbonWindowDesignerPreviewModule>("Ribbon Window (Slim Style)", RibbonStyle.TabletOffice);

            // These three headers are the module type names with an asterisk in front.
            Add<MergedRibbonsDesignerPreviewModule>("*MergedRibbonsDesignerPreviewModule");
            Add<RibbonDesignerPreviewModule>("*RibbonDesignerPreviewModule");
            Add<RibbonTabletOfficeDesignerPreviewModule>("*RibbonTabletOfficeDesignerPreviewModule");
        }
        public override string Header { get { return "Ribbon"; } }
    }
}
