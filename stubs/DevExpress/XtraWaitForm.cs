// Stands in for DevExpress.XtraWaitForm (DevExpress.XtraEditors.dll): the progress panel's colours, bar thickness and
// animation kind, as the search controls set them.
using DevExpress.Utils;
using DevExpress.Utils.Animation;

namespace DevExpress.Utils.Animation
{
    public enum WaitingAnimatorType { Default, Ring, Bar, Line }
}

namespace DevExpress.XtraWaitForm
{
    public partial class ProgressPanel
    {
        private AppearanceObject _appearance;

        public AppearanceObject Appearance
        {
            get
            {
                if (_appearance != null) return _appearance;
                _appearance = new AppearanceObject();
                _appearance.Changed += (s, e) => { if (_appearance.Options.UseBackColor) BackColor = _appearance.BackColor; };
                return _appearance;
            }
        }

        public int BarAnimationElementThickness { get => _bar.Height; set => _bar.Height = value; }
        public WaitingAnimatorType WaitAnimationType { get; set; }
    }
}
