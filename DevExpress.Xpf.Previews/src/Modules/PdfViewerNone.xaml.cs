/*
 * Loads the embedded demo PDF into the viewer and runs the viewer's ShowFindTextCommand once the
 * document has loaded.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Previews.Modules
{
    public partial class PdfViewerNone : PreviewModuleBase
    {
        public PdfViewerNone()
        {
            InitializeComponent();
            // The handler is attached before DocumentSource is assigned, so the load that this
            // assignment starts is not missed.
            preview.DocumentLoaded += (sender, args) => ((PdfViewerControl)sender).ShowFindTextCommand.Execute(null);
            this.preview.DocumentSource = Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Xpf.Previews.Data.Demo.pdf");
        }
    }
}
