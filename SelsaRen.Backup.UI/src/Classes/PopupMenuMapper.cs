/*
 * Copies or links DevExpress bar menu items, using GetAllItems to walk nested submenus
 * depth-first. The copy methods add every item they find, including items inside submenus, flat
 * into the target submenu. MapContextMenu hooks click handlers so that clicking a source item
 * clicks its mapped counterpart.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars;

namespace SelsaRen.Backup.UI.Classes
{
    public class PopupMenuMapper
    {
        public static void CopyPopupMenuToSubMenu( PopupMenu menu, BarSubItem subMenu )
        {
            foreach( BarItemLink item in GetAllItems( menu.ItemLinks ) )
                subMenu.AddItem( item.Item );
        }
        public static void CopyPopupMenuToSubMenu( BarSubItem subMenuFrom, BarSubItem subMenuTo)
        {
            foreach( BarItemLink item in GetAllItems( subMenuFrom.ItemLinks ) )
                subMenuTo.AddItem( item.Item );
        }

        /// <summary>
        /// Maps the context menu.
        /// </summary>
        /// <param name="menu">The menu.</param>
        /// <param name="map">The map.</param>
        public static void MapContextMenu( PopupMenu menu, IDictionary<BarItem, BarItem> map, bool copyHeaders = true )
        {
            foreach( BarItemLink itemLink in GetAllItems( menu.ItemLinks ) )
            {
                BarItem newItem;

                // Items with no entry in the map are skipped. Each call adds another handler, so
                // mapping the same menu twice makes one click fire the target twice.
                if( map.TryGetValue( itemLink.Item, out newItem ) )
                {
                    //Raise event for corresponding item, from source menu (XtraBars)                
                    itemLink.Item.ItemClick += ( sender, args ) =>
                    {
                        newItem.PerformClick();
                    };
                }
            }
        }

        /// <summary>
        /// Gets all items from BarItemLink collection.
        /// </summary>
        /// <param name="items">Collection of items.</param>
        /// <returns></returns>
        private static IEnumerable<BarItemLink> GetAllItems( BarItemLinkCollection items )
        {
            foreach( BarItemLink item in items )
            {
                yield return item;

                // Only links whose type is exactly BarSubItemLink are descended into. The submenu
                // link itself is yielded before its children, giving the order File, File>Open,
                // File>Save, Edit.
                if( item.GetType() == typeof( BarSubItemLink ) )
                {
                    BarSubItem item2 = item.Item as BarSubItem;
                    if( item2 != null )
                    {
                        foreach( BarItemLink item3 in GetAllItems( item2.ItemLinks ) )
                            yield return item3;
                    }
                }
            }
        }
    }
}
