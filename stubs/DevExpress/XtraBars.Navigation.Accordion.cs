// Stands in for DevExpress.XtraBars.Navigation.AccordionControl (the part 006's options use): a press on an
// element raises the accordion's MouseDown before its selection changes, as DevExpress does (the tree the
// stand-in shows selects on its own mouse down, before anything else hears of the press).
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public partial class AccordionControl
    {
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is TreeView tree)
            {
                tree.BeforeSelect += (s, args) =>
                {
                    if (MouseButtons == MouseButtons.None)
                        return;
                    var point = PointToClient(MousePosition);
                    OnMouseDown(new MouseEventArgs(MouseButtons, 1, point.X, point.Y, 0));
                };
            }
        }
    }
}
