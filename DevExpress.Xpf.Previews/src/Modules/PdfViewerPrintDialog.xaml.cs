/*
 * Loads the embedded demo PDF and, once it has loaded, builds a print dialog view model for it.
 * The view model is placed into a content control on the view. The print view model is built from
 * the viewer's non-public backend, its current page number and its maximum printing DPI.
 */
using System.Drawing;
using System.Reflection;
using System.Windows;
using DevExpress.Data.Platform.Compatibility;
using DevExpress.Pdf.Drawing;
using DevExpress.Pdf.Drawing.Helpers;
using DevExpress.Xpf.PdfViewer;
using DevExpress.Xpf.PdfViewer.Helpers;
using DevExpress.Xpf.PdfViewer.Internal;

namespace DevExpress.Xpf.Previews.Modules
{
    public partial class PdfViewerPrintDialog : PreviewModuleBase
    {
        public PdfViewerPrintDialog()
        {
            InitializeComponent();
            pdfViewer.DocumentLoaded += pdfViewer_DocumentLoaded;
            this.pdfViewer.DocumentSource = Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Xpf.Previews.Data.Demo.pdf");
        }

        void pdfViewer_DocumentLoaded(object sender, RoutedEventArgs e) {
            var viewModel = new PrintDialogViewModel(CreatePrintViewModel("Print", new DevExpress.Pdf.PdfPrinterSettings()));
            contentControl.Content = viewModel;
        }

        PdfPrintDialogViewModel CreatePrintViewModel(string title, DevExpress.Pdf.PdfPrinterSettings printerSettings) {
            // ViewerBackend is a non-public instance property, so it is read through reflection.
            // If the property is absent, GetProperty returns null and the chained GetValue call
            // throws.
            PdfViewerBackend viewerBackend = (PdfViewerBackend)pdfViewer.GetType().GetProperty("ViewerBackend", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pdfViewer, null);
            
            // The confirmation callback shows an OK/Cancel question box captioned with the given
            // title, and returns true only when OK is chosen.
            return new PdfPrintDialogViewModel(viewerBackend, new DefaultPrintingBridge(), new System.Drawing.Size(427, 518), pdfViewer.CurrentPageNumber
                , pdfViewer.MaxPrintingDpi, msg => DXMessageBoxHelper.Show(this, msg, title, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK, printerSettings
            );
        }
    }
}
