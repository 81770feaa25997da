// Stands in for the DevExpress WPF rich text editor, spreadsheet, PDF viewer and printing controls
// (DevExpress.Xpf.RichEdit, .Spreadsheet, .PdfViewer, .Printing and their DevExpress.Xtra*/Pdf engines) as far
// as 016 uses them; compile only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/richedit", "DevExpress.Xpf.RichEdit")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/spreadsheet", "DevExpress.Xpf.Spreadsheet")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/pdf", "DevExpress.Xpf.PdfViewer")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/printing", "DevExpress.Xpf.Printing")]

namespace DevExpress.XtraRichEdit {
    public enum DocumentFormat { Undefined, PlainText, Rtf, Html, OpenXml }
}

namespace DevExpress.XtraRichEdit.API.Native {
    public class DocumentPosition {
        internal DocumentPosition(int value) { ToInt = value; }
        internal int ToInt { get; }
    }
    public class DocumentRange {
    }
    public class Table { }
    public class TableCollection : List<Table> {
        /// <summary>
        /// The position and the row and column counts are ignored; the table added has no rows or
        /// cells, unlike DevExpress.
        /// </summary>
        public Table Create(DocumentPosition position, int rowCount, int columnCount) {
            var table = new Table();
            Add(table);
            return table;
        }
    }
    /// <summary>The document a rich edit control holds, kept as plain text.</summary>
    public class Document {
        /// <summary>
        /// Only inserted text is kept; no formatting, and nothing can read it back.
        /// </summary>
        readonly StringBuilder text = new StringBuilder();
        public TableCollection Tables { get; } = new TableCollection();
        public DocumentRange Selection { get; set; }
        public DocumentPosition CreatePosition(int start) { return new DocumentPosition(start); }
        public DocumentRange CreateRange(int start, int length) { return new DocumentRange(); }
        /// <summary>
        /// StringBuilder.Insert throws if the position lies past the end of the text, whereas the
        /// other range methods here ignore their arguments.
        /// </summary>
        public DocumentRange InsertText(DocumentPosition position, string value) {
            text.Insert(position.ToInt, value);
            return new DocumentRange();
        }
    }
}

namespace DevExpress.XtraRichEdit.Commands {
    public enum RichEditCommandId { ShowFontForm, ShowParagraphForm, ShowPageSetupForm, ShowEditStyleForm, ShowBorderShadingForm }
    public class RichEditCommand {
        readonly Action execute;
        public RichEditCommand(RichEditCommandId id, Action execute) { Id = id; this.execute = execute; }
        public RichEditCommandId Id { get; }
        public void Execute() { execute(); }
    }
}

namespace DevExpress.Xpf.RichEdit {
    public delegate void DialogClosedDelegate(bool? dialogResult);
    public class RichEditControl : Control {
        public DevExpress.XtraRichEdit.API.Native.Document Document { get; } = new DevExpress.XtraRichEdit.API.Native.Document();
        /// <summary>
        /// Apart from the null check, nothing is read or loaded, unlike DevExpress, which loads the
        /// document from the stream.
        /// </summary>
        public void LoadDocument(Stream stream, DevExpress.XtraRichEdit.DocumentFormat format) {
            if(stream == null) throw new ArgumentNullException(nameof(stream));
        }
        /// <summary>A command that shows the dialog its id names through ShowDialog.</summary>
        public DevExpress.XtraRichEdit.Commands.RichEditCommand CreateCommand(DevExpress.XtraRichEdit.Commands.RichEditCommandId id) {
            // Each command shows an empty UserControl in a modal window titled with the id's name,
            // not the font, paragraph or other dialog that DevExpress shows.
            return new DevExpress.XtraRichEdit.Commands.RichEditCommand(id, () => ShowDialog(new UserControl(), this, null, id.ToString(), true));
        }
        /// <summary>
        /// The root element is ignored and onDialogClosed is never called, so code that waits for
        /// the dialog result gets no callback.
        /// </summary>
        protected virtual void ShowDialog(UserControl form, FrameworkElement rootElement, DialogClosedDelegate onDialogClosed, string title, bool allowSizing) {
            new Window { Content = form, Title = title, ResizeMode = allowSizing ? ResizeMode.CanResize : ResizeMode.NoResize }.ShowDialog();
        }
    }
}

namespace DevExpress.Spreadsheet {
    public enum DocumentFormat { Undefined, Xlsx, Xls, Csv, OpenXml = Xlsx }
    public class CellRange {
        public object Value { get; set; }
    }
    public class PivotTableBehaviorOptions {
        public bool EnableFieldList { get; set; } = true;
    }
    public class PivotTable {
        public PivotTableBehaviorOptions Behavior { get; } = new PivotTableBehaviorOptions();
    }
    public class PivotTableCollection : List<PivotTable> {
        /// <summary>
        /// The source and location ranges are ignored.
        /// </summary>
        public PivotTable Add(CellRange sourceRange, CellRange location) {
            var table = new PivotTable();
            base.Add(table);
            return table;
        }
    }
    public class Worksheet {
        readonly Dictionary<string, CellRange> cells = new Dictionary<string, CellRange>();
        /// <summary>
        /// Any string becomes a key, and a cell is created the first time it is read; references
        /// are not parsed, so "A1:B2" and "A1" are unrelated, unlike DevExpress.
        /// </summary>
        public CellRange this[string reference] {
            get {
                CellRange range;
                if(!cells.TryGetValue(reference, out range)) cells[reference] = range = new CellRange();
                return range;
            }
        }
        public PivotTableCollection PivotTables { get; } = new PivotTableCollection();
        public CellRange Selection { get; set; }
    }
    public class WorksheetCollection : List<Worksheet> {
        public Worksheet ActiveWorksheet { get { if(Count == 0) Add(new Worksheet()); return this[0]; } }
    }
    public class Workbook {
        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();
    }
}

namespace DevExpress.XtraSpreadsheet.Forms {
    public enum FormatCellsFormInitialTabPage { Number, Alignment, Font, Border, Fill, Protection }
    public class FormatCellsFormProperties { }
}

namespace DevExpress.XtraSpreadsheet.Commands {
    public enum SpreadsheetCommandId { FormatCellsAlignment, NewConditionalFormattingRule, PageSetup, OptionsPivotTable }
    public class SpreadsheetCommand {
        public SpreadsheetCommand(DevExpress.Xpf.Spreadsheet.SpreadsheetControl control) { Control = control; }
        public DevExpress.Xpf.Spreadsheet.SpreadsheetControl Control { get; }
    }
    public class FormatCellsCommandBase : SpreadsheetCommand {
        public FormatCellsCommandBase(DevExpress.Xpf.Spreadsheet.SpreadsheetControl control) : base(control) { }
        protected DevExpress.XtraSpreadsheet.Forms.FormatCellsFormProperties GetFormatCellsFormProperties() { return new DevExpress.XtraSpreadsheet.Forms.FormatCellsFormProperties(); }
    }
    public class FormatCellsAlignmentCommand : FormatCellsCommandBase {
        public FormatCellsAlignmentCommand(DevExpress.Xpf.Spreadsheet.SpreadsheetControl control) : base(control) { }
    }
    public class NewConditionalFormattingRuleCommand : SpreadsheetCommand {
        public NewConditionalFormattingRuleCommand(DevExpress.Xpf.Spreadsheet.SpreadsheetControl control) : base(control) { }
        protected DevExpress.Xpf.Spreadsheet.Forms.NewConditionalFormattingRuleViewModel CreateViewModel() { return new DevExpress.Xpf.Spreadsheet.Forms.NewConditionalFormattingRuleViewModel(); }
    }
    public class ShowPageSetupCommand : SpreadsheetCommand {
        public ShowPageSetupCommand(DevExpress.Xpf.Spreadsheet.SpreadsheetControl control) : base(control) { }
        public DevExpress.Xpf.Spreadsheet.Forms.PageSetupViewModel CreateViewModel() { return new DevExpress.Xpf.Spreadsheet.Forms.PageSetupViewModel(); }
    }
    public class OptionsPivotTableCommand : SpreadsheetCommand {
        public OptionsPivotTableCommand(DevExpress.Xpf.Spreadsheet.SpreadsheetControl control) : base(control) { }
        protected DevExpress.Xpf.Spreadsheet.Forms.OptionsPivotTableViewModel CreateViewModel() { return new DevExpress.Xpf.Spreadsheet.Forms.OptionsPivotTableViewModel(); }
    }
}

namespace DevExpress.Xpf.Spreadsheet {
    using DevExpress.XtraSpreadsheet.Commands;
    public class SpreadsheetControl : Control {
        public DevExpress.Spreadsheet.Workbook Document { get; } = new DevExpress.Spreadsheet.Workbook();
        /// <summary>
        /// Apart from the null check, nothing is loaded; BeginUpdate and EndUpdate below also do
        /// nothing.
        /// </summary>
        public void LoadDocument(Stream stream, DevExpress.Spreadsheet.DocumentFormat format) {
            if(stream == null) throw new ArgumentNullException(nameof(stream));
        }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public SpreadsheetCommand CreateCommand(SpreadsheetCommandId id) {
            switch(id) {
                case SpreadsheetCommandId.FormatCellsAlignment: return new FormatCellsAlignmentCommand(this);
                case SpreadsheetCommandId.NewConditionalFormattingRule: return new NewConditionalFormattingRuleCommand(this);
                case SpreadsheetCommandId.PageSetup: return new ShowPageSetupCommand(this);
                default: return new OptionsPivotTableCommand(this);
            }
        }
    }
}

namespace DevExpress.Xpf.Spreadsheet.Forms {
    public class FormatCellsModel {
        public FormatCellsModel(DevExpress.Xpf.Spreadsheet.SpreadsheetControl control, DevExpress.XtraSpreadsheet.Forms.FormatCellsFormProperties properties, DevExpress.XtraSpreadsheet.Forms.FormatCellsFormInitialTabPage initialTabPage) { }
    }
    public class FormatCellsViewModel {
        public FormatCellsViewModel(FormatCellsModel model) { }
    }
    public class NewConditionalFormattingRuleViewModel { }
    public class PageSetupViewModel { }
    public class OptionsPivotTableViewModel { }
    public class FormatCellsControl : UserControl {
        public FormatCellsControl(FormatCellsViewModel viewModel) { DataContext = viewModel; }
    }
    public class NewEditConditionalFormattingRuleControl : UserControl {
        public NewEditConditionalFormattingRuleControl(NewConditionalFormattingRuleViewModel viewModel) { DataContext = viewModel; }
    }
    public class PageSetupControl : UserControl {
        public PageSetupControl(PageSetupViewModel viewModel) { DataContext = viewModel; }
    }
    public class OptionsPivotTableControl : UserControl {
        public OptionsPivotTableControl(OptionsPivotTableViewModel viewModel) { DataContext = viewModel; }
    }
}

namespace DevExpress.Pdf {
    public class PdfPrinterSettings { }
}

namespace DevExpress.Xpf.PdfViewer {
    public class PdfViewerControl : Control {
        /// <summary>
        /// DocumentLoaded fires on every change to DocumentSource, synchronously and with nothing
        /// loaded, unlike DevExpress, which raises it after a document has loaded.
        /// </summary>
        public static readonly DependencyProperty DocumentSourceProperty = DependencyProperty.Register(nameof(DocumentSource), typeof(object), typeof(PdfViewerControl),
            new PropertyMetadata(null, (d, e) => ((PdfViewerControl)d).DocumentLoaded?.Invoke(d, new RoutedEventArgs())));
        public object DocumentSource { get { return GetValue(DocumentSourceProperty); } set { SetValue(DocumentSourceProperty, value); } }
        public event RoutedEventHandler DocumentLoaded;
        public ICommand ShowFindTextCommand { get; } = new DevExpress.Mvvm.DelegateCommand(() => { });
        public int CurrentPageNumber { get; set; } = 1;
        public int MaxPrintingDpi { get; set; }
        internal DevExpress.Xpf.PdfViewer.Internal.PdfViewerBackend ViewerBackend { get; } = new DevExpress.Xpf.PdfViewer.Internal.PdfViewerBackend();
    }
}

namespace DevExpress.Xpf.PdfViewer.Internal {
    public class PdfViewerBackend { }
}

namespace DevExpress.Pdf.Drawing {
    public class DefaultPrintingBridge { }
}

namespace DevExpress.Xpf.PdfViewer.Helpers {
    public static class DXMessageBoxHelper {
        /// <summary>
        /// The owner is ignored, so the box is a standard WPF MessageBox.
        /// </summary>
        public static MessageBoxResult Show(FrameworkElement owner, string text, string caption, MessageBoxButton button, MessageBoxImage icon) {
            return MessageBox.Show(text, caption, button, icon);
        }
    }
    public class PdfPrintDialogViewModel {
        public PdfPrintDialogViewModel(DevExpress.Xpf.PdfViewer.Internal.PdfViewerBackend backend, DevExpress.Pdf.Drawing.DefaultPrintingBridge bridge, System.Drawing.Size pageSize,
            int currentPageNumber, int maxPrintingDpi, Func<string, bool> showMessage, DevExpress.Pdf.PdfPrinterSettings printerSettings) { }
    }
    public class PrintDialogViewModel {
        public PrintDialogViewModel(PdfPrintDialogViewModel printViewModel) { }
    }
}

namespace DevExpress.Xpf.Printing {
    public class CreateAreaEventArgs : EventArgs {
        public CreateAreaEventArgs(int detailIndex) { DetailIndex = detailIndex; }
        public int DetailIndex { get; }
        public object Data { get; set; }
    }
    /// <summary>A document built from data templates: a header, DetailCount details and a footer.</summary>
    public abstract class TemplatedLink {
        public DataTemplate ReportHeaderTemplate { get; set; }
        public DataTemplate DetailTemplate { get; set; }
        public DataTemplate ReportFooterTemplate { get; set; }
        public DataTemplate PageFooterTemplate { get; set; }
        public int DetailCount { get; set; }
        public string DocumentName { get; set; }
        public object ReportFooterData { get; set; }
        public event EventHandler<CreateAreaEventArgs> CreateDetail;
        readonly List<object> details = new List<object>();
        /// <summary>
        /// CreateDetail is raised for indexes 0 through DetailCount − 1 and its data is collected,
        /// but no templates are applied and no pages are produced, unlike DevExpress.
        /// </summary>
        public void CreateDocument() {
            details.Clear();
            for(int i = 0; i < DetailCount; i++) {
                var e = new CreateAreaEventArgs(i);
                CreateDetail?.Invoke(this, e);
                details.Add(e.Data);
            }
        }
    }
    public class SimpleLink : TemplatedLink { }
    public class DocumentPreviewControl : Control {
        public static readonly DependencyProperty DocumentSourceProperty = DependencyProperty.Register(nameof(DocumentSource), typeof(object), typeof(DocumentPreviewControl));
        public object DocumentSource { get { return GetValue(DocumentSourceProperty); } set { SetValue(DocumentSourceProperty, value); } }
    }
}
