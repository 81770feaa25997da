/*
 * Displays two static copies of a fluent splash screen inside the preview instead of opening a
 * splash window. On Loaded, the root panel is cleared and refilled with two elements built by
 * CreateSplashscreenContent, the second with a logo and a top gap. Each call takes the content out
 * of a fresh splash and binds it to sample text.
 */
using System;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.LayoutControl;
using System.Windows;
using System.Windows.Controls;
using Border = System.Windows.Controls.Border;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class FluentSplashScreenPreview : PreviewModuleBase {
        public FluentSplashScreenPreview() {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e) {
            // Loaded can fire again when the module re-enters a visual tree, so clearing first
            // keeps the panel at two splash copies.
            root.Children.Clear();
            root.Children.Add(CreateSplashscreenContent(dxIcon: false, addMargin: false));
            root.Children.Add(CreateSplashscreenContent(dxIcon: true, addMargin: true));
        }

        UIElement CreateSplashscreenContent(bool dxIcon, bool addMargin) {
            var splash = new FluentSplashScreen();
            // Completes initialization if the splash has not been initialized yet, so its Content
            // and resources exist before they are taken.
            if(!splash.IsInitialized) {
                splash.BeginInit();
                splash.EndInit();
            }
            var content = (FrameworkElement)splash.Content;
            // Detaching the content from the splash lets the border below become its parent,
            // because an element can have only one logical parent.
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
            var border = new Border {
                Child = content,
                Background = splash.Background,
            };
            if(addMargin) {
                border.Margin = new Thickness(0, 30, 0, 0);
            }
            try {
                splash.Close();
            }
            catch {
            }
            return border;
        }
    }
}
