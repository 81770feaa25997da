/*
 * Adds three check items to the grid's column and column-header menus that switch the table view's
 * compact filter element mode between filter popup, filter menu and interchangeable. The handler
 * runs each time a menu opens and builds the items fresh, and each item's command writes the same
 * mode that its checked state reads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridCompactModePreview : PreviewModuleBase {
        public GridCompactModePreview() {
            InitializeComponent();
        }
        private void view_ShowGridMenu(object sender, GridMenuEventArgs e) {
            TableView view = sender as TableView;
            // A menu with no type, or of any other type, gets no extra items.
            if (e.MenuType.HasValue) {
                switch (e.MenuType.Value) {
                    case GridMenuType.Column:
                    case GridMenuType.ColumnHeader:
                        // The separator sets the added choices apart from the menu's built-in
                        // items.
                        e.Customizations.Add(new BarItemLinkSeparator());

                        // IsChecked is computed when the menu opens, so after a choice the next
                        // menu shows it checked; the command lambda captures this view.
                        e.Customizations.Add(new BarCheckItem() {
                            Name = "listFilterItem",
                            Content = "Filter List",
                            IsChecked = view.CompactFilterElementShowMode == CompactFilterElementShowMode.FilterPopup,
                            Command = DelegateCommandFactory.Create(() => {
                                view.CompactFilterElementShowMode = CompactFilterElementShowMode.FilterPopup;
                            })
                        });
                        e.Customizations.Add(new BarCheckItem() {
                            Name = "menuFilterItem",
                            Content = "Filter Menu",
                            IsChecked = view.CompactFilterElementShowMode == CompactFilterElementShowMode.FilterMenu,
                            Command = DelegateCommandFactory.Create(() => {
                                view.CompactFilterElementShowMode = CompactFilterElementShowMode.FilterMenu;
                            })
                        });
                        e.Customizations.Add(new BarCheckItem() {
                            Name = "mergeFilterItem",
                            Content = "Filter Merge",
                            IsChecked = view.CompactFilterElementShowMode == CompactFilterElementShowMode.Interchangeable,
                            Command = DelegateCommandFactory.Create(() => {
                                view.CompactFilterElementShowMode = CompactFilterElementShowMode.Interchangeable;
                            })
                        });
                        // Both cases share one block, so both menu types get the same items.
                        break;
                }
            }
        }
    }
}
