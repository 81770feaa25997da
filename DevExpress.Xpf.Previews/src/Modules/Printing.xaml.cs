/*
 * Produces an employee document from XAML data templates and shows it in the preview. The link is
 * configured first, its document is then created, and only after that is the link assigned as the
 * preview's source. Detail data is supplied one row at a time through the CreateDetail event.
 */
using DevExpress.Xpf.Printing;
using System;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows;
using DevExpress.Xpf.Printing.Native;
using DevExpress.Xpf.Printing.Backstage;
using DevExpress.Xpf.Editors;
using System.Windows.Threading;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class Printing : PreviewModuleBase {
		public Printing() {
			InitializeComponent();
			TemplatedLink link = CreateLink();
			link.CreateDocument();
			this.preview.DocumentSource = link;
		}
		TemplatedLink CreateLink() {
			var link = new SimpleLink();
			// FindResource throws if a key is missing. These lookups rely on the resources already
			// loaded by InitializeComponent.
			link.ReportHeaderTemplate = (DataTemplate)FindResource("reportHeaderTemplate");
			link.DetailTemplate = (DataTemplate)FindResource("detailTemplate");
			link.ReportFooterTemplate = (DataTemplate)FindResource("reportFooterTemplate");
			link.PageFooterTemplate = (DataTemplate)FindResource("pageFooterTemplate");
			link.DetailCount = Employees.Count;
			link.DocumentName = "Employees";
			link.ReportFooterData = String.Format("Generated on {0}", System.DateTime.Now);
			link.ReportFooterData += String.Format(" by {0}\\{1}", Environment.UserDomainName, Environment.UserName);
			link.CreateDetail += new EventHandler<CreateAreaEventArgs>(link_CreateDetail);
			return link;
		}		
		void link_CreateDetail(object sender, CreateAreaEventArgs e) {
			// DetailCount equals Employees.Count, so DetailIndex selects each employee once, in
			// list order.
			e.Data = Employees[e.DetailIndex];
		}
	}
}
