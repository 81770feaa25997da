using System.Drawing;

namespace garsavan.Basics.Devexpress.Properties {
  /// <summary>
  /// Die Bilder der Dialoge und des Warte-Overlays. Die Originalbilder fehlen: jedes ist ein leerer Platzhalter (32 x 32).
  /// </summary>
  internal static class Resources {
    private static Bitmap Blank() => new Bitmap(32, 32);

    internal static Bitmap Info => Blank();
    internal static Bitmap Info_BW => Blank();
    internal static Bitmap Success => Blank();
    internal static Bitmap Success_BW => Blank();
    internal static Bitmap Question => Blank();
    internal static Bitmap Question_BW => Blank();
    internal static Bitmap Warning => Blank();
    internal static Bitmap Warning_BW => Blank();
    internal static Bitmap Error => Blank();
    internal static Bitmap Error_BW => Blank();
    internal static Bitmap OverlayButton_Cancel_Normal => Blank();
    internal static Bitmap OverlayButton_Cancel_Active => Blank();
  }
}
