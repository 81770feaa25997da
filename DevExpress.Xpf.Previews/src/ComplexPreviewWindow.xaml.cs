/*
 * Hosts the Complex group's previews in a themed window and shows a wait-indicator splash screen
 * while the window is built. The constructor shows the splash, hooks Loaded to hide it, then loads
 * the XAML. It then sets a ViewModel that wraps each preview and selects the first one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Core.ThemeManager;

namespace DevExpress.Xpf.Previews;

public partial class ComplexPreviewWindow : ThemedWindow {
    public ComplexPreviewWindow() {
        // Shown before InitializeComponent, so it covers XAML loading and ViewModel setup.
        var service = new DXSplashScreenService() { ViewTemplate = CreateSplashScreenView() };
        service.ShowSplashScreen();
        // Hidden on Loaded, after the window's content has been laid out.
        this.Loaded += (s, e) => service.HideSplashScreen();
        InitializeComponent();
        DataContext = new ViewModel();
    }
    private DataTemplate CreateSplashScreenView() {
        // Builds the splash content as a single centered WaitIndicator.
        var elementFactory = new FrameworkElementFactory(typeof(WaitIndicator));
        elementFactory.SetValue(WaitIndicator.DeferedVisibilityProperty, true);
        elementFactory.SetValue(WaitIndicator.VerticalAlignmentProperty, VerticalAlignment.Center);
        elementFactory.SetValue(WaitIndicator.HorizontalAlignmentProperty, HorizontalAlignment.Center);
        return new DataTemplate { VisualTree = elementFactory };
    }
}

public class ViewModel : ViewModelBase {
    public ViewModel() {
        this.Previews = new ComplexGroup().Previews.Select(x => new PreviewViewModel(x)).ToList();
        // This is null when the group is empty.
        SelectedPreview = this.Previews.FirstOrDefault();
    }
    public PreviewViewModel SelectedPreview {
        get { return GetProperty(() => SelectedPreview); }
        // Null is ignored, so once a preview is selected the selection cannot be cleared.
        set { if(value != null) SetProperty(() => SelectedPreview, value); }
    }
    public List<PreviewViewModel> Previews { get; private set; }
}

public class PreviewViewModel {
    public PreviewViewModel(DevExpress.Xpf.Core.ThemeEditor.Interop.IPreview preview) {
        this.Preview = preview;
    }
    IPreview Preview { get; set; }
    public string Header { get { return Preview.Header; } }
    /// <summary>
    /// Forwards every read to the wrapped preview; the previews shown here build a new control each
    /// time.
    /// </summary>
    public UserControl Control { get { return Preview.Control; } }
}
