/*
 * Code-behind for several ribbon preview modules that build their content from XAML and then
 * adjust it. On Loaded, three of the modules pass their status bars to RibbonTreeHelper.Patch.
 * Patch walks the rendered visual tree and attaches a handler to each element of an exact thumb
 * type. That handler marks the left-button preview press as handled. The patching waits for Loaded
 * because the visual tree only has those children once the controls are rendered.
 */
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Ribbon;
using System.Windows.Media;
using System.Windows;
using DevExpress.Xpf.Bars;
 using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class RibbonControlPreviewModule : PreviewModuleBase {
        public RibbonControlPreviewModule() {
            // This static switch is turned off before InitializeComponent, so it already applies
            // when the XAML creates the bar links; being static, it stays off for later instances
            // too.
            LightweightBarItemLinkControl.StaticIsEnabled = false;
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(DXRibbon2010_Loaded);
        }

        public RibbonControlPreviewModule(RibbonStyle ribbonStyle, bool allowSimplifiedRibbon, bool isSimplified)
            : this() {
            ribbonControl1.RibbonStyle = ribbonStyle;
            ribbonControl1.AllowSimplifiedRibbon = allowSimplifiedRibbon;
            ribbonControl1.IsSimplified = isSimplified;
        }

        void DXRibbon2010_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            RibbonTreeHelper.Patch(ribbonStatusBar1, typeof(Thumb));
        }
    }

    public partial class RibbonApplicationMenuDesignerPreviewModule : PreviewModuleBase {
        public RibbonApplicationMenuDesignerPreviewModule() {
            InitializeComponent();
        }
    }

    public partial class RibbonDesignerPreviewModule : PreviewModuleBase {
        public RibbonDesignerPreviewModule() {
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(DXRibbon_Loaded);
        }

        void DXRibbon_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            RibbonTreeHelper.Patch(ribbonStatusBar1, typeof(Thumb));
            RibbonTreeHelper.Patch(ribbonStatusBar2, typeof(Thumb));
        }

        void Thumb_DragStarted(object sender, DragStartedEventArgs e) {
        }

        void Thumb_DragCompleted(object sender, DragCompletedEventArgs e) {
        }

        void Thumb_DragDelta(object sender, DragDeltaEventArgs e) {
            // Width follows the drag but never drops below 10; for example, an ActualWidth of 300
            // with a change of -295 gives 5, which is raised to 10.
            MainView.Width = System.Math.Max(10, MainView.ActualWidth + e.HorizontalChange);
        }
    }

    /// <summary>
    /// Finds elements of one exact type anywhere below a root and hooks their left-button preview
    /// press.
    /// </summary>
    class RibbonTreeHelper {
        public static void Patch(DependencyObject root, System.Type targetType) {
            // Recurses depth-first, descending into each child before testing it, so nested
            // matches at any depth are patched. The test is exact type equality, so subclasses of
            // targetType are skipped.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++) {
                System.Windows.DependencyObject child = VisualTreeHelper.GetChild(root, i);
                Patch(child, targetType);
                if (child.GetType() == targetType)
                    PatchCore(child);
            }
        }
        static void PatchCore(DependencyObject thumb) {
            // The cast is safe for the types passed here, since both thumb types are
            // FrameworkElements.
            FrameworkElement ee = (FrameworkElement)thumb;
            ee.PreviewMouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(Thumb_PreviewMouseLeftButtonDown);
        }
        static void Thumb_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // Marking the tunneling preview event handled stops ordinary mouse-down handlers
            // further along the route from running for this press.
            e.Handled = true;
        }
    }

    public partial class RibbonTabletOfficeDesignerPreviewModule : PreviewModuleBase {
        public RibbonTabletOfficeDesignerPreviewModule() {
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(OnLoaded);
            // Only BackstageItem entries get the tablet style; other item types in the collection
            // are left unchanged.
            for(int i = 0; i < backstageView.Items.Count; i++) {
                BackstageItem item = backstageView.Items[i] as BackstageItem;
                if(item != null) {
                    item.RibbonStyle = RibbonStyle.TabletOffice;
                }
            }
        }

        void OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
            // This call matches the drag-and-drop Thumb type, not the primitives Thumb used by the
            // other modules.
            RibbonTreeHelper.Patch(ribbonStatusBar1, typeof(DevExpress.Xpf.Core.DragAndDrop.Thumb));
        }
    }
}
