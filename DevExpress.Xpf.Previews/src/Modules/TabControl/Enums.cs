/*
 * Declares a three-value header location enum and a two-value orientation enum.
 */
namespace DevExpress.Xpf.Previews.Modules.TabControl {
	public enum DemoHeaderLocation { LeftTop, RightBottom, None }
	public enum DemoHeaderOrientation { Normal, NotNormal }
}
