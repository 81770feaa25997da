// Stands in for the DevExpress WPF bars and ribbon (DevExpress.Xpf.Bars, DevExpress.Xpf.Ribbon) as far as 016
// uses them; compile only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/bars", "DevExpress.Xpf.Bars")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/ribbon", "DevExpress.Xpf.Ribbon")]

namespace DevExpress.Xpf.Bars {
    public abstract class BarItem : FrameworkContentElement {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarItem));
        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
        /// <summary>
        /// This stub only stores Content and Command and never runs the command; a real bar item
        /// executes its Command when the user clicks it.
        /// </summary>
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
    }
    public class BarButtonItem : BarItem { }
    public class BarSplitButtonItem : BarButtonItem { }
    public class BarCheckItem : BarItem {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem));
        public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }
    }
    public class BarItemLinkSeparator : FrameworkContentElement { }
    [ContentProperty(nameof(Items))]
    public class Bar : FrameworkContentElement {
        public bool IsMainMenu { get; set; }
        public bool IsStatusBar { get; set; }
        public bool ShowDragWidget { get; set; }
        public bool ShowSizeGrip { get; set; }
        public bool AllowCustomizationMenu { get; set; }
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
    }
    public class BarContainerControl : Control {
        public ObservableCollection<Bar> Bars { get; } = new ObservableCollection<Bar>();
    }
    [ContentProperty(nameof(Items))]
    public abstract class ToolBarControlBase : Control {
        public static readonly DependencyProperty ShowBackgroundProperty = DependencyProperty.Register(nameof(ShowBackground), typeof(bool), typeof(ToolBarControlBase));
        public bool ShowBackground { get { return (bool)GetValue(ShowBackgroundProperty); } set { SetValue(ShowBackgroundProperty, value); } }
        public bool AllowCustomizationMenu { get; set; }
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
    }
    public class MainMenuControl : ToolBarControlBase { }
    public class ToolBarControl : ToolBarControlBase { }
    public class StatusBarControl : ToolBarControlBase { }
    /// <summary>Holds the bar items of a page; its Items are declared in markup.</summary>
    public class BarManager : ContentControl {
        public ObservableCollection<object> Items { get; } = new ObservableCollection<object>();
    }
    public interface ILinksHolder { }
    public class PopupMenu : FrameworkContentElement, ILinksHolder {
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
    }
    public class PopupMenuBarControl : Control {
        public static readonly DependencyProperty LinksHolderProperty = DependencyProperty.Register(nameof(LinksHolder), typeof(ILinksHolder), typeof(PopupMenuBarControl));
        public ILinksHolder LinksHolder { get { return (ILinksHolder)GetValue(LinksHolderProperty); } set { SetValue(LinksHolderProperty, value); } }
    }
    public class LightweightBarItemLinkControl : Control {
        public static bool StaticIsEnabled { get; set; } = true;
    }
}

namespace DevExpress.Xpf.Bars.Customization {
    public enum DragType { Move, Copy, DragDrop }
    public class BarItemDragElementContent : ContentControl {
        public BarItemDragElementContent(DevExpress.Xpf.Bars.BarItem item) { Content = item.Content; }
    }
    public static class BarDragProvider {
        public static readonly DependencyProperty DragTypeProperty = DependencyProperty.RegisterAttached("DragType", typeof(DragType), typeof(BarDragProvider));
        public static void SetDragType(DependencyObject element, DragType value) { element.SetValue(DragTypeProperty, value); }
    }
}

namespace DevExpress.Xpf.Bars.Native {
    public static class TreeHelper {
        static IEnumerable<DependencyObject> Descendants(DependencyObject root) {
            for(int i = 0; i < VisualTreeHelper.GetChildrenCount(root); i++) {
                var child = VisualTreeHelper.GetChild(root, i);
                yield return child;
                foreach(var d in Descendants(child)) yield return d;
            }
        }
        public static IEnumerable<T> GetChildren<T>(DependencyObject root, Func<T, bool> predicate) where T : DependencyObject {
            foreach(var d in Descendants(root))
                if(d is T t && (predicate == null || predicate(t))) yield return t;
        }
        public static T GetChild<T>(DependencyObject root, Func<T, bool> predicate) where T : DependencyObject {
            if(root == null) return null;
            foreach(var t in GetChildren(root, predicate)) return t;
            return null;
        }
        public static T GetParent<T>(DependencyObject element) where T : DependencyObject {
            for(var d = element == null ? null : VisualTreeHelper.GetParent(element); d != null; d = VisualTreeHelper.GetParent(d))
                if(d is T t) return t;
            return null;
        }
    }
}

namespace DevExpress.Xpf.Ribbon {
    public enum RibbonStyle { Office2007, Office2010, TabletOffice, OfficeSlim, Office2019 }
    [ContentProperty(nameof(Categories))]
    public class RibbonControl : Control {
        public static readonly DependencyProperty RibbonStyleProperty = DependencyProperty.Register(nameof(RibbonStyle), typeof(RibbonStyle), typeof(RibbonControl));
        public static readonly DependencyProperty AllowSimplifiedRibbonProperty = DependencyProperty.Register(nameof(AllowSimplifiedRibbon), typeof(bool), typeof(RibbonControl));
        public static readonly DependencyProperty IsSimplifiedProperty = DependencyProperty.Register(nameof(IsSimplified), typeof(bool), typeof(RibbonControl));
        public RibbonStyle RibbonStyle { get { return (RibbonStyle)GetValue(RibbonStyleProperty); } set { SetValue(RibbonStyleProperty, value); } }
        public bool AllowSimplifiedRibbon { get { return (bool)GetValue(AllowSimplifiedRibbonProperty); } set { SetValue(AllowSimplifiedRibbonProperty, value); } }
        /// <summary>
        /// IsSimplified is only stored here; in the real ribbon, setting it switches the control to
        /// its simplified single-row layout.
        /// </summary>
        public bool IsSimplified { get { return (bool)GetValue(IsSimplifiedProperty); } set { SetValue(IsSimplifiedProperty, value); } }
        public ObservableCollection<RibbonPageCategoryBase> Categories { get; } = new ObservableCollection<RibbonPageCategoryBase>();
    }
    [ContentProperty(nameof(Pages))]
    public abstract class RibbonPageCategoryBase : FrameworkContentElement {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPageCategoryBase));
        public object Caption { get { return GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public ObservableCollection<RibbonPage> Pages { get; } = new ObservableCollection<RibbonPage>();
    }
    public class RibbonDefaultPageCategory : RibbonPageCategoryBase { }
    [ContentProperty(nameof(Groups))]
    public class RibbonPage : FrameworkContentElement {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(object), typeof(RibbonPage));
        public object Caption { get { return GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public ObservableCollection<RibbonPageGroup> Groups { get; } = new ObservableCollection<RibbonPageGroup>();
    }
    [ContentProperty(nameof(Items))]
    public class RibbonPageGroup : FrameworkContentElement {
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(nameof(Caption), typeof(string), typeof(RibbonPageGroup));
        public string Caption { get { return (string)GetValue(CaptionProperty); } set { SetValue(CaptionProperty, value); } }
        public ObservableCollection<DevExpress.Xpf.Bars.BarItem> Items { get; } = new ObservableCollection<DevExpress.Xpf.Bars.BarItem>();
    }
    public class BarButtonGroup : DevExpress.Xpf.Bars.BarItem { }
    public class RibbonStatusBarControl : Control { }
    public class BackstageViewControl : ItemsControl { }
    public class BackstageItem : ContentControl {
        public static readonly DependencyProperty RibbonStyleProperty = DependencyProperty.Register(nameof(RibbonStyle), typeof(RibbonStyle), typeof(BackstageItem));
        public RibbonStyle RibbonStyle { get { return (RibbonStyle)GetValue(RibbonStyleProperty); } set { SetValue(RibbonStyleProperty, value); } }
    }
}
