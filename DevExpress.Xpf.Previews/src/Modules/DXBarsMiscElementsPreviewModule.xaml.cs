/*
 * Preview page that, after the markup loads, puts drag elements for the same bar item into three
 * borders; the first keeps its default drag type, the second uses Copy and the third DragDrop.
 */
using System.Windows;
using System.Windows.Resources;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars.Customization;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Previews.Modules
{
	public partial class DXBarsMiscElementsPreviewModule : PreviewModuleBase
	{
		public DXBarsMiscElementsPreviewModule()
		{
			InitializeComponent();

			dragBorder1.Child = new BarItemDragElementContent(bNew);
			dragBorder2.Child = new BarItemDragElementContent(bNew);
			BarDragProvider.SetDragType(dragBorder2.Child, DragType.Copy);
			dragBorder3.Child = new BarItemDragElementContent(bNew);
			BarDragProvider.SetDragType(dragBorder3.Child, DragType.DragDrop);
		}
	}
}
