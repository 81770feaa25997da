/*
 * Loads the article groups of one Mandant on a background worker, nests the flat view rows into
 * main groups, parent groups and article groups, and shows them in an unbound tree list under a
 * single root row. Initialize stores the Mandant and the caller's confirm callback, rewires the
 * double-click handler, shows the wait panel and starts the worker. The worker builds the
 * hierarchy off the UI thread and fills the tree through Invoke. Its completion handler loads the
 * saved layout, hides the wait panel and reports any error. The caller gets this control back with
 * GetKeyValue, which reads the KeyValue of whichever node has focus.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using garsavan.Basics.EntityFramework.Devexpress.Helpers;

namespace garsavan.Basics.EntityFramework.Devexpress.UI
{
    public partial class XtraUserControlArtikelgruppe : XtraUserControlBase
    {

        #region privates

        /// <summary>
        /// Each Initialize call disposes the previous worker and creates a new one, so every load
        /// has its own DoWork and completion handlers.
        /// </summary>
        private BackgroundWorker _bw;

        /// <summary>
        /// The query in DoWork reads this when the worker runs, so rows are filtered by the value
        /// from the latest Initialize call.
        /// </summary>
        private short _mandantId;

        /// <summary>
        /// The double-click handler invokes this; when it is null, a double-click confirms nothing.
        /// </summary>
        private Action _invokeOkButtonParent;

        private EventHandler _doubleClickHandler;

        private class AgHierarchy
        {

            /// <summary>
            /// Relies on the sort in DoWork: a level-3 row is kept only if its parent group was
            /// already added, and rows sort by Gruppenebene within each main group, so level-2 rows
            /// arrive first.
            /// </summary>
            internal static AgHierarchy GetHierarchicalData(List<Data.iskVwCustomSuchklasseArtikelgruppe> data)
            {
                var result = new AgHierarchy();

                // iterate through all entries in order to build a hierarchy of all artikel groups
                var hauptGruppe = result.Hauptartikelgruppen;
                // A main group is created from the first row seen for its number, which after the
                // sort is the row with the lowest Gruppenebene (null counts as 0). That row
                // supplies its label, count and KeyValue. Rows whose level is neither 2 nor 3 do
                // nothing else.
                foreach (var item in data)
                {
                    // check if the entry is new -> add a new node
                    if (hauptGruppe.All(x => x.AgNummer != item.Hauptartikelgruppe))
                        hauptGruppe.Add(new Hauptartikelgruppe(item));

                    // add vaterAg or artikelgruppe node
                    switch (item.Gruppenebene)
                    {
                        case 2:
                            var hG = hauptGruppe.FirstOrDefault(x => x.AgNummer == item.Hauptartikelgruppe);
                            // A row whose group number already exists under this main group is
                            // skipped, unless its VaterArtikelgruppe reads "EMPTY" in any letter
                            // case; then it is added again.
                            if (hG == null || hG.Vaterartikelgruppen.Any(x => x.AgNummer == item.Artikelgruppe && item.VaterArtikelgruppe.ToUpperInvariant() != "EMPTY"))
                                continue;
                            hG.Vaterartikelgruppen.Add(new Vaterartikelgruppe(item));
                            break;
                        case 3:
                            var hauptag = hauptGruppe.FirstOrDefault(x => x.AgNummer == item.Hauptartikelgruppe);
                            // A level-3 row's VaterArtikelgruppe must equal a level-2 row's
                            // Artikelgruppe, because that is the parent group's AgNummer. For
                            // example, a row with parent "110" goes under the node built from the
                            // level-2 row with Artikelgruppe "110".
                            var agVater = hauptag?.Vaterartikelgruppen.FirstOrDefault(x => x.AgNummer == item.VaterArtikelgruppe);
                            if (agVater == null)
                                continue;
                            agVater.Artikelgruppen.Add(new Artikelgruppe(item));
                            break;
                    }
                }

                return result;
            }

            internal AgHierarchy()
            {
                this.Hauptartikelgruppen = new HashSet<Hauptartikelgruppe>();
            }

            internal HashSet<Hauptartikelgruppe> Hauptartikelgruppen { get; set; }

            #region helpers

            internal abstract class AgHierarchySubBase
            {

                internal string AgNummer { get; set; }

                internal string AgBezeichnung { get; set; }

                /// <summary>
                /// Holds the source row's main group, parent group and own group numbers together.
                /// </summary>
                internal Tuple<string, string, string> AgKombination { get; set; }

                internal int AnzahlArtikel { get; set; }

                internal string KeyValue { get; set; }


                protected AgHierarchySubBase(string agNummer, string agBezeichnung, string hauptartikelgruppe, string vaterartikelgruppe, string artikelgruppe, string keyValue, int anzahlArtikel)
                {
                    this.AgNummer = agNummer;
                    this.AgBezeichnung = agBezeichnung;
                    this.AgKombination = new Tuple<string, string, string>(hauptartikelgruppe, vaterartikelgruppe, artikelgruppe);
                    this.KeyValue = keyValue;
                    this.AnzahlArtikel = anzahlArtikel;
                }
            }

            internal class Hauptartikelgruppe : AgHierarchySubBase
            {
                internal HashSet<Vaterartikelgruppe> Vaterartikelgruppen { get; set; }

                internal Hauptartikelgruppe(Data.iskVwCustomSuchklasseArtikelgruppe d) : base(d.Hauptartikelgruppe, d.Bezeichnung, d.Hauptartikelgruppe, d.VaterArtikelgruppe, d.Artikelgruppe, d.KeyValue, d.AktiveArtikelAnzahl)
                {
                    this.Vaterartikelgruppen = new HashSet<Vaterartikelgruppe>();
                }
            }


            internal class Vaterartikelgruppe : AgHierarchySubBase
            {
                internal HashSet<Artikelgruppe> Artikelgruppen { get; set; }

                internal Vaterartikelgruppe(Data.iskVwCustomSuchklasseArtikelgruppe d) : base(d.Artikelgruppe, d.Bezeichnung, d.Hauptartikelgruppe, d.VaterArtikelgruppe, d.Artikelgruppe, d.KeyValue, d.AktiveArtikelAnzahl)
                {
                    this.Artikelgruppen = new HashSet<Artikelgruppe>();
                }
            }

            internal class Artikelgruppe : AgHierarchySubBase
            {
                internal Artikelgruppe(Data.iskVwCustomSuchklasseArtikelgruppe d) : base(d.Artikelgruppe, d.Bezeichnung, d.Hauptartikelgruppe, d.VaterArtikelgruppe, d.Artikelgruppe, d.KeyValue, d.AktiveArtikelAnzahl)
                {
                }
            }

            #endregion

        }

        #endregion

        #region constructor & events

        public XtraUserControlArtikelgruppe()
        {
            InitializeComponent();

            // Set after InitializeComponent, so it overrides the designer's name. The FormClosed
            // handler that saves the layout is attached only if a parent form already exists at
            // this point.
            this.treeListArtikelgruppen.Name = "gridViewXtraUserControlArtikelgruppe";

            // handle layout
            if (base.ParentForm != null)
                this.ParentForm.FormClosed += (_, __) => this.SaveLayout(false, true);
        }

        #endregion

        #region public methods

        /// <summary>
        /// Can be called more than once; each call reloads the tree.
        /// </summary>
        public Tuple<Control, Func<string>> Initialize(short mandantId, Action invokeOkButton, string activeFilterString)
        {
            this._mandantId = mandantId;
            this._invokeOkButtonParent = invokeOkButton;
            this.treeListArtikelgruppen.ActiveFilterString = activeFilterString;

            // The handler from an earlier Initialize call is removed first, so one double-click
            // confirms only once.
            this.treeListArtikelgruppen.DoubleClick -= this._doubleClickHandler;
            // Confirms only when the node under the pointer is the focused node, so a double-click
            // on another node or on empty space does not confirm.
            this._doubleClickHandler = (sender, args) =>
            {
                var mouseEventArgs = args as DXMouseEventArgs;
                // If the event does not carry DXMouseEventArgs, the hit test uses the top-left
                // corner instead.
                var hi = this.treeListArtikelgruppen.CalcHitInfo(mouseEventArgs?.Location ?? Point.Empty);
                if (hi == null)
                    return;

                if (hi.Node == this.treeListArtikelgruppen.FocusedNode)
                {
                    // Marking the event handled stops the tree list from processing this
                    // double-click any further.
                    if (mouseEventArgs != null)
                        mouseEventArgs.Handled = true;

                    this._invokeOkButtonParent?.Invoke();
                }
            };
            this.treeListArtikelgruppen.DoubleClick += this._doubleClickHandler;

            this.ShowOrHideWait(true);

            this._bw?.Dispose();

            this._bw = new BackgroundWorker();
            this._bw.DoWork += (o, e) =>
            {
                List<Data.iskVwCustomSuchklasseArtikelgruppe> data;
                using (var ent = EfHelper.GetEntities())
                {
                    // The list is materialized inside the using block so that the context is
                    // disposed only after the rows are read.
                    data = ent.iskVwCustomSuchklasseArtikelgruppe.OrderBy(x => x.Hauptartikelgruppe).ThenBy(x => x.Gruppenebene ?? 0).ThenBy(x => x.VaterArtikelgruppe).ThenBy(x => x.Artikelgruppe).Where(x => x.Mandant == this._mandantId).ToList();
                }

                // The hierarchy is built on the worker thread. Only the node creation below is
                // sent to the UI thread.
                e.Result = AgHierarchy.GetHierarchicalData(data);

                // reload the data grid
                this.treeListArtikelgruppen.Invoke(new Action(() =>
                {
                    // Invoke blocks the worker until the UI thread has filled the tree. An
                    // exception thrown there reaches the completion handler as e.Error.
                    if (e.Result is AgHierarchy result)
                    {
                        var t = this.treeListArtikelgruppen;
                        t.ClearNodes();
                        // Unbound load mode defers updates until EndUnboundLoad, so the whole tree
                        // is drawn once.
                        t.BeginUnboundLoad();

                        TreeListNode root = null;

                        // The root row has text only in its first column, so focusing it makes
                        // GetKeyValue return null.
                        TreeListNode hG = t.AppendNode(new object[] { "Hauptartikelgruppen", null, null, null }, root);

                        foreach (var item in result.Hauptartikelgruppen)
                        {
                            TreeListNode hG1 = t.AppendNode(CreateDataSet(item), hG);
                            // The Tag keeps the hierarchy object behind each row.
                            hG1.Tag = item;

                            foreach (var item1 in item.Vaterartikelgruppen)
                            {
                                TreeListNode hG2 = t.AppendNode(CreateDataSet(item1), hG1);
                                hG2.Tag = item1;

                                foreach (var item3 in item1.Artikelgruppen)
                                {
                                    TreeListNode hG3 = t.AppendNode(CreateDataSet(item3), hG2);
                                    hG3.Tag = item3;
                                }
                            }
                        }

                        t.EndUnboundLoad();
                        t.ExpandAll();
                        t.OptionsFind.AlwaysVisible = true;
                    }
                }));

                // create dataset of aggregated data for the treelist
                object[] CreateDataSet(AgHierarchy.AgHierarchySubBase ag)
                {
                    // The value order must match the designer's column order: number, label,
                    // article count, then the hidden KeyValue column.
                    return new object[] { ag.AgNummer, ag.AgBezeichnung, ag.AnzahlArtikel, ag.KeyValue };
                }
            };

            // Runs on the UI thread after DoWork, even when DoWork failed. The wait panel is
            // hidden either way, and the layout is applied only after the nodes exist.
            this._bw.RunWorkerCompleted += (o, e) =>
            {
                // load layout
                this.LoadLayout(false, true);
                this.ShowOrHideWait(false);

                if (e.Error != null)
                    MessageBox.Show(this, e.Error.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            };

            this._bw.RunWorkerAsync();

            return new Tuple<Control, Func<string>>(this, GetKeyValue);
        }

        internal string GetKeyValue()
        {
            try
            {
                // Returns null when no node has focus, when the value is not a string (as on the
                // root row), or when the lookup throws.
                return this.treeListArtikelgruppen.GetFocusedRowCellValue(this.treeListArtikelgruppen.Columns["KeyValue"]) as string;
            }
            catch
            {
                return null;
            }
        }


        #endregion

        #region helper

        private void ShowOrHideWait(bool show)
        {
            this.progressPanelMain.Visible = show;
            // Recentering does nothing when the panel is being hidden.
            this.RecenterWaitPanel();
        }

        private void treeList_SizeChanged(object sender, EventArgs e)
        {
            this.RecenterWaitPanel();
        }

        private void RecenterWaitPanel()
        {
            if (!this.progressPanelMain.Visible)
                return;

            // Integer centering: with the tree 796 wide and the panel 200 wide, Left = 398 - 100 =
            // 298.
            this.progressPanelMain.Left = this.treeListArtikelgruppen.Width / 2 - this.progressPanelMain.Width / 2;
            this.progressPanelMain.Top = this.treeListArtikelgruppen.Height / 2 - this.progressPanelMain.Height / 2;
        }

        #endregion

    }
}
