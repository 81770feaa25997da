/*
 * A DXWindow whose close, maximize and minimize overrides are empty. It hides its drag widget
 * thumb after its content renders and again each time the window is activated.
 */
using DevExpress.Xpf.Bars.Native;
using DevExpress.Xpf.Core;
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Previews.Modules {


    class PreviewDXWindow : DXWindow {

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

        /// <summary>
        /// Repeats the hide on every activation, not only after the first render.
        /// </summary>
        protected override void OnActivated(EventArgs e) {
            base.OnActivated(e);
            HideDragWidget();
        }

        void HideDragWidget() {
            var child = TreeHelper.GetChild<Thumb>(this, x => x.Name == "PART_DragWidget");
            // Hidden, not Collapsed, so the thumb keeps its layout space; a missing thumb is
            // skipped.
            if(child != null) child.Visibility = Visibility.Hidden;
        }
    }
}
