/*
 * Builds a grid context menu from the USysClassMenu rows stored for one class and, on click,
 * evaluates the chosen entry's expression through an Access application. The expression's $1 and
 * $3 placeholders are first replaced with key values from a fixed grid row. USysCallMenuCollection
 * loads the rows for the class with a parameterized query on the Mandant's ADO.NET connection, and
 * each row becomes a USysCallMenu. CreateItems then turns that flat list into a tree by matching
 * Parent to Index, starting at parent 0. Entries without a Function become submenus.
 */
using System;
using System.Linq;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Grid;
using garsavan.Basics.Core.Data;

namespace garsavan.Basics.Sage.Data
{
    public class GridViewClassMenu : GridViewMenu
    {
        /// <summary>
        /// Row handle fixed at construction, so every click acts on this row and not on the current
        /// focus.
        /// </summary>
        private readonly int _rowHandle;
        private readonly DataStore _datastore;
        private readonly string _datenklasse;
        /// <summary>
        /// Names of properties read by reflection from the row object; their values replace $1 and
        /// $3.
        /// </summary>
        private readonly string _keyparam1;
        private readonly string _keyparam3;
        private readonly Microsoft.Office.Interop.Access.Application _accApp;
        public GridViewClassMenu(GridView view, int rowHandle, DataStore datastore, string datenklasse, string keyparam1, string keyparam3, Microsoft.Office.Interop.Access.Application accApp) : base(view)
        {
            // Other store types are rejected here because USysCallMenuCollection casts DbConnector
            // to a Mandant to reach its connection.
            if (!(datastore is DataStoreMandant))
            {
                throw new Exception("GridViewClassMenu ist nur für DataStoreMandant implementiert!");
            }
            _rowHandle = rowHandle;
            _datastore = datastore;
            _datenklasse = datenklasse;
            _keyparam1 = keyparam1;
            _keyparam3 = keyparam3;
            _accApp = accApp;
        }
        protected override void CreateItems()
        {
            // Clearing first keeps repeated menu builds from adding the entries twice.
            Items.Clear();
            var menuitems = new USysCallMenuCollection(_datastore, _datenklasse);
            // Parent 0 marks the top level.
            CreateItems(menuitems, 0, Items);

        }

        /// <summary>
        /// Example: rows (Index 1, Parent 0, "Export", no Function) and (2, 1, "PDF", "X()") give a
        /// submenu Export holding a leaf PDF. A blank Function means submenu, and its children are
        /// found by recursing with its Index as parent.
        /// </summary>
        private void CreateItems(USysCallMenuCollection list, int parent, DevExpress.Utils.Menu.DXMenuItemCollection menuObject)
        {
            foreach (var o in list.Where(x => x.Parent == parent))
            {
                if (string.IsNullOrWhiteSpace(o.Function))
                {
                    var m = new DevExpress.Utils.Menu.DXSubMenuItem(o.Caption) { BeginGroup = o.BeginGroup };
                    menuObject.Add(m);
                    CreateItems(list, o.Index, m);
                }
                else
                {
                    menuObject.Add(CreateMenuItem(o.Caption, null, null, o.Function, true, o.BeginGroup));
                }
            }
        }
        /// <summary>
        /// Same walk as above, but entries are added to a submenu's Items; the overload is picked
        /// by the static type of menuObject.
        /// </summary>
        private void CreateItems(USysCallMenuCollection list, int parent, DevExpress.Utils.Menu.DXSubMenuItem menuObject)
        {
            foreach (var o in list.Where(x => x.Parent == parent))
            {
                if (string.IsNullOrWhiteSpace(o.Function))
                {
                    var m = new DevExpress.Utils.Menu.DXSubMenuItem(o.Caption) { BeginGroup = o.BeginGroup };
                    menuObject.Items.Add(m);
                    CreateItems(list, o.Index, m);
                }
                else
                {
                    menuObject.Items.Add(CreateMenuItem(o.Caption, null, null, o.Function, true, o.BeginGroup));
                }
            }
        }
        protected override void OnMenuItemClick(object sender, EventArgs e)
        {
            // Stops here when a subscriber reports the click as handled.
            if (RaiseClickEvent(sender, e)) return;
            if (!(sender is DevExpress.Utils.Menu.DXMenuItem item) || item.Tag == null) return;

            var exp = item.Tag.ToString();
            dynamic r = View.GetRow(_rowHandle);
            try
            {
                // Example: expression "Open($1,$3)" with _keyparam1 "Id" = 42 becomes
                // "Open(42,$3)". A failure is logged, and evaluation still runs with the
                // replacements made so far.
                exp = exp.Replace(@"$1", r.GetType().GetProperty(_keyparam1).GetValue(r, null).ToString());
                exp = exp.Replace(@"$3", r.GetType().GetProperty(_keyparam3).GetValue(r, null).ToString());
            }
            catch (Exception ex)
            {
                garsavan.Logging.Log.Error("Fehler in OnMenuItemClick", ex);
            }

            _accApp.Eval(exp);
        }
    }

    public class USysCallMenu
    {
        public int Index { get; set; }
        public int Parent { get; set; }
        public string Caption { get; set; }
        public bool BeginGroup { get; set; }
        public string Function { get; set; }

        public USysCallMenu(GarsavanDataReader r)
        {
            Index = r.Get<int>("Index");
            Parent = r.Get<int>("Parent");
            Caption = r.Get<string>("Caption");
            // BeginGroup is stored as an integer; any nonzero value starts a new group.
            BeginGroup = r.Get<int>("BeginGroup") != 0;
            Function = r.Get<string>("Function");
        }
    }

    public class USysCallMenuCollection : System.Collections.Generic.List<USysCallMenu>
    {
        public USysCallMenuCollection(DataStore datastore, string className)
        {
            // The class name is bound as @Class instead of being concatenated into the SQL text.
            Sagede.OfficeLine.Data.IGenericCommand c = ((datastore.DbConnector as Sagede.OfficeLine.Engine.Mandant)?.ApplicationDevice.ConnectionAdoNet).CreateSqlStringCommand("select [Index], Parent, Caption, BeginGroup, [Function] from USysClassMenu where Class=@Class");
            try
            {
                c.AppendInParameter("Class", typeof(string), className);
                var ir = c.ExecuteReader();
                GarsavanDataReader r = new GarsavanDataReaderIGenericReader(ir);
                try
                {
                    while (r.Read())
                    {
                        // Rows are kept in reader order; CreateItems uses the same order for
                        // siblings.
                        Add(new USysCallMenu(r));
                    }
                }
                finally
                {
                    (r as IDisposable)?.Dispose();
                    (ir as IDisposable)?.Dispose();
                }
            }
            finally
            {
                (c as IDisposable)?.Dispose();
            }
        }
    }
}
