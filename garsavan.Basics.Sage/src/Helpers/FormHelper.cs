/*
 * Saves and restores a Form's window bounds, the layouts of DevExpress grid views and
 * SplitContainer distances as preferences of the Mandant's current user. All entries sit under
 * "Abf"/"Form" and the form's namespace plus name, and the last key part is "FormData", the view
 * name or the splitter name. Storing and loading walk the control tree recursively, depth first.
 * Loading sets the window first, then restores the controls, and at the end applies the collected
 * splitter distances again, once all sizes are in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Newtonsoft.Json;
using Sagede.OfficeLine.Engine;


namespace garsavan.Basics.Sage.Helpers
{
    public class FormHelper
    {
        /// <summary>
        /// Store Form Settings
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="form"></param>
        public static void StoreFormSettings(Mandant mandant, Form form)
        {
            SaveForm(mandant, form);
            SaveControls(mandant, form, form.Controls);
        }

        /// <summary>
        /// Load Form Settings
        /// </summary>
        /// <param name="mandant"></param>
        /// <param name="form"></param>
        public static void LoadFormSettings(Mandant mandant, Form form)
        {
            LoadForm(mandant, form);

            // erst am ende den Split setzen, weil ansonsten die größen nicht gesetzt sind.
            var splitList = new Dictionary<SplitContainer, int>();

            LoadControls(mandant, form, form.Controls, splitList);

            // Runs Count + 1 passes over all splitters, so two splitters get three passes. Setting
            // one distance can resize the panels of nested splitters and shift their distances,
            // and repeated passes apply each value again after its container has settled.
            for (int i = 0; i <= splitList.Count; i++)
            {
                // setze split anzahl, dadurch das die splitter in sich verschoben werden der for loop.
                foreach (var split in splitList)
                {
                    split.Key.SplitterDistance = split.Value;
                }
            }
        }

        [Serializable]
        private class FormData
        {
            public int Width { get; set; }
            public int Height { get; set; }
            public int Left { get; set; }
            public int Top { get; set; }
            public bool Maximized { get; set; }

            public FormData()
            {
            }

            public FormData(Form form)
            {
                // For a maximized or minimized window, RestoreBounds holds the normal size and
                // position, so the stored rectangle is the one to return to; the maximized state
                // is kept separately.
                var bounds = (form.WindowState == FormWindowState.Normal) ? form.Bounds : form.RestoreBounds;
                Width = bounds.Width;
                Height = bounds.Height;
                Left = bounds.Left;
                Top = bounds.Top;
                Maximized = (form.WindowState == FormWindowState.Maximized);
            }

            public void SetForm(Form form)
            {
                form.Width = Width;
                form.Height = Height;
                form.Left = Left;
                form.Top = Top;
                // A window that was saved minimized comes back in Normal state.
                form.WindowState = (Maximized) ? FormWindowState.Maximized : FormWindowState.Normal;
                // Manual start position makes Windows Forms use the stored Left and Top instead of
                // placing the form itself when it is shown.
                form.StartPosition = FormStartPosition.Manual;
            }
        }



        #region Save, Load

        private static void SaveForm(Mandant mandant, Form form)
        {
            FormData data = new FormData(form);
            string json = JsonConvert.SerializeObject(data);

            // Two forms with the same namespace and Name share one set of preferences.
            mandant.Benutzer.SetPreference("Abf", "Form", form.GetType().Namespace + "." + form.Name, "FormData", json);
        }

        private static void LoadForm(Mandant mandant, Form form)
        {
            string json = mandant.Benutzer.GetPreference("Abf", "Form", form.GetType().Namespace + "." + form.Name, "FormData");
            // Without a stored entry, the form keeps its designer size and position.
            if (json == null) return;

            FormData data = JsonConvert.DeserializeObject<FormData>(json);
            data.SetForm(form);
        }

        private static void SaveControls(Mandant mandant, Form form, Control.ControlCollection ctrlList)
        {
            foreach (System.Windows.Forms.Control item in ctrlList)
            {
                // Children are handled before the control itself, so grids and splitters are
                // reached at any nesting depth.
                if (item != null)
                    SaveControls(mandant, form, item.Controls); // diese SaveControl-Methode aufrufen (Rekursion)


                // check if socket is XtraGrid
                if (item is GridControl gc)
                    SaveSettingsGridView(mandant, form, gc);

                if (item is SplitContainer splitContainer)
                    SaveSettingsSplitter(mandant, form, splitContainer);

            }
        }

        private static void LoadControls(Mandant mandant, Form form, Control.ControlCollection ctrlList, Dictionary<SplitContainer, int> splitList)
        {
            foreach (System.Windows.Forms.Control item in ctrlList)
            {
                if (item != null)
                    LoadControls(mandant, form, item.Controls, splitList); // diese LoadControl-Methode aufrufen (Rekursion)


                // check if socket is XtraGrid
                if (item is GridControl gc)
                    LoadSettingsGridView(mandant, form, gc);

                // load to splitter list, so the splitter distance can be set at the end.
                if (item is SplitContainer splt)
                    LoadSettingsSplitter(mandant, form, splt, splitList);

            }
        }

        private static void SaveSettingsSplitter(Mandant mandant, Form form, SplitContainer ctrl)
        {
            mandant.Benutzer.SetPreference("Abf", "Form", form.GetType().Namespace + "." + form.Name, ctrl.Name, ctrl.SplitterDistance.ToString());
        }

        private static void LoadSettingsSplitter(Mandant mandant, Form form, SplitContainer ctrl, Dictionary<SplitContainer, int> ctrlList)
        {
            // Convert.ToInt32 turns null into 0 and throws on text that is not a number.
            int loadvalue = Convert.ToInt32(mandant.Benutzer.GetPreference("Abf", "Form", form.GetType().Namespace + "." + form.Name, ctrl.Name, ctrl.SplitterDistance.ToString()));
            // The distance is set now and again at the end of LoadFormSettings.
            ctrl.SplitterDistance = loadvalue;
            // Add throws for a splitter that is already in the dictionary; each control is visited
            // once per load, so each splitter is added once.
            ctrlList.Add(ctrl, loadvalue);
        }

        private static void SaveSettingsGridView(Mandant mandant, Form form, DevExpress.XtraGrid.GridControl ctrl)
        {
            foreach (GridView view in ctrl.ViewCollection)
            {
                // Leaves the data settings out of the saved layout before it is written.
                view.OptionsLayout.StoreDataSettings = false;

                MemoryStream memStream = new MemoryStream();
                view.SaveLayoutToStream(memStream);

                byte[] data = memStream.ToArray();

                // Json.NET writes a byte array as a Base64 string, which lets the binary layout
                // fit into a text preference.
                string json = JsonConvert.SerializeObject(data);

                mandant.Benutzer.SetPreference("Abf", "Form", form.GetType().Namespace + "." + form.Name, view.Name, json);

                memStream.Dispose();
            }
        }

        private static void LoadSettingsGridView(Mandant mandant, Form form, DevExpress.XtraGrid.GridControl ctrl)
        {
            foreach (GridView view in ctrl.ViewCollection)
            {
                string json = mandant.Benutzer.GetPreference("Abf", "Form", form.GetType().Namespace + "." + form.Name, view.Name);
                // A view without a stored layout keeps its current layout.
                if (json == null) continue;

                byte[] data = JsonConvert.DeserializeObject<byte[]>(json);

                MemoryStream memStream = new MemoryStream(data);
                view.RestoreLayoutFromStream(memStream);
                memStream.Dispose();
            }
        }

        #endregion

    }
}
