/*
 * Embeds the new conditional formatting rule form in the preview. Its view model comes from the
 * spreadsheet's rule command, through that command's non-public CreateViewModel method invoked by
 * reflection.
 */
using System.Reflection;
using DevExpress.XtraSpreadsheet.Commands;
using DevExpress.Xpf.Spreadsheet;
using DevExpress.XtraSpreadsheet.Forms;
using DevExpress.Xpf.Spreadsheet.Forms;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class SpreadsheetNewFormattingRuleForm : PreviewModuleBase {
        public SpreadsheetNewFormattingRuleForm() {
            InitializeComponent();
            InitializeNewFormattingRuleControl();
        }
        void InitializeNewFormattingRuleControl() {
            var newFormattingCommand = spreadsheet.CreateCommand(SpreadsheetCommandId.NewConditionalFormattingRule) as NewConditionalFormattingRuleCommand;
            // If the command, the method or the view model cannot be obtained, the method returns
            // early and Root gets no form.
            if(newFormattingCommand is null)
                return;
            var createViewModelMethod = newFormattingCommand.GetType().GetMethod("CreateViewModel", BindingFlags.Instance | BindingFlags.NonPublic);
            if(createViewModelMethod == null)
                return;
            var viewModel = createViewModelMethod.Invoke(newFormattingCommand, null) as NewConditionalFormattingRuleViewModel;
            if(viewModel is null)
                return;
            var control = new NewEditConditionalFormattingRuleControl(viewModel);
            Root.Children.Add(control);
        }
    }
}
