/*
 * Groups five PDF viewer previews (ribbon, bars, bare control, print dialog and comments viewer),
 * added in that order. Each entry returns its header as a literal and builds a new module view on
 * every Control read. The full UserControl name is used because System.Windows.Controls is not
 * imported.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.Previews.Modules;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Previews;
class PdfViewerGroup : PreviewGroupBase
{
    public PdfViewerGroup()
    {
        // The ribbon variant is added first although its class is declared second, so it heads the
        // list.
        Previews.Add(new PdfViewerRibbonPreview());
        Previews.Add(new PdfViewerBarsPreview());
        Previews.Add(new PdfViewerNonePreview());
        Previews.Add(new PdfViewerDialogPreview());
        Previews.Add(new PdfCommentsViewerPreview());
    }
    public override string Header { get { return "PdfViewer"; } }
}

class PdfViewerBarsPreview : PreviewBase
{
    public override string Header { get { return "PdfViewer with Bars"; } }
    public override System.Windows.Controls.UserControl Control { get { return new PdfViewerBars(); } }
}

class PdfViewerRibbonPreview : PreviewBase
{
    public override string Header { get { return "PdfViewer with Ribbon"; } }
    public override System.Windows.Controls.UserControl Control { get { return new PdfViewerRibbon(); } }
}

class PdfViewerNonePreview : PreviewBase
{
    public override string Header { get { return "PdfViewer Control"; } }
    /// <summary>
    /// The bare control variant, built from the PdfViewerNone module.
    /// </summary>
    public override System.Windows.Controls.UserControl Control { get { return new PdfViewerNone(); } }
}

class PdfViewerDialogPreview : PreviewBase
{
    public override string Header { get { return "Print Dialog"; } }
    /// <summary>
    /// The print dialog entry, built from PdfViewerPrintDialog.
    /// </summary>
    public override System.Windows.Controls.UserControl Control { get { return new PdfViewerPrintDialog(); } }
}

class PdfCommentsViewerPreview : PreviewBase
{
    public override string Header { get { return "Comments Viewer"; } }
    /// <summary>
    /// Added last, so it ends the group's list.
    /// </summary>
    public override System.Windows.Controls.UserControl Control { get { return new PdfCommentsViewer(); } }
}
