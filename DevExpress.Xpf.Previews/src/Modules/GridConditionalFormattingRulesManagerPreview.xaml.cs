/*
 * Builds the conditional formatting rules manager's view model when the grid loads and binds it to
 * the manager view. The view model starts out tied to the grid's first column through a dialog
 * context that wraps that column.
 */
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;
using DevExpress.Xpf.Core.ConditionalFormatting.Native;
using DevExpress.Xpf.Core.ConditionalFormattingManager;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridConditionalFormattingRulesManagerPreview: PreviewModuleBase {
        IDialogContext Context(ColumnBase column) {
            return new DataControlDialogContext(column);
        }

        public GridConditionalFormattingRulesManagerPreview() {
            InitializeComponent();
        }

        private void GridControl_Loaded(object sender, RoutedEventArgs e) {
            GridControl grid = sender as GridControl;
            if (grid == null) return;

            // First throws if the grid has no columns.
            ManagerViewModel viewModel = ManagerViewModel.Factory.Invoke(Context(grid.Columns.First()));
            conditionalFormattingManagerView.DataContext = viewModel;
        }
    }
}
