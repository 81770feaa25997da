// Stands in for the DevExpress WPF core assemblies (DevExpress.Xpf.Core, DevExpress.Mvvm, DevExpress.Images,
// the theme editor interop) as far as 016 uses them; compile only: WPF does not run under Mono.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/core", "DevExpress.Xpf.Core")]

namespace DevExpress.Xpf.Core.ThemeEditor.Interop {
    /// <summary>One preview the theme editor shows: a header and the control it displays.</summary>
    public interface IPreview {
        string Header { get; }
        UserControl Control { get; }
    }
    public interface IPreviewGroup {
        string Header { get; }
        List<IPreview> Previews { get; }
    }
    /// <summary>What the theme editor loads from a previews assembly: the groups it lists.</summary>
    public interface IPreviewManager {
        List<IPreviewGroup> Groups { get; }
    }
}

namespace DevExpress.Images {
    public static class ImagesAssemblyLoader {
        public static void Load() { }
    }
    public class DXImageServicesImp { }
}

namespace DevExpress.Mvvm {
    public abstract class BindableBase : System.ComponentModel.INotifyPropertyChanged {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        static string NameOf<T>(Expression<Func<T>> expression) { return ((MemberExpression)expression.Body).Member.Name; }
        protected T GetProperty<T>(Expression<Func<T>> expression) {
            object value;
            return values.TryGetValue(NameOf(expression), out value) ? (T)value : default(T);
        }
        protected bool SetProperty<T>(Expression<Func<T>> expression, T value) {
            string name = NameOf(expression);
            if(Equals(GetProperty(expression), value)) return false;
            values[name] = value;
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            return true;
        }
    }
    public abstract class ViewModelBase : BindableBase { }
    public class DelegateCommand : ICommand {
        readonly Action execute;
        public DelegateCommand(Action execute) { this.execute = execute; }
        /// <summary>
        /// Handlers added here are dropped, so CanExecuteChanged never fires and CanExecute is
        /// always true; the real command also re-queries its state through the WPF CommandManager.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) { return true; }
        public void Execute(object parameter) { execute(); }
    }
    public struct TimeSpanRange {
        public TimeSpanRange(TimeSpan start, TimeSpan end) { Start = start; End = end; }
        public TimeSpan Start { get; }
        public TimeSpan End { get; }
    }
    public class DXSplashScreenViewModel : ViewModelBase {
        public string Title { get { return GetProperty(() => Title); } set { SetProperty(() => Title, value); } }
        public string Subtitle { get { return GetProperty(() => Subtitle); } set { SetProperty(() => Subtitle, value); } }
        public string Status { get { return GetProperty(() => Status); } set { SetProperty(() => Status, value); } }
        public string Copyright { get { return GetProperty(() => Copyright); } set { SetProperty(() => Copyright, value); } }
        public Uri Logo { get { return GetProperty(() => Logo); } set { SetProperty(() => Logo, value); } }
    }
    public static class AssemblyInfo {
        public const string Version = "22.1";
    }
}

namespace DevExpress.Mvvm.Native {
    public static class EmptyArray<T> {
        public static readonly T[] Instance = new T[0];
    }
    public static class DelegateCommandFactory {
        public static ICommand Create(Action execute) { return new DevExpress.Mvvm.DelegateCommand(execute); }
    }
}

namespace DevExpress.Mvvm.POCO {
    public static class ViewModelSource {
        /// <summary>
        /// Just compiles and runs the constructor expression, giving an instance of T itself; the
        /// real ViewModelSource builds a runtime subclass of T that adds change notification for
        /// virtual properties and commands for public methods.
        /// </summary>
        public static T Create<T>(Expression<Func<T>> constructorExpression) { return constructorExpression.Compile()(); }
    }
}


namespace DevExpress.Mvvm.DataAnnotations {
    public class MetadataBuilder<T> {
        /// <summary>
        /// Records nothing: the property expression is ignored and each call returns a fresh
        /// builder whose data-type calls are no-ops, whereas the real builder stores metadata that
        /// editors read.
        /// </summary>
        public PropertyMetadataBuilder Property<TProperty>(Expression<Func<T, TProperty>> propertyExpression) { return new PropertyMetadataBuilder(); }
    }
    public class PropertyMetadataBuilder {
        public PropertyMetadataBuilder PasswordDataType() { return this; }
        public PropertyMetadataBuilder MultilineTextDataType() { return this; }
    }
}

namespace DevExpress.Xpf {
    public static class ThemeManager {
        public static string ActualApplicationThemeName { get; set; }
    }
}

namespace DevExpress.Xpf.Core {
    public class ThemedWindow : Window {
        public static readonly DependencyProperty ShowBackButtonProperty = DependencyProperty.Register(nameof(ShowBackButton), typeof(bool), typeof(ThemedWindow));
        public static readonly DependencyProperty WindowKindProperty = DependencyProperty.Register(nameof(WindowKind), typeof(WindowKind), typeof(ThemedWindow));
        public static readonly DependencyProperty HeaderItemsSourceProperty = DependencyProperty.Register(nameof(HeaderItemsSource), typeof(System.Collections.IEnumerable), typeof(ThemedWindow));
        public bool ShowBackButton { get { return (bool)GetValue(ShowBackButtonProperty); } set { SetValue(ShowBackButtonProperty, value); } }
        public WindowKind WindowKind { get { return (WindowKind)GetValue(WindowKindProperty); } set { SetValue(WindowKindProperty, value); } }
        public System.Collections.IEnumerable HeaderItemsSource { get { return (System.Collections.IEnumerable)GetValue(HeaderItemsSourceProperty); } set { SetValue(HeaderItemsSourceProperty, value); } }
        public ObservableCollection<ThemedWindowDialogButton> DialogButtons { get; } = new ObservableCollection<ThemedWindowDialogButton>();
    }
    public enum WindowKind { Normal, Tabbed, Ribbon }
    public class ThemedWindowDialogButton : Button { }
    public class ThemedMessageBoxWindow : ThemedWindow {
        public string Text { get; set; }
        public ImageSource Image { get; set; }
    }
    public enum BorderEffect { None, Default }
    public class DXWindow : Window {
        public BorderEffect BorderEffect { get; set; }
        protected virtual void OnClose() { Close(); }
        protected virtual void OnMaximize() { WindowState = WindowState.Maximized; }
        protected virtual void OnMinimize() { WindowState = WindowState.Minimized; }
    }
    public class DXTabbedWindow : DXWindow { }
    public class DXMessageBox : Control {
        protected virtual void DoButtonClick(Button button) { }
        internal FloatingContainer InitFloatingContainer(FrameworkElement owner, string messageBoxText, string caption, MessageBoxImage icon, MessageBoxButton button,
            FloatingMode desiredFloatingMode, bool showCloseButton, bool closeOnEscape, bool allowShowAnimation, MessageBoxOptions options) {
            return new FloatingWindowContainer { Window = new Window { Title = caption, Content = messageBoxText } };
        }
    }
    public enum FloatingMode { Window, Adorner, Popup }
    public class FloatingContainer : Control { }
    public class FloatingWindowContainer : FloatingContainer {
        public bool IsOpen { get; set; }
        public bool ShowModal { get; set; }
        public bool DeactivateOnClose { get; set; }
        public Window Window { get; set; }
    }
    public class WaitIndicator : ContentControl {
        public static readonly DependencyProperty DeferedVisibilityProperty = DependencyProperty.Register(nameof(DeferedVisibility), typeof(bool), typeof(WaitIndicator));
        public bool DeferedVisibility { get { return (bool)GetValue(DeferedVisibilityProperty); } set { SetValue(DeferedVisibilityProperty, value); } }
    }
    public class DXSplashScreenService {
        Window window;
        public DataTemplate ViewTemplate { get; set; }
        public void ShowSplashScreen() {
            window = new Window { Content = ViewTemplate?.LoadContent(), WindowStyle = WindowStyle.None, SizeToContent = SizeToContent.WidthAndHeight };
            window.Show();
        }
        public void HideSplashScreen() { window?.Close(); }
    }
    public class Theme {
        string name;
        /// <summary>
        /// Any name gives a new theme here; the real FindTheme returns null for a name that matches
        /// no known theme.
        /// </summary>
        public static Theme FindTheme(string name) { return new Theme { name = name }; }
    }
    public class WindowHwndHost : System.Windows.Interop.HwndHost {
        readonly IntPtr handle;
        public WindowHwndHost(IntPtr handle) { this.handle = handle; }
        protected override System.Runtime.InteropServices.HandleRef BuildWindowCore(System.Runtime.InteropServices.HandleRef hwndParent) { return new System.Runtime.InteropServices.HandleRef(this, handle); }
        protected override void DestroyWindowCore(System.Runtime.InteropServices.HandleRef hwnd) { }
    }
    public class WindowContentHolder : Window {
        public Window Container { get; set; }
    }
    public static class WindowButtonHelper {
        public static readonly DependencyProperty IsActiveAppearanceProperty = DependencyProperty.RegisterAttached("IsActiveAppearance", typeof(bool), typeof(WindowButtonHelper));
        public static void SetIsActiveAppearance(DependencyObject element, bool value) { element?.SetValue(IsActiveAppearanceProperty, value); }
    }
    public class HeaderItemControl : Button { }
    public class BackgroundPanel : ContentControl { }
    public class DXTabControl : ItemsControl { }
    public class DXTabItem : HeaderedContentControl { }
    public enum HeaderLocation { None, Left, Top, Right, Bottom }
    public enum HeaderOrientation { Default, Horizontal, Vertical }
    public enum NewButtonShowMode { NoWhere, InHeaderArea, InTabPanel, InHeaderAreaAndTabPanel }
    public enum HideButtonShowMode { NoWhere, InAllTabs, InActiveTab, InHeaderArea, InAllTabsAndHeaderArea, InActiveTabAndHeaderArea }
    public enum ScrollButtonShowMode { Never, Always, AutoHideBothButtons, AutoHideEachButton }
    public class SvgViewModel {
        public static void InitializeReference<T>() where T : new() { }
    }
}

namespace DevExpress.Xpf.Core.DragAndDrop {
    public class Thumb : System.Windows.Controls.Primitives.Thumb { }
}

namespace DevExpress.Xpf.Core.Native {
    public static class WpfSvgRenderer {
        public static ImageSource CreateImageSource(Uri uri, double? width, double? height, object palette, object state, object size, bool usePalette, bool autoSize = false) {
            // Size, palette, state and autoSize are ignored and the file is loaded as a bitmap;
            // the real renderer draws the SVG vector image at the requested size.
            return new System.Windows.Media.Imaging.BitmapImage(uri);
        }
    }
    public static class LayoutHelper {
        public static FrameworkElement FindElement(FrameworkElement root, Func<FrameworkElement, bool> predicate) {
            if(root == null) return null;
            if(predicate(root)) return root;
            for(int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++) {
                var found = FindElement(VisualTreeHelper.GetChild(root, i) as FrameworkElement, predicate);
                if(found != null) return found;
            }
            return null;
        }
        public static FrameworkElement FindElementByName(FrameworkElement root, string name) { return FindElement(root, e => e.Name == name); }
    }
    public class SplashScreenWindow : Window { }
    public class ThemedSplashScreen : SplashScreenWindow { }
    public class FluentSplashScreen : SplashScreenWindow { }
    public class WaitIndicatorSplashScreen : SplashScreenWindow { }
    public static class DoubleExtensions {
        public static double Round(this double value) { return Math.Round(value); }
        public static bool AreClose(this double value1, double value2) { return Math.Abs(value1 - value2) < 1e-10; }
    }
}

namespace DevExpress.Xpf.Core.ReflectionExtensions {
    public static class ReflectionHelperExtensions {
        /// <summary>Returns a TWrapper whose calls go to the same-named (also non-public) methods of the object.</summary>
        public static TWrapper Wrap<TWrapper>(this object obj) {
            return (TWrapper)new WrapProxy(typeof(TWrapper), obj).GetTransparentProxy();
        }
        class WrapProxy : System.Runtime.Remoting.Proxies.RealProxy {
            readonly object target;
            public WrapProxy(Type type, object target) : base(type) { this.target = target; }
            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg) {
                var call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
                var flags = call.MethodBase.GetCustomAttributes(typeof(Attributes.BindingFlagsAttribute), false).OfType<Attributes.BindingFlagsAttribute>().FirstOrDefault()?.Flags
                    ?? System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance;
                var method = target.GetType().GetMethod(call.MethodName, flags);
                object result = method?.Invoke(target, call.Args);
                return new System.Runtime.Remoting.Messaging.ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}

namespace DevExpress.Xpf.Core.ReflectionExtensions.Attributes {
    [AttributeUsage(AttributeTargets.Interface)]
    public class WrapperAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class BindingFlagsAttribute : Attribute {
        public BindingFlagsAttribute(System.Reflection.BindingFlags flags) { Flags = flags; }
        public System.Reflection.BindingFlags Flags { get; }
    }
}
