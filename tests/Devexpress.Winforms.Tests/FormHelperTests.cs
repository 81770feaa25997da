/*
 * Checks that FormHelper stores a form's bounds and its grid's column layout in a SQLite settings
 * store and puts both back on a new form. A first KundenForm is moved, its columns reordered,
 * resized and hidden, and stored; a second, fresh KundenForm loads from a new store on the same
 * file and is compared. Both forms are built and used on the shared UI thread through Ui.Run, and
 * each test instance deletes its own temp file in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using garsavan.Basics.Core.Data;
using garsavan.Basics.Devexpress.Winforms.Helpers;
using Xunit;

namespace Devexpress.Winforms.Tests
{
    public class FormHelperTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own database file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "FormHelperTests." + Guid.NewGuid().ToString("N") + ".db");

        public void Dispose() => File.Delete(file);

        public class Kunde
        {
            public string Name { get; set; }
            public string Ort { get; set; }
            public int Umsatz { get; set; }
        }

        /// <summary>A form as the designer builds it: a grid with three columns over a list of customers.</summary>
        private class KundenForm : Form
        {
            public readonly GridControl Grid = new GridControl { Name = "gcKunden", Dock = DockStyle.Fill };
            public readonly GridView View = new GridView { Name = "gvKunden" };

            public KundenForm()
            {
                Name = "KundenForm";
                // Manual keeps the Bounds set in code instead of letting Windows choose a start
                // position.
                StartPosition = FormStartPosition.Manual;
                Grid.MainView = View;
                // The three columns start visible in field order, with VisibleIndex 0, 1 and 2.
                View.Columns.AddRange(new[] { "Name", "Ort", "Umsatz" }.Select((f, i) => new GridColumn { Name = "col" + f, FieldName = f, VisibleIndex = i }).ToArray());
                Grid.DataSource = new[] { new Kunde { Name = "Abel", Ort = "Bonn", Umsatz = 10 }, new Kunde { Name = "Brandt", Ort = "Köln", Umsatz = 20 } };
                Controls.Add(Grid);
            }
        }

        /// <summary>
        /// Single throws when no column, or more than one, has the field name.
        /// </summary>
        private static GridColumn Column(KundenForm form, string field) => form.View.Columns.Single(c => c.FieldName == field);

        [Fact]
        public void StoreFormSettings_and_LoadFormSettings_round_trip_the_geometry_and_the_grid_layout()
        {
            Ui.Run(() =>
            {
                using (var store = new DataStoreSQLite(file, "anna", 1))
                using (var form = new KundenForm())
                {
                    // Each of the four changes below differs from the defaults, so the second form
                    // shows whether it was stored and loaded.
                    form.Bounds = new System.Drawing.Rectangle(40, 30, 520, 410);
                    Column(form, "Umsatz").VisibleIndex = 0;
                    Column(form, "Name").Width = 140;
                    Column(form, "Ort").Visible = false;
                    FormHelper.StoreFormSettings(store, form);
                }

                using (var store = new DataStoreSQLite(file, "anna", 1))
                using (var form = new KundenForm())
                {
                    // The new form starts with the default layout; only loading can make the
                    // asserts below pass.
                    FormHelper.LoadFormSettings(store, form);
                    Assert.Equal(new System.Drawing.Rectangle(40, 30, 520, 410), form.Bounds);
                    // Ort is hidden and Umsatz moved to the front, so the visible order is Umsatz,
                    // Name.
                    Assert.Equal(new[] { "Umsatz", "Name" }, form.View.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Select(c => c.FieldName));
                    Assert.Equal(140, Column(form, "Name").Width);
                    // Loading the layout must leave the rows and their order as the data source
                    // gives them.
                    Assert.Equal("Brandt", ((Kunde)form.View.GetRow(1)).Name);
                }
                // Ui.Run needs a result, so the body returns a dummy true.
                return true;
            });
        }
    }
}
