/*
 * Declares IPreview2, adding a read-only CanZoom flag to IPreview, and IBackstageViewService.
 */
using DevExpress.Xpf.Core.ThemeEditor.Interop;
namespace DevExpress.Xpf.Previews {
	public interface IPreview2: IPreview {
		bool CanZoom { get; }
	}
	public interface IBackstageViewService {
		void Close();
	}
}
