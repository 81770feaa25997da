/*
 * Embeds the PivotTable Options form in the preview against a small sample pivot table. The
 * constructor first writes four region names to A1:A4. It creates a pivot table at C2 from that
 * range and selects C2, where the table sits. It then gets the view model from the options
 * command's non-public CreateViewModel method through reflection and adds the control to Root.
 */
using System.Reflection;
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.XtraSpreadsheet.Forms;
using DevExpress.Xpf.Spreadsheet.Forms;
using DevExpress.Xpf.Spreadsheet;
using DevExpress.Spreadsheet;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class SpreadsheetPivotTableOptionsForm : PreviewModuleBase {
        public SpreadsheetPivotTableOptionsForm() {
            InitializeComponent();
            InitializeSpreadsheet();
            InitializePivotTableOptionsControl();
        }
        void InitializeSpreadsheet() {
            // BeginUpdate and EndUpdate batch the sheet edits. The finally block makes EndUpdate
            // run even if a step throws, so updates are not left suspended.
            spreadsheet.BeginUpdate();
            try {
                Worksheet worksheet = spreadsheet.Document.Worksheets.ActiveWorksheet;
                worksheet["A1"].Value = "Northeast";
                worksheet["A2"].Value = "Midwest";
                worksheet["A3"].Value = "South";
                worksheet["A4"].Value = "West";
                CellRange cells = worksheet["C2"];
                PivotTable pivotTable = worksheet.PivotTables.Add(worksheet["A1:A4"], cells);
                pivotTable.Behavior.EnableFieldList = false;
                worksheet.Selection = cells;
            } finally {
                spreadsheet.EndUpdate();
            }
        }
        void InitializePivotTableOptionsControl() {
            var pivotTableCommand = spreadsheet.CreateCommand(SpreadsheetCommandId.OptionsPivotTable) as OptionsPivotTableCommand;
            // Returns without a form if the command, the method or the view model cannot be
            // obtained.
            if(pivotTableCommand is null)
                return;
            var createViewModelMethod = pivotTableCommand.GetType().GetMethod("CreateViewModel", BindingFlags.Instance | BindingFlags.NonPublic);
            if(createViewModelMethod == null)
                return;
            var viewModel = createViewModelMethod.Invoke(pivotTableCommand, null) as OptionsPivotTableViewModel;
            if(viewModel is null)
                return;
            var control = new OptionsPivotTableControl(viewModel);
            Root.Children.Add(control);
        }
    }
}
