// Stands in for DevExpress.Utils.Animation (transition effects between a control's states): here a
// transition ends at once, so the control shows its new state without an effect.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.Utils.Animation
{
    public class WaitingIndicatorProperties
    {
        public string Caption { get; set; }
        public string Description { get; set; }
        public int AnimationElementCount { get; set; }
    }

    public class TransitionType
    {
    }

    public class SlideFadeTransition : TransitionType
    {
    }

    public class Transition
    {
        public Control Control { get; set; }
        public TransitionType TransitionType { get; set; }
        public WaitingIndicatorProperties WaitingIndicatorProperties { get; } = new WaitingIndicatorProperties();
        public WaitingIndicatorProperties LineWaitingIndicatorProperties { get; } = new WaitingIndicatorProperties();
        public WaitingIndicatorProperties RingWaitingIndicatorProperties { get; } = new WaitingIndicatorProperties();
    }

    public class TransitionManager : Component
    {
        public TransitionManager()
        {
        }

        public TransitionManager(IContainer container)
        {
            container?.Add(this);
        }

        public List<Transition> Transitions { get; } = new List<Transition>();
        public int FrameInterval { get; set; }
        public bool IsTransition { get; private set; }

        /// <summary>
        /// This only sets IsTransition and ignores the control. DevExpress captures the control's
        /// current look here so that EndTransition can animate from it.
        /// </summary>
        public void StartTransition(Control control)
        {
            IsTransition = true;
        }

        public void EndTransition()
        {
            IsTransition = false;
        }
    }
}
