using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils.Extensions;
using DevExpress.XtraSplashScreen;
using garsavan.Basics.Devexpress.Properties;

namespace garsavan.Basics.Devexpress.Winforms.Helpers {
  /// <summary>
  /// Shows an overlay over a control while work runs on a thread-pool thread. The owner stays
  /// blocked until the overlay closes.
  /// </summary>
  public class WaitOverlayHelper {
    /// <summary>
    /// Die Position des Cancel-Buttons kann hier eingestellt werden
    /// </summary>
    public static CancelButtonOverlayLocations SettingCancelButtonPosition { get; set; } = CancelButtonOverlayLocations.BottomCenter;

    /// <summary>
    /// Name des Skins für den OverlayWaitScreen.
    /// Ist dieser Wert null, wird der Standard-Skin verwendet.
    /// </summary>
    public static string SettingSkinName { get; set; } = null;

    /// <summary>
    /// Hintergrundfarbe des OverlayWaitScreens kann hier eingestellt werden.
    /// Ist dieser Wert null, wird die Standardfarbe verwendet.
    /// </summary>
    public static Color? SettingBackColor { get; set; }      // Hintergrundfarbe des OverlayWaitScreens

    /// <summary>
    /// Wert für die Durchsichtigkeit des OverlayWaitScreens.
    /// Ist dieser Wert null, wird der Standardwert verwendet.
    /// </summary>
    public static int? SettingOpacity { get; set; }

    private static Image _buttonImage;
    private static Image _hotButtonImage;

    /// <summary>
    /// Zeigt einen Overlay-Wartescreen für die gegebene Work-Methode an.
    /// </summary>
    /// <param name="owner">Kontrolle, wo der Wartescreen drüber angezeigt werden soll</param>
    /// <param name="work">die eigentliche Arbeit</param>
    /// <returns></returns>
    public static async Task Run(Control owner, Action work) {
      if (work == null) {
        return;
      }

      // Cancel images that were set through the setters are kept. Resources are used only when no
      // image has been set yet.
      _buttonImage ??= Resources.OverlayButton_Cancel_Normal;
      _hotButtonImage ??= Resources.OverlayButton_Cancel_Active;

      var painters = new OverlayTextPainter();
      // No click action is passed, so the painter sets Ident to -99999 and the button is drawn
      // off-screen.
      var imgp = new OverlayImagePainterEx(_buttonImage, _hotButtonImage);
      var overlayHandle = SplashScreenManager.ShowOverlayForm(owner, null, null, SettingBackColor, null, SettingOpacity, null,
        new OverlayWindowCompositePainter(new IOverlayWindowPainter[] { painters, imgp }), SettingSkinName);

      try {
        // Exceptions from work are rethrown to the awaiting caller after the overlay has closed.
        await Task.Run(() => work());
      }
      finally {
        SplashScreenManager.CloseOverlayForm(overlayHandle);
      }
    }

    /// <summary>
    /// Zeigt einen Overlay-Wartescreen für die gegebene Work-Methode an.
    /// </summary>
    /// <param name="owner">Kontrolle, wo der Wartescreen drüber angezeigt werden soll</param>
    /// <param name="cancelableWork">
    /// die eigentliche Arbeit<br />
    /// Achtung: sollte die Bearbeitung längere dauern, diese auch regelmäßig auf CancellationToken.IsCancellationRequested prüfen!
    /// Wird diese true sollte die Bearbeitung gestoppt werden
    /// </param>
    /// <returns>true, falls das Laden/die Bearbeitung erfolgreich war; falls die Aktion vom Benutzer beendet wurde, wird sie NICHT erfolgreich beendet sein und false zurückgeben</returns>
    public static async Task<bool> Run(Control owner, Action<CancellationTokenSource> cancelableWork) {
      // success is changed by the click handler on the UI thread and read after the await.
      var success = true;

      if (cancelableWork == null) {
        return success;
      }

      _buttonImage ??= Resources.OverlayButton_Cancel_Normal;
      _hotButtonImage ??= Resources.OverlayButton_Cancel_Active;

      var source = new CancellationTokenSource();
      var painters = new OverlayTextPainter();
      // Clicking sets success to false, signals the token, and then moves the button off-screen by
      // setting the shared Ident to -99999. The work itself must poll the token to stop.
      var imgp = new OverlayImagePainterEx(_buttonImage, _hotButtonImage, () => {
        success = false;
        source.Cancel();

        OverlayImagePainterEx.Ident = -99999;
      }, true);
      var overlayHandle = SplashScreenManager.ShowOverlayForm(owner, null, null, SettingBackColor, null, SettingOpacity, null,
        new OverlayWindowCompositePainter(new IOverlayWindowPainter[] { painters, imgp }), SettingSkinName);

      try {
        // If the token is already cancelled before the task is scheduled, Task.Run throws
        // TaskCanceledException instead of returning false.
        await Task.Run(() => {
          cancelableWork(source);
        }, source.Token);
      }
      finally {
        SplashScreenManager.CloseOverlayForm(overlayHandle);
      }

      return success;
    }

    private class OverlayImagePainterEx : OverlayImagePainter {
      /// <summary>
      /// Ident is static, so every overlay shares it. The latest constructor call, or a click,
      /// decides the button offset for all open overlays.
      /// </summary>
      internal static int Ident { get; set; }

      public OverlayImagePainterEx(Image image, Image hoverImage = null, Action clickAction = null, bool supportsCancellation = false) : base(image, hoverImage, clickAction) {
        // 16 is the margin in pixels from the edge, and -99999 is the hide marker.
        Ident = supportsCancellation ? 16 : -99999;
      }

      protected override Rectangle CalcImageBounds(OverlayLayeredWindowObjectInfoArgs drawArgs) {
        if (Ident == -99999) {
          // The bounds are moved to -99999,-99999 so that the button is neither visible nor
          // clickable.
          return Image.Size.AlignWith(drawArgs.Bounds).WithX(-99999).WithY(-99999);
        }

        switch (SettingCancelButtonPosition) {
          case CancelButtonOverlayLocations.TopRightCorner:
            // Image.Height is used for the horizontal offset, which assumes a square image. With
            // an 800-pixel-wide area, a 32-pixel image and Ident 16, X is 752 and Y is 16.
            return Image.Size.AlignWith(drawArgs.Bounds).WithX(drawArgs.Bounds.Width - Image.Height - Ident)
              .WithY(Ident);

          case CancelButtonOverlayLocations.BottomCenter:
            // The button is centred horizontally and sits 16 pixels above the bottom edge.
            return Image.Size.AlignWith(drawArgs.Bounds).WithX(drawArgs.Bounds.Width / 2 - Image.Height / 2)
              .WithY(drawArgs.Bounds.Bottom - Image.Height - Ident);

          case CancelButtonOverlayLocations.MiddleCenter:
            return Image.Size.AlignWith(drawArgs.Bounds).WithX(drawArgs.Bounds.Width / 2 - Image.Height / 2)
              .WithY(drawArgs.Bounds.Height / 2 - Image.Height / 2);

          default:
            throw new Exception("WaitOverlayHelper.SettingCancelButtonPosition wurde im switch-Block von OverlayImagePainterEx.CalcImageBounds nicht berücksichtigt.");
        }
      }
    }

    /// <summary>
    /// Die Positionierung des Cancel-Buttons.
    /// </summary>

    public enum CancelButtonOverlayLocations {
      TopRightCorner,
      BottomCenter,
      MiddleCenter
    }

    /// <summary>
    /// These setters take effect only in later Run calls, because each Run reads the image fields
    /// when it starts.
    /// </summary>
    public static Image SettingCancelButtonNormal { set => _buttonImage = value; }

    public static Image SettingCancelButtonActive { set => _hotButtonImage = value; }
  }
}
