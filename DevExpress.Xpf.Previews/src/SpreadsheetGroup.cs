/*
 * Groups six spreadsheet previews under one header: the control with a ribbon, the bare control,
 * and then four dialog previews. Each entry returns a literal header and creates a new module view
 * on every Control read. The Add order below is the list order.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Spreadsheet;
using System.Windows.Controls;
using DevExpress.Xpf.Previews.Modules;

namespace DevExpress.Xpf.Previews;

class SpreadsheetGroup : PreviewGroupBase {
    public SpreadsheetGroup() {
        // The ribbon variant comes first; the four dialogs follow in the same order as their class
        // declarations.
        Previews.Add(new SpreadsheetWithRibbonPreview());
        Previews.Add(new EmptySpreadsheetPreview());
        Previews.Add(new SpreadsheetFormatCellsFormPreview());
        Previews.Add(new SpreadsheetPageSetupFormPreview());
        Previews.Add(new SpreadsheetNewFormattingRuleFormPreview());
        Previews.Add(new SpreadsheetPivotTableOptionsFormPreview());
    }
    public override string Header { get { return "Spreadsheet"; } }
}

class SpreadsheetWithRibbonPreview : PreviewBase {
    public override string Header { get { return "Spreadsheet with Ribbon"; } }
    /// <summary>
    /// UserControl is fully qualified even though System.Windows.Controls is imported; both forms
    /// name the same type.
    /// </summary>
    public override System.Windows.Controls.UserControl Control { get { return new SpreadsheetWithRibbon(); } }
}

class EmptySpreadsheetPreview : PreviewBase {
    public override string Header { get { return "Spreadsheet Control"; } }
    public override System.Windows.Controls.UserControl Control { get { return new EmptySpreadsheet(); } }
}

class SpreadsheetFormatCellsFormPreview : PreviewBase {
    public override string Header => "Format Cells Dialog";
    /// <summary>
    /// These expression-bodied members behave like the block getters above and return a new form on
    /// every read.
    /// </summary>
    public override System.Windows.Controls.UserControl Control => new SpreadsheetFormatCellsForm();
}

class SpreadsheetPageSetupFormPreview : PreviewBase {
    public override string Header => "Page Setup Dialog";
    public override System.Windows.Controls.UserControl Control => new SpreadsheetPageSetupForm();
}

class SpreadsheetNewFormattingRuleFormPreview : PreviewBase {
    public override string Header => "New Formatting Rule Dialog";
    public override System.Windows.Controls.UserControl Control => new SpreadsheetNewFormattingRuleForm();
}

class SpreadsheetPivotTableOptionsFormPreview : PreviewBase {
    public override string Header => "Pivot Table Options Dialog";
    /// <summary>
    /// The last entry in the group.
    /// </summary>
    public override System.Windows.Controls.UserControl Control => new SpreadsheetPivotTableOptionsForm();
}
