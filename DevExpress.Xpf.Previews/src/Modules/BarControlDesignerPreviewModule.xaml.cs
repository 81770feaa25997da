/*
 * Builds a bar showcase in code after the XAML loads. A vertical panel with a 30-unit margin
 * stacks a main menu, a toolbar and a status bar, each holding one button, above a bar container
 * with three bars of ten buttons each. The panel is added to host. Two checkbox handlers turn
 * ShowBackground on or off for every ToolBarControlBase found under this module.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Bars.Native;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class BarControlDesignerPreviewModule : PreviewModuleBase {
        public BarControlDesignerPreviewModule() {
            InitializeComponent();
            InitializeTheme();
        }
        /// <summary>
        /// Children are added in this order, so the main menu is on top and the bar container is at
        /// the bottom.
        /// </summary>
        void InitializeTheme() {
            var panel = new System.Windows.Controls.StackPanel() {
                Margin = new System.Windows.Thickness(30),
            };
            panel.Children.Add(InitializeToolbar<MainMenuControl>());
            panel.Children.Add(InitializeToolbar<ToolBarControl>());
            panel.Children.Add(InitializeToolbar<StatusBarControl>());
            panel.Children.Add(InitializeBarContainer());
            host.Children.Add(panel);
        }

        /// <summary>
        /// The container is 100 units wide and holds a main-menu bar, a plain bar and a status-bar
        /// bar. All three show drag widgets and size grips and allow the customization menu.
        /// </summary>
        BarContainerControl InitializeBarContainer() {
            var container = new BarContainerControl() { Margin = new System.Windows.Thickness(5) };
            var main = new Bar() { IsMainMenu = true, ShowDragWidget = true, ShowSizeGrip = true, AllowCustomizationMenu = true };
            var normal = new Bar() { ShowDragWidget = true, ShowSizeGrip = true, AllowCustomizationMenu = true };
            var status = new Bar() { IsStatusBar = true, ShowDragWidget = true, ShowSizeGrip = true, AllowCustomizationMenu = true };
            container.Bars.Add(main);
            container.Bars.Add(normal);
            container.Bars.Add(status);
            container.Width = 100;
            // Each pass adds one button to each bar, so after ten passes every bar holds ten
            // "Hello" buttons.
            for(int i = 0; i < 10; i++) {
                main.Items.Add(new BarButtonItem() { Content = "Hello" });
                normal.Items.Add(new BarButtonItem() { Content = "Hello" });
                status.Items.Add(new BarButtonItem() { Content = "Hello" });
            }

            return container;
        }

        /// <summary>
        /// The new() constraint lets this one method create MainMenuControl, ToolBarControl or
        /// StatusBarControl. Each is returned as the base type with its background shown and a
        /// single button.
        /// </summary>
        ToolBarControlBase InitializeToolbar<TToolbar>() where TToolbar : ToolBarControlBase, new() {
            var control = new TToolbar() {
                ShowBackground = true,
                AllowCustomizationMenu = true,
            };
            control.Items.Add(new BarButtonItem() { Content = "Hello" });
            return control;
        }

        /// <summary>
        /// Sets ShowBackground on each ToolBarControlBase that TreeHelper.GetChildren returns for
        /// this module; the Unchecked handler below clears it.
        /// </summary>
        void CheckBox_Checked(object sender, System.Windows.RoutedEventArgs e) {
            foreach(var item in TreeHelper.GetChildren<ToolBarControlBase>(this, null))
                item.ShowBackground = true;
        }
        void CheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e) {
            foreach(var item in TreeHelper.GetChildren<ToolBarControlBase>(this, null))
                item.ShowBackground = false;
        }
    }
}
