/*
 * Bar designer preview page: after the markup loads, it links two popup menu controls to named
 * popup menus. It then fills three drag borders with drag elements for the same bar item, the
 * second set to Copy and the third to DragDrop. A LayoutUpdated handler records the bar manager's
 * screen position.
 */
using System;
using System.Windows;
using System.Windows.Resources;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Bars.Customization;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Previews.Modules
{
	public partial class DXBarsDesignerPreviewModule : PreviewModuleBase
	{

		public DXBarsDesignerPreviewModule()
		{
			InitializeComponent();

			barManager.LayoutUpdated += new EventHandler(barManager_LayoutUpdated);

			UpdateMenu("popupMenu", popupMenuControl);
			UpdateMenu("popupMenu2", popupMenuControl2);
			dragBorder1.Child = new BarItemDragElementContent(bNew);
			dragBorder2.Child = new BarItemDragElementContent(bNew);
			BarDragProvider.SetDragType(dragBorder2.Child, DragType.Copy);
			dragBorder3.Child = new BarItemDragElementContent(bNew);
			BarDragProvider.SetDragType(dragBorder3.Child, DragType.DragDrop);
		}
		void UpdateMenu(string menuResourceKey, PopupMenuBarControl popupMenuControl)
		{
			// The cast throws if the named element exists but is not a PopupMenu.
			PopupMenu popupMenu = (PopupMenu)FindName(menuResourceKey);
			popupMenuControl.LinksHolder = popupMenu;			
		}
		#region preview scroll bug workaround
		private bool skipLayoutUpdate;
		Point lastManagerScreenPoint = new Point(0.0, 0.0);
		void barManager_LayoutUpdated(object sender, EventArgs e)
		{
			if(skipLayoutUpdate)
				return;
			try
			{
				Point screenPoint = new Point();
				try
				{
					// PointToScreen throws when the element has no presentation source; the empty
					// catch keeps the origin point instead.
					screenPoint = barManager.PointToScreen(new Point(0.0, 0.0));
				}
				catch { }
				lastManagerScreenPoint = screenPoint;
			}
			finally
			{
				// Set in finally, so only the first layout pass does any work, even if recording
				// fails.
				skipLayoutUpdate = true;
			}
		}
		#endregion
	}
}
