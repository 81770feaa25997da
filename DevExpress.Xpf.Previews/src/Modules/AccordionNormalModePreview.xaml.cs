/*
 * Builds hierarchical department data from Employees and binds it to the accordion, then turns off
 * interaction for one department and one employee so that disabled items appear.
 */
using DevExpress.Xpf.Accordion;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Previews.Data;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class AccordionNormalModePreview : PreviewModuleBase {
		IEnumerable<HierarchicalEmployeeDepartment> DataSource { get; set; }
		public AccordionNormalModePreview() {
			InitializeComponent();
			SetDataSource();
			DisableItems();
		}
		void SetDataSource() {
			DataSource = HierarchicalEmployeesData.CreateDataSource(Employees);
			accordion.ItemsSource = DataSource;
		}
		void DisableItems() {
			// This needs at least three departments, with seven employees in the first:
			// ElementAt(2) is the third department and Employees[6] is the seventh employee.
			DataSource.ElementAt(2).IsInteractive = false;
			DataSource.First().Employees[6].IsInteractive = false;
		}
	}
}
