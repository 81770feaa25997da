/*
 * Displays two static copies of a themed splash screen in the preview rather than a splash window.
 * On Loaded, the root panel is cleared and given two elements from CreateSplashscreenContent. Only
 * the second shows a logo, and only it gets a 30-unit top margin.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.LayoutControl;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class ThemedSplashScreenPreview : PreviewModuleBase {
        public ThemedSplashScreenPreview() {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e) {
            root.Children.Clear();
            root.Children.Add(CreateSplashscreenContent(dxIcon: false, addMargin: false));
            root.Children.Add(CreateSplashscreenContent(dxIcon: true, addMargin: true));
        }

        UIElement CreateSplashscreenContent(bool dxIcon, bool addMargin) {
            var splash = new ThemedSplashScreen();
            if(!splash.IsInitialized) {
                splash.BeginInit();
                splash.EndInit();
            }
            // The splash's content is taken out and given the splash's resources and minimum size,
            // so it keeps the splash's look outside the window.
            var content = (FrameworkElement)splash.Content;
            splash.Content = null;
            content.Resources = splash.Resources;
            content.MinWidth = splash.MinWidth;
            content.MinHeight = splash.MinHeight;
            var source = new DXSplashScreenViewModel {
                Title = "When Only the Best Will Do",
                Subtitle = "DevExpress WPF Controls",
                Status = "Loading...",
                Copyright = $"Copyright. 1998 - {DateTime.Today.Year}\nSample Vendor Inc.",
            };
            if(dxIcon) {
                source.Logo = new Uri("pack://application:,,,/DevExpress.Xpf.Previews.v22.1;component/Data/Logo.svg");
            }
            content.DataContext = source;
            // No border wraps the content here, unlike in the fluent variant, so the margin is set
            // on the content itself.
            if(addMargin) {
                content.Margin = new Thickness(0, 30, 0, 0);
            }
            try {
                splash.Close();
            }
            catch {
            }
            return content;
        }
    }
}
