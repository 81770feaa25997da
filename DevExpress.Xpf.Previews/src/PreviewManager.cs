/*
 * Builds the full set of preview groups: each new PreviewManager creates a fresh instance of every
 * group, whose constructor in turn fills its previews, and exposes them through Groups in the
 * order written.
 */
using DevExpress.Images;
using DevExpress.Xpf.Core.ThemeEditor.Interop;
using DevExpress.Xpf.Previews.Modules;
using System.Collections.Generic;

namespace DevExpress.Xpf.Previews {
	public class PreviewManager : IPreviewManager {
		/// <summary>
		/// A static constructor runs once before the first instance is created, so the images
		/// assembly is loaded before any group is built.
		/// </summary>
		static PreviewManager() {
			ImagesAssemblyLoader.Load();
		}
		public PreviewManager() {
			Groups = new List<IPreviewGroup>() {
				new AccordionGroup(),
				new BarsGroup(),
				new ChartsGroup(),
				new EditorsGroup(),
				new GridGroup(),
				new TreeListGroup(),
				new PropertyGridGroup(),
				new ReportDesignerGroup(),
				new PivotGridGroup(),
				new RibbonGroup(),
				new DockingGroup(),
				new MapGroup(),
				new TreeMapGroup(),
				new GaugesGroup(),
				new NavBarGroup(),
				new DiagramGroup(),
				new PrintingGroup(),
				new PdfViewerGroup(),
				new RichEditGroup(),
				new SpreadsheetGroup(),
				new SchedulingGroup(),
				new SchedulerGroup(),
				new LayoutControlGroup(),
				new TabControlGroup(),
				new WindowsUIGroup(),
				new CarouselGroup(),
				new StandardGroup(),
				new SplashScreenGroup(),
				new WindowsGroup(),
				new InternalGroup(),
				new BadgesGroup(),
				new DashboardGroup(),
				new GanttGroup(),
				new BreadcrumbControlGroup(),
		};
		}
		public List<IPreviewGroup> Groups { get; private set; }
	}
}
