// Stands in for the DevExpress WPF editors, accordion, breadcrumb, badges, carousel, layout, navigation and
// Windows UI controls (DevExpress.Xpf.Editors, .Accordion, .Controls, .WindowsUI, …) as far as 016 uses them; compile only.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/editors", "DevExpress.Xpf.Editors.RangeControl")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/accordion", "DevExpress.Xpf.Accordion")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/controls", "DevExpress.Xpf.Controls")]
[assembly: XmlnsDefinition("http://schemas.devexpress.com/winfx/2008/xaml/windowsui", "DevExpress.Xpf.WindowsUI")]

namespace DevExpress.XtraEditors.DXErrorProvider {
    public enum ErrorType { None, Default, Information, Warning, Critical, User1, User2, User3, User4, User5, User6, User7, User8, User9 }
}

namespace DevExpress.Xpf.Editors {
    public class ValidationEventArgs : RoutedEventArgs {
        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
        public DevExpress.XtraEditors.DXErrorProvider.ErrorType ErrorType { get; set; }
    }
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
    public class BaseEdit : Control {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BaseEdit));
        public object EditValue { get { return GetValue(EditValueProperty); } set { SetValue(EditValueProperty, value); } }
        /// <summary>
        /// This stub never raises Validate, unlike DevExpress, where the editor raises it when its
        /// value is validated, so validation handlers never run here.
        /// </summary>
        public event ValidationEventHandler Validate;
    }
    public class TextEdit : BaseEdit { }
    public class PasswordBoxEdit : TextEdit { }
    public class ComboBoxEdit : BaseEdit { }
    public class ListBoxEdit : BaseEdit { }
    public class PopupBaseEdit : BaseEdit {
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(nameof(IsPopupOpen), typeof(bool), typeof(PopupBaseEdit));
        public bool IsPopupOpen { get { return (bool)GetValue(IsPopupOpenProperty); } set { SetValue(IsPopupOpenProperty, value); } }
    }
}

namespace DevExpress.Xpf.Editors.RangeControl {
    public enum LayoutChangedType { Data, Layout }
    public class LayoutChangedEventArgs : EventArgs {
        public LayoutChangedEventArgs(LayoutChangedType changeType, object start, object end) { }
    }
    public enum RangeControlClientRegionType { Nothing, ItemInterval, GroupInterval }
    public class RangeControlClientHitTestResult {
        public RangeControlClientHitTestResult(RangeControlClientRegionType regionType, object regionStart, object regionEnd) { }
    }
    /// <summary>What a range control asks of the visual it hosts.</summary>
    public interface IRangeControlClient {
        bool ConvergeThumbsOnZoomingOut { get; }
        bool GrayOutNonSelectedRange { get; }
        bool AllowThumbs { get; }
        bool SnapSelectionToGrid { get; }
        string FormatText(object value);
        double GetComparableValue(object realValue);
        object GetRealValue(double comparable);
        object GetSnappedValue(object value, bool isLeft);
        RangeControlClientHitTestResult HitTest(Point point);
        event EventHandler<LayoutChangedEventArgs> LayoutChanged;
        bool SetRange(object start, object end, Size viewportSize);
        bool SetSelectionRange(object selectionStart, object selectionEnd, Size viewportSize, bool isSnapped);
        bool SetVisibleRange(object visibleStart, object visibleEnd, Size viewportSize);
        void Invalidate(Size viewport);
    }
    public class RangeControl : ContentControl {
        public static readonly DependencyProperty SelectionRangeStartProperty = DependencyProperty.Register(nameof(SelectionRangeStart), typeof(object), typeof(RangeControl));
        public static readonly DependencyProperty SelectionRangeEndProperty = DependencyProperty.Register(nameof(SelectionRangeEnd), typeof(object), typeof(RangeControl));
        public object SelectionRangeStart { get { return GetValue(SelectionRangeStartProperty); } set { SetValue(SelectionRangeStartProperty, value); } }
        public object SelectionRangeEnd { get { return GetValue(SelectionRangeEndProperty); } set { SetValue(SelectionRangeEndProperty, value); } }
    }
}

namespace DevExpress.Xpf.Accordion {
    public class AccordionControl : ItemsControl {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(AccordionControl));
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        /// <summary>
        /// This stub expands nothing and only reports whether the item is non-null, unlike
        /// DevExpress, which expands the item in the control.
        /// </summary>
        public bool ExpandItem(object item) { return item != null; }
    }
    public class AccordionItem : HeaderedItemsControl { }
}

namespace DevExpress.Xpf.Controls {
    public class BreadcrumbControl : ItemsControl {
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(BreadcrumbControl));
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
    }
}

namespace DevExpress.Xpf.WindowsUI {
    public class WinUIMessageBox : ContentControl { }
    public class HamburgerSubMenuNavigationButton : ContentControl {
        public static readonly DependencyProperty RightContentProperty = DependencyProperty.Register(nameof(RightContent), typeof(object), typeof(HamburgerSubMenuNavigationButton));
        public static readonly DependencyProperty ShowInPreviewProperty = DependencyProperty.Register(nameof(ShowInPreview), typeof(bool), typeof(HamburgerSubMenuNavigationButton));
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(nameof(IsSelected), typeof(bool), typeof(HamburgerSubMenuNavigationButton));
        public object RightContent { get { return GetValue(RightContentProperty); } set { SetValue(RightContentProperty, value); } }
        public bool ShowInPreview { get { return (bool)GetValue(ShowInPreviewProperty); } set { SetValue(ShowInPreviewProperty, value); } }
        public bool IsSelected { get { return (bool)GetValue(IsSelectedProperty); } set { SetValue(IsSelectedProperty, value); } }
    }
}
