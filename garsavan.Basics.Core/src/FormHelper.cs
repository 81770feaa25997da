/*
 * Saves and restores a window's layout in a DataStore, using one key per form. The form's
 * position, size and maximized state go into a FormData entry as JSON, followed by optional dock
 * and document manager layouts, then the splitters, grid views, pivot grids and tree lists found
 * by walking the control tree, each under its own name. DevExpress layouts are written to a
 * MemoryStream and kept as JSON byte arrays, that is, base64 strings. The Access overloads read
 * the window metrics from an Access form instead but handle managers and controls the same way.
 * Loading follows the saving order and skips any entry the store returns as null.
 */
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraTreeList;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Windows.Forms;

namespace garsavan.Basics.Core
{
    /// <summary>
    /// Holds no state: every member is static and each call names its DataStore and key, so several
    /// stores or keys can be used side by side.
    /// </summary>
    public class FormHelper
    {
        /// <summary>
        /// Builds the key from the form type's namespace and the form's Name, e.g. namespace App.Ui
        /// and name MainForm give App.Ui.MainForm, so two instances of the same form share one set
        /// of settings.
        /// </summary>
        public static void StoreFormSettings(DataStore datastore, Form form, DockManager dockmanager = null, DocumentManager documentmanager = null)
        {
            StoreFormSettings(datastore, form.GetType().Namespace + "." + form.Name, form, dockmanager, documentmanager);
        }

        /// <summary>
        /// A null store makes the call do nothing. Window bounds are written first, then the
        /// optional managers, then the control tree starting at the form itself, each as a separate
        /// entry under keyname.
        /// </summary>
        public static void StoreFormSettings(DataStore datastore, string keyname, Form form, DockManager dockmanager = null, DocumentManager documentmanager = null)
        {
            if (datastore == null)
                return;

            SaveForm(datastore, keyname, form);
            if (dockmanager != null)
                SaveDockmanager(datastore, keyname, form, dockmanager);
            if (documentmanager != null)
                SaveDocumentmanager(datastore, keyname, form, documentmanager);
            SaveControls(datastore, keyname, form, form);
        }

        /// <summary>
        /// Uses the same key as the matching StoreFormSettings, so a form must keep its namespace
        /// and Name for its saved settings to be found again.
        /// </summary>
        public static void LoadFormSettings(DataStore datastore, Form form, DockManager dockmanager = null, DocumentManager documentmanager = null)
        {
            LoadFormSettings(datastore, form.GetType().Namespace + "." + form.Name, form, dockmanager, documentmanager);
        }

        /// <summary>
        /// Restores in the saving order, so the form has its stored size and position before the
        /// managers and the splitters and views inside it are set; an entry the store returns as
        /// null leaves that part unchanged.
        /// </summary>
        public static void LoadFormSettings(DataStore datastore, string keyname, Form form, DockManager dockmanager = null, DocumentManager documentmanager = null)
        {
            if (datastore == null)
                return;

            LoadForm(datastore, keyname, form);
            if (dockmanager != null)
                LoadDockmanager(datastore, keyname, form, dockmanager);
            if (documentmanager != null)
                LoadDocumentmanager(datastore, keyname, form, documentmanager);
            LoadControls(datastore, keyname, form, form);
        }

        /// <summary>
        /// Variant for a WinForms form paired with an Access form: the key still comes from the
        /// WinForms form, but the window metrics are read from accForm.
        /// </summary>
        public static void StoreFormSettings(DataStore datastore, Form form, Microsoft.Office.Interop.Access.Form accForm, DockManager dockmanager = null, DocumentManager documentmanager = null)
        {
            StoreFormSettings(datastore, form.GetType().Namespace + "." + form.Name, form, accForm, dockmanager, documentmanager);
        }

        /// <summary>
        /// Same sequence as the plain overload, except that the FormData entry holds the Access
        /// form's inside size and window position.
        /// </summary>
        public static void StoreFormSettings(DataStore datastore, string keyname, Form form, Microsoft.Office.Interop.Access.Form accForm, DockManager dockmanager = null, DocumentManager documentmanager = null)
        {
            if (datastore == null)
                return;

            SaveForm(datastore, keyname, form, accForm);
            if (dockmanager != null)
                SaveDockmanager(datastore, keyname, form, dockmanager);
            if (documentmanager != null)
                SaveDocumentmanager(datastore, keyname, form, documentmanager);
            SaveControls(datastore, keyname, form, form);
        }

        public static void LoadFormSettings(DataStore datastore, Form form, Microsoft.Office.Interop.Access.Form accForm, DockManager dockmanager = null, DocumentManager documentmanager = null)
        {
            LoadFormSettings(datastore, form.GetType().Namespace + "." + form.Name, form, accForm, dockmanager, documentmanager);
        }

        /// <summary>
        /// Applies the FormData entry to accForm, while managers and controls are restored on the
        /// WinForms form as usual.
        /// </summary>
        public static void LoadFormSettings(DataStore datastore, string keyname, Form form, Microsoft.Office.Interop.Access.Form accForm, DockManager dockmanager = null, DocumentManager documentmanager = null)
        {
            if (datastore == null)
                return;

            LoadForm(datastore, keyname, form, accForm);
            if (dockmanager != null)
                LoadDockmanager(datastore, keyname, form, dockmanager);
            if (documentmanager != null)
                LoadDocumentmanager(datastore, keyname, form, documentmanager);
            LoadControls(datastore, keyname, form, form);
        }

        /// <summary>
        /// Captures the normal-state bounds and the maximized flag through FormData and writes them
        /// as one JSON object under the FormData entry.
        /// </summary>
        private static void SaveForm(DataStore datastore, string keyname, Form form)
        {
            var formdata = new FormData(form);
            var value = JsonConvert.SerializeObject(formdata);

            datastore.StoreFormSettings(keyname, "FormData", value);
        }

        /// <summary>
        /// A null from the store leaves the form untouched; otherwise the JSON is turned back into
        /// FormData and applied.
        /// </summary>
        private static void LoadForm(DataStore datastore, string keyname, Form form)
        {
            var value = datastore.LoadFormSettings(keyname, "FormData");
            if (value == null)
                return;

            var formdata = JsonConvert.DeserializeObject<FormData>(value);
            formdata.SetForm(form);
        }

        private static void SaveForm(DataStore datastore, string keyname, Form form, Microsoft.Office.Interop.Access.Form accForm)
        {
            var formdata = new FormData(accForm);
            var value = JsonConvert.SerializeObject(formdata);

            datastore.StoreFormSettings(keyname, "FormData", value);
        }

        /// <summary>
        /// Reads the same FormData entry as the WinForms path, so the stored Maximized flag has no
        /// effect on the Access form.
        /// </summary>
        private static void LoadForm(DataStore datastore, string keyname, Form form, Microsoft.Office.Interop.Access.Form accForm)
        {
            var value = datastore.LoadFormSettings(keyname, "FormData");
            if (value == null)
                return;

            var formdata = JsonConvert.DeserializeObject<FormData>(value);
            formdata.SetForm(accForm);
        }

        /// <summary>
        /// Json.NET writes the byte array from the layout stream as a single base64 string, which
        /// is what LoadDockmanager expects to read back.
        /// </summary>
        private static void SaveDockmanager(DataStore datastore, string keyname, Form form, DockManager dockmanager)
        {
            var ms = new MemoryStream();
            dockmanager.SaveLayoutToStream(ms);

            var value = JsonConvert.SerializeObject(ms.ToArray());

            datastore.StoreFormSettings(keyname, "DockManager", value);
            ms.Dispose();
        }

        /// <summary>
        /// Reverses SaveDockmanager: the base64 string becomes bytes again and is fed to
        /// RestoreLayoutFromStream.
        /// </summary>
        private static void LoadDockmanager(DataStore datastore, string keyname, Form form, DockManager dockmanager)
        {
            var value = datastore.LoadFormSettings(keyname, "DockManager");
            if (value == null)
                return;

            MemoryStream ms = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(value));

            dockmanager.RestoreLayoutFromStream(ms);
            ms.Dispose();
        }

        /// <summary>
        /// Stores only the layout of the manager's current View, not the documents in it.
        /// </summary>
        private static void SaveDocumentmanager(DataStore datastore, string keyname, Form form, DocumentManager documentmanager)
        {
            var ms = new MemoryStream();
            documentmanager.View.SaveLayoutToStream(ms);

            var value = JsonConvert.SerializeObject(ms.ToArray());

            datastore.StoreFormSettings(keyname, "DocumentManager", value);
            ms.Dispose();
        }

        private static void LoadDocumentmanager(DataStore datastore, string keyname, Form form, DocumentManager documentmanager)
        {
            var value = datastore.LoadFormSettings(keyname, "DocumentManager");
            if (value == null)
                return;

            MemoryStream ms = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(value));

            documentmanager.View.RestoreLayoutFromStream(ms);
            ms.Dispose();
        }

        /// <summary>
        /// Walks the control tree depth first. Ordinary controls are entered through their Controls
        /// collection. Split containers are not entered that way; their two panels are walked
        /// explicitly after the splitter position is stored. A control's children are visited
        /// before its own layout is saved.
        /// </summary>
        private static void SaveControls(DataStore datastore, string keyname, Form form, Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c == null)
                    continue;

                if (c as SplitContainer == null && c as SplitContainerControl == null)
                    SaveControls(datastore, keyname, form, c);

                if (c as SplitContainer != null)
                {
                    // The splitter distance is kept as a decimal string, e.g. 250 becomes "250",
                    // and a control without a name is stored under the empty string.
                    datastore.StoreFormSettings(keyname, c.Name ?? "", (c as SplitContainer).SplitterDistance.ToString());
                    SaveControls(datastore, keyname, form, (c as SplitContainer).Panel1);
                    SaveControls(datastore, keyname, form, (c as SplitContainer).Panel2);
                }

                if (c as SplitContainerControl != null)
                {
                    datastore.StoreFormSettings(keyname, c.Name ?? "", (c as SplitContainerControl).SplitterPosition.ToString());
                    SaveControls(datastore, keyname, form, (c as SplitContainerControl).Panel1);
                    SaveControls(datastore, keyname, form, (c as SplitContainerControl).Panel2);
                }

                if (c as GridControl != null)
                {
                    // Each view in the grid's ViewCollection is stored under the view's own Name,
                    // not the grid's, so a grid with a main view and detail views writes one entry
                    // per view.
                    foreach (ColumnView view in (c as GridControl).ViewCollection)
                    {
                        var ms = new MemoryStream();
                        view.SaveLayoutToStream(ms);

                        var value = JsonConvert.SerializeObject(ms.ToArray());

                        datastore.StoreFormSettings(keyname, view.Name ?? "", value);
                        ms.Dispose();
                    }
                }

                if (c as PivotGridControl != null)
                {
                    var ms = new MemoryStream();
                    (c as PivotGridControl).SaveLayoutToStream(ms);

                    var value = JsonConvert.SerializeObject(ms.ToArray());

                    // These names share the key with FormData, DockManager, DocumentManager and
                    // every other control, so equal names map to one entry and the later write
                    // replaces the earlier one.
                    datastore.StoreFormSettings(keyname, c.Name ?? "", value);
                    ms.Dispose();
                }

                if (c as TreeList != null)
                {
                    var ms = new MemoryStream();
                    (c as TreeList).SaveLayoutToStream(ms);

                    var value = JsonConvert.SerializeObject(ms.ToArray());

                    datastore.StoreFormSettings(keyname, (c as TreeList).Name ?? "", value);
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// Mirrors SaveControls visit for visit, so each entry is read under the same name it was
        /// written with.
        /// </summary>
        private static void LoadControls(DataStore datastore, string keyname, Form form, Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c == null)
                    continue;

                if (c as SplitContainer == null && c as SplitContainerControl == null)
                    LoadControls(datastore, keyname, form, c);

                if (c as SplitContainer != null)
                {
                    var value = datastore.LoadFormSettings(keyname, c.Name ?? "");
                    // A null value moves on to the next sibling, so neither the splitter position
                    // nor the controls inside Panel1 and Panel2 are restored for this container.
                    if (value == null)
                        continue;

                    // Convert.ToInt32 parses the stored decimal string, e.g. "250" gives 250, and
                    // throws FormatException for text that is not a number.
                    var distance = Convert.ToInt32(value);

                    (c as SplitContainer).SplitterDistance = distance;
                    LoadControls(datastore, keyname, form, (c as SplitContainer).Panel1);
                    LoadControls(datastore, keyname, form, (c as SplitContainer).Panel2);
                }

                if (c as SplitContainerControl != null)
                {
                    var value = datastore.LoadFormSettings(keyname, c.Name ?? "");
                    // A null value skips to the next sibling, so the panels' contents are left as
                    // they are.
                    if (value == null)
                        continue;

                    var distance = Convert.ToInt32(value);

                    (c as SplitContainerControl).SplitterPosition = distance;
                    LoadControls(datastore, keyname, form, (c as SplitContainerControl).Panel1);
                    LoadControls(datastore, keyname, form, (c as SplitContainerControl).Panel2);
                }

                if (c as GridControl != null)
                {
                    foreach (ColumnView view in (c as GridControl).ViewCollection)
                    {
                        var value = datastore.LoadFormSettings(keyname, view.Name ?? "");
                        // Here continue only skips this view; the grid's other views are still
                        // restored.
                        if (value == null)
                            continue;

                        MemoryStream ms = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(value));

                        view.RestoreLayoutFromStream(ms);
                        ms.Dispose();
                    }
                }

                if (c as PivotGridControl != null)
                {
                    var value = datastore.LoadFormSettings(keyname, c.Name ?? "");
                    // A null value skips to the next sibling control.
                    if (value == null)
                        continue;

                    MemoryStream ms = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(value));

                    (c as PivotGridControl).RestoreLayoutFromStream(ms);
                    ms.Dispose();
                }

                if (c as TreeList != null)
                {
                    var value = datastore.LoadFormSettings(keyname, (c as TreeList).Name ?? "");
                    if (value == null)
                        continue;

                    MemoryStream ms = new MemoryStream(JsonConvert.DeserializeObject<byte[]>(value));

                    (c as TreeList).RestoreLayoutFromStream(ms);
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// Holds the window metrics in a plain JSON shape; Json.NET builds it through the public
        /// parameterless constructor when reading it back.
        /// </summary>
        [Serializable]
        private class FormData
        {
            public int Width { get; set; }
            public int Height { get; set; }
            public int Left { get; set; }
            public int Top { get; set; }

            public bool Maximized { get; set; }

            public FormData() { }

            public FormData(Form form)
            {
                // When the form is maximized or minimized, Bounds describes that state, so
                // RestoreBounds supplies the normal-state size and position. A minimized window is
                // saved with Maximized false and therefore comes back in the normal state.
                var bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
                this.Width = bounds.Width;
                this.Height = bounds.Height;
                this.Left = bounds.Left;
                this.Top = bounds.Top;
                this.Maximized = form.WindowState == FormWindowState.Maximized;
            }

            public void SetForm(Form form)
            {
                form.Width = this.Width;
                form.Height = this.Height;
                form.Left = this.Left;
                form.Top = this.Top;
                form.WindowState = this.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
                // A manual start position keeps the assigned Left and Top from being replaced by
                // the form's start-position logic when it is shown.
                form.StartPosition = FormStartPosition.Manual;
            }

            /// <summary>
            /// Reads the Access form's inside width and height and its window position; Maximized
            /// keeps its default of false.
            /// </summary>
            public FormData(Microsoft.Office.Interop.Access.Form form)
            {
                this.Width = form.InsideWidth;
                this.Height = form.InsideHeight;
                this.Left = form.WindowLeft;
                this.Top = form.WindowTop;
            }

            public void SetForm(Microsoft.Office.Interop.Access.Form form)
            {
                // Move is called through the _Form3 interface with only left and top, and
                // Type.Missing omits the optional width and height, so the inside size set here
                // stays as assigned.
                form.InsideWidth = this.Width;
                form.InsideHeight = this.Height;
                (form as Microsoft.Office.Interop.Access._Form3).Move(this.Left, this.Top, Type.Missing, Type.Missing);
            }
        }
    }
}
