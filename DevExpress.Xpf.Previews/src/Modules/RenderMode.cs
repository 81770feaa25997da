/*
 * Declares three rendering choices, Default, Bars and Lines, valued 0 to 2.
 */
namespace DevExpress.Xpf.Previews.Modules {
	public enum RenderMode { Default, Bars, Lines }
}
