/*
 * Loads the embedded Demo.pdf resource stream from the executing assembly into the viewer, after
 * InitializeComponent has created that viewer.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Previews.Modules
{
    public partial class PdfViewerBars : PreviewModuleBase
    {
        public PdfViewerBars()
        {
            InitializeComponent();
            this.preview.DocumentSource = Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Xpf.Previews.Data.Demo.pdf");
        }
    }
}
