/*
 * Lists eight window preview kinds, numbered 0 to 7 in declaration order.
 */
namespace DevExpress.Xpf.Previews {
	public enum WindowsPreviews {
		DXWindow,
		DXTabbedWindow,
		DXMessageBox,
		ThemedWindowNormal,
		ThemedWindowBackButton,
		ThemedWindowTabbed,
		ThemedWindowRibbon,
		ThemedMessageBox
	}
}
