/*
 * Binds the same hierarchical department data to the accordion, selects and expands one nested
 * detail group, then disables the third department and the seventh employee of the first
 * department.
 */
using DevExpress.Xpf.Accordion;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Previews.Data;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class AccordionTreeViewModePreview : PreviewModuleBase {
		IEnumerable<HierarchicalEmployeeDepartment> DataSource { get; set; }
		public AccordionTreeViewModePreview() {
			InitializeComponent();
			SetDataSource();
			ExpandChildItem();
			DisableItems();
		}
		void SetDataSource() {
			DataSource = HierarchicalEmployeesData.CreateDataSource(Employees);
			accordion.ItemsSource = DataSource;
		}
		/// <summary>
		/// Selects the second detail group of the second employee in the first department and
		/// expands it. It must run after SetDataSource, because it reads DataSource.
		/// </summary>
		void ExpandChildItem() {
			accordion.SelectedItem = DataSource.First().Employees[1].EmployeeDetailGroups[1];
			accordion.ExpandItem(accordion.SelectedItem);
		}
		void DisableItems() {
			DataSource.ElementAt(2).IsInteractive = false;
			DataSource.First().Employees[6].IsInteractive = false;
		}
	}
}
