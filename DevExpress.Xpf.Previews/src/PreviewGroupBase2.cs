/*
 * Adds a generic way to register previews by module type: each Add call wraps a header, optional
 * constructor arguments and a zoom flag in a GenericPreview, which creates a new module each time
 * Control is read.
 */
using System;
using System.Windows.Controls;

namespace DevExpress.Xpf.Previews {
    internal abstract class PreviewGroupBase2 : PreviewGroupBase {
        protected void Add<TUserControl>(string header) where TUserControl : PreviewModuleBase, new() {
            // A null literal for the params array is passed as the array itself, so arg stays null
            // and Control uses the parameterless constructor.
            Add<TUserControl>(header, null);
        }
        protected void Add<TUserControl>(string header, params object[] args) where TUserControl : PreviewModuleBase, new() {
            Previews.Add(new GenericPreview<TUserControl>(header, args));
        }
        protected void Add<TUserControl>(string header, bool canZoom, params object[] args) where TUserControl : PreviewModuleBase, new() {
            Previews.Add(new GenericPreview<TUserControl>(header, args, canZoom));
        }
        class GenericPreview<TUserControl> : PreviewBase where TUserControl : PreviewModuleBase, new() {
            readonly string header;
            readonly object[] arg;
            bool canZoom = true;
            public GenericPreview(string header) {
                this.header = header;
            }
            public GenericPreview(string header, object[] arg) : this(header) { this.arg = arg; }
            public GenericPreview(string header, object[] arg, bool canZoom) : this(header) { this.arg = arg; this.canZoom = canZoom; }
            public override string Header { get { return header; } }
            /// <summary>
            /// With arguments, Activator.CreateInstance picks the module constructor matching their
            /// runtime types and throws if none fits.
            /// </summary>
            public override UserControl Control { get { return arg == null ? (UserControl)new TUserControl() : (UserControl)Activator.CreateInstance(typeof(TUserControl), arg); } }
            public override bool CanZoom { get { return canZoom; } }
        }
    }
}
