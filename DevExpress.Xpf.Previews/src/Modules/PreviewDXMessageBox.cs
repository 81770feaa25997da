/*
 * A DXMessageBox whose buttons do nothing when clicked, because DoButtonClick is empty.
 */
using DevExpress.Xpf.Core;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews.Modules {
    class PreviewDXMessageBox : DXMessageBox {
        protected override void DoButtonClick(Button button) {
        }
    }
}
