/*
 * A DXTabbedWindow whose close, maximize and minimize overrides do nothing. Once its content has
 * rendered, it hides the drag widget thumb.
 */
using DevExpress.Xpf.Bars.Native;
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Previews.Modules {
    class PreviewDXTabbedWindow : DevExpress.Xpf.Core.DXTabbedWindow {

        protected override void OnClose() {
        }

        protected override void OnMaximize() {
        }

        protected override void OnMinimize() {
        }

        protected override void OnContentRendered(EventArgs e) {
            base.OnContentRendered(e);
            HideDragWidget();
        }

        void HideDragWidget() {
            // Searches the window's tree for a Thumb named PART_DragWidget; if there is none,
            // nothing changes.
            var child = TreeHelper.GetChild<Thumb>(this, x => x.Name == "PART_DragWidget");
            if(child != null) child.Visibility = Visibility.Hidden;
        }
    }
}
