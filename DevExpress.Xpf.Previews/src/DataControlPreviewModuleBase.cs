using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Previews {
    /// <summary>
    /// A grid preview module whose template mode GridPreviewBase sets before showing it.
    /// </summary>
    public class DataControlPreviewModuleBase : PreviewModuleBase {
        public UseLightweightTemplates UseLightweightTemplates { get; set; } = UseLightweightTemplates.All;
        public UseCardLightweightTemplates UseCardLightweightTemplates { get; set; } = UseCardLightweightTemplates.Always;
    }
}
