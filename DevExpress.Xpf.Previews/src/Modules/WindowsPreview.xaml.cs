/*
 * Embeds a live top-level window inside a preview module. On Loaded it builds the window kind
 * chosen by the WindowsPreviews value, shows it at 500 by 300 without a taskbar entry, and hosts
 * its native handle in stackPanel through a WindowHwndHost. While the module is loaded,
 * allowCloseWindow is false and OnWindowClosing cancels any close; Unloaded sets it true, closes
 * the window and removes the host. Mouse handlers turn the window's active appearance on when it
 * is clicked and off on a mouse-up in the surrounding BackgroundPanel.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using System.Windows.Interop;
using System.Windows.Controls;
using DevExpress.Xpf.Bars.Native;
using DevExpress.Xpf.Core.Native;
using System.Windows.Media;
using System.ComponentModel;
using DevExpress.Xpf.Core.ReflectionExtensions;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class WindowsPreview : PreviewModuleBase {
		/// <summary>
		/// Template part names of the caption buttons whose commands RemoveButtonsCommand clears,
		/// so clicking them in the preview runs no command.
		/// </summary>
		List<string> buttons = new List<string>() { "PART_CloseButton", "PART_Maximize", "PART_Minimize" };
		/// <summary>
		/// Read by OnWindowClosing: while it is false, every close request is canceled. It starts
		/// true, Loaded sets it false and Unloaded sets it true again.
		/// </summary>
		bool allowCloseWindow = true;
		public WindowsPreview() {
			InitializeComponent();
		}
		Window Window { get; set; }
		WindowsPreviews WindowsPreviews { get; set; }
		WindowHwndHost host;
		/// <summary>
		/// Stores which window kind to show and hooks Loaded and Unloaded, which show and close the
		/// window; the parameterless constructor hooks neither.
		/// </summary>
		public WindowsPreview(WindowsPreviews windowsPreviews)
			: this() {
			this.WindowsPreviews = windowsPreviews;
			SubscribeEvents();
		}
		void SubscribeEvents() {
			this.Loaded += OnWindowsPreviewLoaded;
			this.Unloaded += OnWindowsPreviewUnloaded;
		}
		void OnWindowsPreviewUnloaded(object sender, RoutedEventArgs e) {
			// The flag must be true before Close, otherwise OnWindowClosing cancels the close and
			// the window stays open.
			allowCloseWindow = true;
			if(Window != null) Window.Close();
			if(host != null) stackPanel.Children.Remove(host);
		}
		void OnWindowsPreviewLoaded(object sender, RoutedEventArgs e) {
			allowCloseWindow = false;
			ShowWindowAsContent(this.WindowsPreviews);
		}
		void ShowWindowAsContent(WindowsPreviews windowsPreviews) {
			// Each case passes a factory to ShowWindow; a value with no case creates nothing and
			// leaves Window as it was.
			switch(windowsPreviews) {
				case WindowsPreviews.DXWindow: ShowWindow(() => CreateDXWindow()); break;
				case WindowsPreviews.DXTabbedWindow: ShowWindow(() => CreateDXTabbedWindow()); break;
				case WindowsPreviews.DXMessageBox: ShowWindow(() => CreateDXMessageBox()); break;
				case WindowsPreviews.ThemedWindowNormal: ShowWindow(() => CreateThemedWindow(WindowKind.Normal)); break;
				case WindowsPreviews.ThemedWindowTabbed: ShowWindow(() => CreateThemedWindow(WindowKind.Tabbed)); break;
				case WindowsPreviews.ThemedWindowRibbon: ShowWindow(() => CreateThemedWindow(WindowKind.Ribbon)); break;
				case WindowsPreviews.ThemedWindowBackButton: ShowWindow(() => CreateThemedWindow(WindowKind.Normal, showBackButton: true)); break;
				case WindowsPreviews.ThemedMessageBox: ShowWindow(() => CreateThemedMessageBox()); break;
			}
		}
		void ShowWindow(Func<Window> createWindow) {
			Window = createWindow();
			Window.Width = 500;
			Window.Height = 300;
			Window.Closing += OnWindowClosing;
			Window.ShowActivated = true;
			Window.ShowInTaskbar = false;
			Window.MouseDown += OnWindowMouseDown;
			Window.Name = "PART_PreviewWindow";
			// Show has to come before the handle lookup below, because a Window has no HwndSource
			// until it is shown and FromVisual would return null.
			Window.Show();
			var backgroundPanel = TreeHelper.GetParent<BackgroundPanel>(this);
			if(backgroundPanel != null) {
				backgroundPanel.MouseUp += OnPanelMouseUp;
			}
			// Runs after Show, so the template holding the caption buttons is in the visual tree
			// to search.
			RemoveButtonsCommand();
			IntPtr handle = (PresentationSource.FromVisual(Window) as HwndSource).Handle;
			host = new WindowHwndHost(handle) { Name = "PART_HwndHost" };
			stackPanel.Children.Add(host);
		}
		void OnPanelMouseUp(object sender, MouseButtonEventArgs e) {
			// Finds the embedded host by name inside the panel, then its window through the
			// HwndSource root visual. It clears the active look on that window and, for a
			// WindowContentHolder, on its container too.
			var windowHwndHost = TreeHelper.GetChild<WindowHwndHost>(sender as BackgroundPanel, x => { return x.Name == "PART_HwndHost"; });
			var hwndSource = HwndSource.FromHwnd(windowHwndHost.Handle);
			var window = hwndSource.RootVisual as Window;
			if(window is WindowContentHolder)
				WindowButtonHelper.SetIsActiveAppearance((window as WindowContentHolder).Container, false);
			WindowButtonHelper.SetIsActiveAppearance(window, false);
		}
		void OnWindowMouseDown(object sender, MouseButtonEventArgs e) {
			// Marks the clicked window, and the container of a WindowContentHolder, as active in
			// appearance; OnPanelMouseUp undoes this.
			if(sender is WindowContentHolder)
				WindowButtonHelper.SetIsActiveAppearance((sender as WindowContentHolder).Container, true);
			WindowButtonHelper.SetIsActiveAppearance(sender as Window, true);
		}
		void OnWindowClosing(object sender, CancelEventArgs e) {
			e.Cancel = !allowCloseWindow;
		}
		void RemoveButtonsCommand() {
			foreach(var buttonString in buttons) {
				// Looks for a HeaderItemControl with the matching name anywhere under the window;
				// names with no match are skipped.
				var button = TreeHelper.GetChild<HeaderItemControl>(Window, x => { return ((FrameworkElement)x).Name == buttonString; });
				if(button != null) {
					button.Command = null;
				}
			}
		}
		Window CreateDXMessageBox() {
			var messageBox = new PreviewDXMessageBox();
			// Reaches the message box through an IDXMessageBox wrapper to get its floating
			// container. The container is set closed, non-modal and without transparency before
			// its Window is returned.
			var wrapper = messageBox.Wrap<IDXMessageBox>();
			var container = wrapper.InitFloatingContainer(this, "Message", "Caption", MessageBoxImage.Asterisk, MessageBoxButton.OKCancel) as FloatingWindowContainer;
			container.IsOpen = false;
			container.ShowModal = false;
			container.DeactivateOnClose = false;
			container.Window.AllowsTransparency = false;
			Window = container.Window;
			System.Windows.Input.Mouse.Capture(null);
			return Window;
		}
		Window CreateThemedMessageBox() {
			// The image is a red circle of radius 24 centred at (24, 24), so it fills a 48 by 48
			// square; Cancel and Ok dialog buttons are added after it.
			Window = new ThemedMessageBoxWindow() {
				Title = "ThemedMessageBox",
				Text = "ThemedMessageBox text",
				Image = new DrawingImage(new GeometryDrawing(Brushes.Red, null, new EllipseGeometry(new System.Windows.Point(24, 24), 24, 24))),
			};
			(Window as ThemedWindow).DialogButtons.Add(new ThemedWindowDialogButton() { Content = "Cancel" });
			(Window as ThemedWindow).DialogButtons.Add(new ThemedWindowDialogButton() { Content = "Ok" });
			return Window;
		}
		Window CreateThemedWindow(WindowKind windowKind, bool showBackButton = false) {
			Window = new ThemedWindow() { ShowBackButton = showBackButton };
			(Window as ThemedWindow).HeaderItemsSource = CreateHeaderItems();
			// Only Normal, Tabbed and Ribbon set the kind, title and content; any other kind
			// leaves the defaults.
			switch(windowKind) {
				case WindowKind.Normal:
					(Window as ThemedWindow).WindowKind = WindowKind.Normal;
					Window.Title = "Themed Window";
					Window.Content = CreateWindowContent();
					break;
				case WindowKind.Tabbed:
					(Window as ThemedWindow).WindowKind = WindowKind.Tabbed;
					Window.Title = "Themed Tabbed Window";
					Window.Content = CreateTabControlWithTabs(2);
					break;
				case WindowKind.Ribbon:
					(Window as ThemedWindow).WindowKind = WindowKind.Ribbon;
					Window.Title = "Themed Ribbon Window";
					Window.Content = CreateRibbonContent();
					break;
			}
			return Window;
		}
		static List<string> CreateHeaderItems() {
			return new List<string>() { "first", "second", "third" };
		}
		Window CreateDXWindow() {
			Window = new PreviewDXWindow() {
				Title = "DXWindow",
			};
			(Window as PreviewDXWindow).BorderEffect = BorderEffect.None;
			Window.Content = CreateWindowContent();
			return Window;
		}
		Window CreateDXTabbedWindow() {
			Window = new PreviewDXTabbedWindow() {
				Title = "DXTabbedWindow",
			};
			(Window as PreviewDXTabbedWindow).BorderEffect = BorderEffect.None;
			Window.Content = CreateTabControlWithTabs(5);
			return Window;
		}
		/// <summary>
		/// Adds tabsCount items headed by their zero-based index, so 2 gives tab0 and tab1.
		/// </summary>
		DXTabControl CreateTabControlWithTabs(int tabsCount) {
			DXTabControl tabControl = new DXTabControl();
			for(int i = 0; i < tabsCount; i++)
				tabControl.Items.Add(new DXTabItem() { Header = "tab" + i.ToString() });
			return tabControl;
		}
		DevExpress.Xpf.Ribbon.RibbonControl CreateRibbonContent() {
			var ribbonControl = new DevExpress.Xpf.Ribbon.RibbonControl();
			var pageCategory = new DevExpress.Xpf.Ribbon.RibbonDefaultPageCategory() { Caption = "RibbonCategory" };
			pageCategory.Pages.Add(new DevExpress.Xpf.Ribbon.RibbonPage() { Caption = "RibbonPage" });
			ribbonControl.Categories.Add(pageCategory);
			return ribbonControl;
		}
		/// <summary>
		/// Returns null, so the DXWindow and normal themed window previews show no content.
		/// </summary>
		ContentControl CreateWindowContent() {
			return null;
		}
	}
}
