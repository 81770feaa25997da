/*
 * Shows a rich edit control prefilled with a DOCX template that is read from this assembly's
 * embedded resources when the module is constructed.
 */
using DevExpress.XtraRichEdit;
using System.Reflection;
using DevExpress.Xpf.Previews.Modules;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class RichEditWithRibbon : PreviewModuleBase {
        public RichEditWithRibbon() {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns richEdit; the stream is read as Open
            // XML.
            richEdit.LoadDocument(
                Assembly.GetExecutingAssembly()
                .GetManifestResourceStream("DevExpress.Xpf.Previews.Data.RichEditTemplate.docx"),
                DocumentFormat.OpenXml);
        }
    }
}
