/*
 * Starts the filtering UI preview with a preset filter on the grid. All four conditions are joined
 * with And, so a row shows only if its job title, first name, birth date and city each match.
 */
using System;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Core.DataSources;

namespace DevExpress.Xpf.Previews.Modules {
    public partial class GridFilteringUIPreview: PreviewModuleBase  {
        public GridFilteringUIPreview() {
            InitializeComponent();
            BinaryOperator condition1 = new BinaryOperator("JobTitle", "Production Technician");
            InOperator condition2 = new InOperator("FirstName", new string[] {"Aaron", "Abel", "Ahm", "Alenka", "Alfredo"});
            BetweenOperator condition3 = new BetweenOperator("BirthDate", new DateTime(1967, 01, 01), new DateTime(1974, 01, 01));
            // A city passes if it falls in either range; for example, a city starting with B lies
            // between A and F.
            CriteriaOperator condition4 = CriteriaOperator.Or(
                new BetweenOperator("City", "A", "F"),
                new BetweenOperator("City", "K", "Z")
            );
            filterGrid.FilterCriteria = CriteriaOperator.And(condition1, condition2, condition3, condition4);
        }
    }
}
