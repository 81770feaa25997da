/*
 * Fills a rich edit control with a 2x2 table and ten digits, selects part of the text, and opens
 * the borders and shading form once the control loads.
 */
using DevExpress.XtraRichEdit;
using System.Windows;
using DevExpress.Xpf.Printing;
using System.Windows.Controls;
using DevExpress.XtraRichEdit.Commands;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class RichEditBordersAndShading : RichEditPreviewModuleBase {
        public RichEditBordersAndShading() {
            this.InitializeComponent();
            Document document = richEdit.Document;
            document.Tables.Create(document.CreatePosition(0), 2, 2);
            // The text is inserted at position 0 after the table, so it ends up ahead of the
            // table.
            document.InsertText(document.CreatePosition(0), "0123456789");
            // CreateRange takes a start and a length, so this selects the five characters 3
            // through 7, which are "34567".
            document.Selection = document.CreateRange(3, 5);
        }
        private void RichEditControl_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            ExecuteCommand(richEdit, RichEditCommandId.ShowBorderShadingForm);
        }
    }
}
