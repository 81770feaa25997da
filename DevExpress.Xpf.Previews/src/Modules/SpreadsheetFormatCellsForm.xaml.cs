/*
 * Shows the spreadsheet Format Cells form, opened on its Alignment tab, embedded in the preview
 * next to a spreadsheet. The constructor puts the number 123 in A1. It then gets the form
 * properties from the alignment command and wraps them in a model, a view model and a control that
 * is added to Root.
 */
using System.Reflection;
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.XtraSpreadsheet.Forms;
using DevExpress.Xpf.Spreadsheet.Forms;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class SpreadsheetFormatCellsForm : PreviewModuleBase {
        public SpreadsheetFormatCellsForm() {
            InitializeComponent();
            InitializeSpreadsheet();
            InitializeFormatCellsControl();
        }
        void InitializeSpreadsheet() {
            spreadsheet.Document.Worksheets.ActiveWorksheet["A1"].Value = 123;
        }
        void InitializeFormatCellsControl() {
            var alignmentCommand = spreadsheet.CreateCommand(SpreadsheetCommandId.FormatCellsAlignment) as FormatCellsAlignmentCommand;
            if(alignmentCommand is null)
                return;
            // The properties getter is non-public and declared on the command's base type, so it
            // is found through reflection. If any step yields null, the method returns without
            // adding a control.
            var formatFormPropertiesMethodInfo = alignmentCommand.GetType().BaseType.GetMethod("GetFormatCellsFormProperties", BindingFlags.Instance | BindingFlags.NonPublic);
            if(formatFormPropertiesMethodInfo == null)
                return;
            var formatFormProperties = formatFormPropertiesMethodInfo.Invoke(alignmentCommand, null) as FormatCellsFormProperties;
            if(formatFormProperties is null)
                return;
            var model = new FormatCellsModel(spreadsheet, formatFormProperties, FormatCellsFormInitialTabPage.Alignment);
            var viewModel = new FormatCellsViewModel(model);
            var control = new FormatCellsControl(viewModel);
            Root.Children.Add(control);
        }
    }
}
