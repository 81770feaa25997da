using System;
using System.IO;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTreeList;
using garsavan.Basics.Core.Data;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    /// <summary>
    /// Base of the search controls. Keeps the layout of the control's grid views and tree lists
    /// between two openings in a DataStore, as the other garsavan form layouts are kept: under the
    /// control's type and the view's name (so the names the controls give their views tell the
    /// layouts apart), as the JSON of the layout stream. The layout is saved when the form the
    /// control sits on closes.
    /// </summary>
    public class XtraUserControlBase : XtraUserControl
    {
        protected string _uniqueName;

        protected bool _saveLayoutEventCreated;

        private bool[] _layoutOptions;

        /// <summary>
        /// Where the layouts are kept. By default an SQLite store in the user's local application
        /// data folder, opened on first use.
        /// </summary>
        public static DataStore LayoutStore
        {
            get
            {
                if (_layoutStore == null)
                {
                    var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "garsavan");
                    Directory.CreateDirectory(folder);
                    _layoutStore = new DataStoreSQLite(Path.Combine(folder, "garsavan.Basics.EntityFramework.Devexpress.db"), Environment.UserName, 0);
                }
                return _layoutStore;
            }
            set { _layoutStore = value; }
        }
        private static DataStore _layoutStore;

        /// <summary>
        /// Restores the stored layout of each view; without restoreSorting the view keeps the
        /// sorting it has now. Then the layout is saved with the same options when the form closes.
        /// The search views show no group panel, so there is no grouping to keep or drop.
        /// </summary>
        protected void LoadLayout(bool restoreSorting, bool restoreGrouping)
        {
            _layoutOptions = new[] { restoreSorting, restoreGrouping };
            HandleLayoutSave();

            foreach (var view in Views())
            {
                var value = LayoutStore.LoadFormSettings(GetType().FullName, view.Name);
                if (value == null) continue;

                var sorting = view.SortInfo.ToArray();
                using (var stream = new MemoryStream(Newtonsoft.Json.JsonConvert.DeserializeObject<byte[]>(value)))
                    view.RestoreLayoutFromStream(stream);
                if (!restoreSorting)
                {
                    view.SortInfo.Clear();
                    view.SortInfo.AddRange(sorting);
                }
            }

            foreach (var treeList in TreeLists())
            {
                var value = LayoutStore.LoadFormSettings(GetType().FullName, treeList.Name);
                if (value == null) continue;

                using (var stream = new MemoryStream(Newtonsoft.Json.JsonConvert.DeserializeObject<byte[]>(value)))
                    treeList.RestoreLayoutFromStream(stream);
            }
        }

        /// <summary>
        /// Stores the layout of each view; without saveSorting the stored layout has no sorting.
        /// </summary>
        protected void SaveLayout(bool saveSorting, bool saveGrouping)
        {
            foreach (var view in Views())
            {
                var sorting = view.SortInfo.ToArray();
                if (!saveSorting) view.SortInfo.Clear();
                using (var stream = new MemoryStream())
                {
                    view.SaveLayoutToStream(stream);
                    LayoutStore.StoreFormSettings(GetType().FullName, view.Name, Newtonsoft.Json.JsonConvert.SerializeObject(stream.ToArray()));
                }
                if (!saveSorting) view.SortInfo.AddRange(sorting);
            }

            foreach (var treeList in TreeLists())
            {
                using (var stream = new MemoryStream())
                {
                    treeList.SaveLayoutToStream(stream);
                    LayoutStore.StoreFormSettings(GetType().FullName, treeList.Name, Newtonsoft.Json.JsonConvert.SerializeObject(stream.ToArray()));
                }
            }
        }

        /// <summary>
        /// A control is added to its form only after its constructor ran, so the FormClosed handler
        /// that saves the layout is attached here, once the control is on a form and has loaded its
        /// layout (CustomSql attaches its own, HandleLayoutSaveForCustomSuchklasse).
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            HandleLayoutSave();
        }

        private void HandleLayoutSave()
        {
            if (_saveLayoutEventCreated || _layoutOptions == null || ParentForm == null) return;

            var options = _layoutOptions;
            ParentForm.FormClosed += (_, __) => SaveLayout(options[0], options[1]);
            _saveLayoutEventCreated = true;
        }

        private ColumnView[] Views() => Descendants().OfType<GridControl>().SelectMany(g => g.ViewCollection.Cast<ColumnView>()).ToArray();

        private TreeList[] TreeLists() => Descendants().OfType<TreeList>().ToArray();

        private System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Descendants()
        {
            var stack = new System.Collections.Generic.Stack<System.Windows.Forms.Control>(Controls.Cast<System.Windows.Forms.Control>());
            while (stack.Count > 0)
            {
                var control = stack.Pop();
                yield return control;
                foreach (System.Windows.Forms.Control child in control.Controls) stack.Push(child);
            }
        }
    }
}
