/*
 * Uses the inherited Departments collection as the data context and sets it before
 * InitializeComponent, so the bindings declared in XAML see it as soon as they are created.
 */
using System.Windows;
using DevExpress.Xpf.Controls.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Layout.Core;
using DevExpress.Xpf.Map;
using DevExpress.Xpf.Scheduler;
using DevExpress.Xpf.Scheduling;
using DevExpress.Xpf.TreeMap;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.Grid.ConditionalFormattingDialog;
using System.Resources;
using DevExpress.Xpf.Navigation;

namespace DevExpress.Xpf.Previews.Modules {
	public partial class SideBar : PreviewModuleBase {
		public SideBar() {
			 this.DataContext = Departments;
			InitializeComponent();
		}
	}
}
