/*
 * Loads two files embedded in the assembly: a Word document into the rich text editor and a PDF
 * into the preview control.
 */
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using System.Windows;
using DevExpress.XtraRichEdit;
using System.IO;
using System.Reflection;
using DevExpress.XtraRichEdit.Commands;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class OfficeControls : PreviewModuleBase {
        public OfficeControls() {
            this.InitializeComponent();
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Xpf.Previews.Data.RichEditTemplate.docx");
            richEdit.LoadDocument(stream, DocumentFormat.OpenXml);
            // The PDF is passed as the raw resource stream.
            preview.DocumentSource = Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Xpf.Previews.Data.Demo.pdf");
        }
    }
}
