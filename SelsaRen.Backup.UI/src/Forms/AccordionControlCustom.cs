/*
 * Keeps right clicks on accordion item headers from acting as presses. Mouse-down and mouse-up
 * both hit-test the cursor, and a right button over an element's header clears the pressed state
 * and skips the base handler. Every other click goes through to the standard accordion handling.
 */
using System.Windows.Forms;
using DevExpress.XtraBars.Navigation;

namespace SelsaRen.Backup.UI.Forms
{
    /// <summary>
    /// Custom accordion control class
    /// </summary>
    public class AccordionControlCustom : AccordionControl
    {
        /// <summary>
        /// On mouse up triggered
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            AccordionControlHitInfo info = this.CalcHitInfo(e.Location);
            if (info.IsInElement)
                if (info.ItemInfo.HeaderBounds.Contains(e.Location) && (e.Button == MouseButtons.Right ))
                {
                    // Clearing the recorded press before returning means a right-button press on a
                    // header is not handled as a press.
                    ControlInfo.PressedInfo = AccordionControlHitInfo.Empty;
                    return;
                }
            base.OnMouseUp(e);
        }
        /// <summary>
        /// On mouse down triggered
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            AccordionControlHitInfo info = this.CalcHitInfo(e.Location);
            if (info.IsInElement)
                if (info.ItemInfo.HeaderBounds.Contains(e.Location) && (e.Button == MouseButtons.Right))
                {
                    ControlInfo.PressedInfo = AccordionControlHitInfo.Empty;
                    return;
                }
            // Reached for any button outside a header, and for a right click on an element's body.
            base.OnMouseDown(e);
        }
    }
}
