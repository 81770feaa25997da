/*
 * Loads a 16x16 PNG icon from the assembly's embedded resources as a byte array, falling back to a
 * default icon when the named one is absent.
 */
using System.IO;
using System.Reflection;

namespace DevExpress.Xpf.Previews {
	public static class PreviewIconsProvider {
		public static byte[] GetIcon(string name, bool isDemo) {
			string resourceName = "DevExpress.Xpf.Previews.Images.{0}.{1}_16x16.png";
			// For example, name "Grid" with isDemo false gives
			// DevExpress.Xpf.Previews.Images.PreviewsIcons.Grid_16x16.png.
			resourceName = !isDemo ? string.Format(resourceName, "PreviewsIcons", name) : string.Format(resourceName, "DemosIcons", name);
			using(Stream stream = typeof(PreviewIconsProvider).Assembly.GetManifestResourceStream(resourceName)) {
				if(stream != null)
					return ToArray(stream);
				else {
					using(Stream backup = typeof(PreviewIconsProvider).Assembly.GetManifestResourceStream("DevExpress.Xpf.Previews.Images.Default_16x16.png")) {
						return ToArray(backup);
					}
				}
			}
		}
		static byte[] ToArray(Stream stream) {
			byte[] image = new byte[stream.Length];
			stream.Read(image, 0, image.Length);
			return image;
		}
	}
}
