/*
 * Base for grid previews that can be shown with or without lightweight templates: subclasses
 * supply a header and a bare module, and the sealed Header and Control properties decorate them
 * according to one flag.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Previews
{
    public abstract class GridPreviewBase : PreviewBase
    {
        public bool UseLightweightTemplates { get; set; } = true;
        protected abstract string GetHeader();

        protected abstract DataControlPreviewModuleBase GetControl();

        private string CreateHeader() {
            // For example, "Table View" with the flag false becomes "Table View (unoptimized)";
            // with true it is unchanged.
            return GetHeader() + (UseLightweightTemplates ? string.Empty : " (unoptimized)");
        }
        private UserControl CreateControl() {
            var control = GetControl();
            // Both settings follow the same flag: true gives All and Always, false gives None for
            // each.
            control.UseLightweightTemplates = UseLightweightTemplates ? DevExpress.Xpf.Grid.UseLightweightTemplates.All : DevExpress.Xpf.Grid.UseLightweightTemplates.None;
            control.UseCardLightweightTemplates = UseLightweightTemplates ? UseCardLightweightTemplates.Always : UseCardLightweightTemplates.None;
            return control; 
        }
        public sealed override string Header {
            get { return CreateHeader(); }
        }
        public sealed override UserControl Control {
            get { return CreateControl(); }
        }
    }
}
