/*
 * Wraps the flip view module as a titled preview entry.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews;
class FlipViewPreview : PreviewBase {
    public override string Header { get { return "Flip View"; } }
    /// <summary>
    /// Fully qualified because the bare name would resolve to this class.
    /// </summary>
    public override UserControl Control { get { return new DevExpress.Xpf.Previews.Modules.FlipViewPreview(); } }
}
