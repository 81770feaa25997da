/*
 * Declares one member under the Wrapper attribute, with NonPublic and Instance binding flags, that
 * takes a message box's owner, text, caption, icon and buttons plus optional floating mode, close,
 * animation and options settings, and returns a FloatingContainer.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.ReflectionExtensions.Attributes;
namespace DevExpress.Xpf.Previews.Modules {
	[Wrapper]
	public interface IDXMessageBox {
		[BindingFlags(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)]
		FloatingContainer InitFloatingContainer(FrameworkElement owner, string messageBoxText, string caption, MessageBoxImage icon, MessageBoxButton button,
			FloatingMode desiredFloatingMode = FloatingMode.Window, bool showCloseButton = true, bool closeOnEscape = true, bool allowShowAnimation = true, MessageBoxOptions options = MessageBoxOptions.None);
	}
}
