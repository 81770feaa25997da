// Stands in for the members of the DevExpress wait form and progress panel that only 006 uses.
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraSplashScreen
{
    public static partial class SplashScreenManager
    {
        /// <summary>Shows the default wait form for the parent (fading is not drawn here).</summary>
        public static void ShowDefaultWaitForm(Form parentForm, bool useFadeIn, bool useFadeOut, string caption, string description)
        {
            ShowDefaultWaitForm(caption, description);
        }
    }
}

namespace DevExpress.XtraWaitForm
{
    public partial class ProgressPanel
    {
        public AppearanceObject AppearanceCaption { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDescription { get; } = new AppearanceObject();
        public int AnimationToTextDistance { get; set; }
        public bool AutoHeight { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public int ImageHorzOffset { get; set; }
    }
}
