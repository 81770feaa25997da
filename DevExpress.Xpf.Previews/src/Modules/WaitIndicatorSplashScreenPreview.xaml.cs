/*
 * Displays a static copy of the wait indicator splash screen in the preview. On Loaded, the root
 * panel is cleared and given one element built from a fresh splash. That element is the splash's
 * detached content, given the splash's resources and minimum size and bound to a view model that
 * holds only a status text. The splash is closed afterwards.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.LayoutControl;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class WaitIndicatorSplashScreenPreview : PreviewModuleBase {
        public WaitIndicatorSplashScreenPreview() {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e) {
            root.Children.Clear();
            root.Children.Add(CreateSplashscreenContent());
        }

        UIElement CreateSplashscreenContent() {
            var splash = new WaitIndicatorSplashScreen();
            if(!splash.IsInitialized) {
                splash.BeginInit();
                splash.EndInit();
            }
            var content = (FrameworkElement)splash.Content;
            splash.Content = null;
            content.Resources = splash.Resources;
            content.MinWidth = splash.MinWidth;
            content.MinHeight = splash.MinHeight;
            var source = new DXSplashScreenViewModel {
                Status = "Loading...",
            };
            content.DataContext = source;
            try {
                splash.Close();
            }
            catch {
            }
            return content;
        }
    }
}
