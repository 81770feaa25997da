/*
 * Serves as a DevExpress TreeList virtual-mode data source for the server explorer, holding
 * SqlServerInfo entries and giving each server its databases as child nodes. System databases are
 * left out of a server's children unless the ShowSysDatabases setting is on. The cell value hooks
 * do nothing.
 */
using System.Collections.Generic;
using SelsaRen.Backup.Shared;
using SelsaRen.Backup.UI.Properties;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace SelsaRen.Backup.UI.Classes
{
    /// <summary>
    /// Datasource for server explorer control
    /// </summary>
    public class ServerExplorerDatasource : List<SqlServerInfo>, TreeList.IVirtualTreeListData
    {
        /// <summary>
        /// Get children for list node
        /// </summary>
        /// <param name="e"></param>
        void TreeList.IVirtualTreeListData.VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo e)
        {
            // Nodes that are not SqlServerInfo, such as the database nodes, leave e.Children
            // unset.
            SqlServerInfo instance = e.Node as SqlServerInfo;
            if (instance != null)
            {
                // Filtering happens only when system databases are hidden and the list exists; a
                // null Databases goes to the else branch and null is passed on as the children.
                if (Settings.Default.ShowSysDatabases == false && instance.Databases != null)
                {
                    DatabaseInfo[] databases = instance.Databases.ToArray();
                    // A new list is built, so instance.Databases itself is not changed; for
                    // example, with three databases of which two have IsSystemDatabase set, the
                    // children hold the remaining one.
                    List<DatabaseInfo> list = new List<DatabaseInfo>();
                    foreach (DatabaseInfo info in databases)
                    {
                        if (info.IsSystemDatabase == false)
                        {
                            list.Add(info);
                        }
                    }

                    e.Children = list;
                }
                else
                {
                    // Shows every database, system ones included.
                    e.Children = instance.Databases;
                }
            }
        }

        /// <summary>
        /// Get cell value
        /// </summary>
        /// <param name="e"></param>
        void TreeList.IVirtualTreeListData.VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo e)
        { }

        /// <summary>
        /// Set cell value
        /// </summary>
        /// <param name="e"></param>
        void TreeList.IVirtualTreeListData.VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo e)
        { }
    }
}
