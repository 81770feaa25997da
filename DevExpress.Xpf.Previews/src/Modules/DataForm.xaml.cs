/*
 * Loads a Word document bundled inside the assembly into the rich text editor when the module is
 * created.
 */
using DevExpress.Data;
using DevExpress.Xpf.Editors;
using System.Windows;
using DevExpress.XtraRichEdit;
using System.Reflection;
using System.IO;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class DataForm : PreviewModuleBase {
        public DataForm() {
            this.InitializeComponent();
            // The resource is looked up by its full manifest name, so it must match the embedded
            // file's namespace and path.
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DevExpress.Xpf.Previews.Data.RichEditTemplate.docx");
            richEdit.LoadDocument(stream, DocumentFormat.OpenXml);
        }
    }
}
