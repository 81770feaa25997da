/*
 * Brings the ClassMenu table of an install DataSet in line with the menu entries an installer
 * declares for the current application. Prepare makes sure the table and its ten data columns
 * exist and adds two hidden flag columns. It then marks each declared entry's row as found or
 * appends it, and finally removes every row that was neither found nor appended. Any append or
 * removal sets the "geändert" field in the first row of the DataSet's System table.
 * AppClassMenuEntry is the plain value object the installer supplies; its ten menu fields are
 * matched against the table columns.
 */
using System.Data;
using System.Linq;

namespace garsavan.Basics.Sage.Install.ClassMenu
{
    /// <summary>
    /// Stateless; all working state lives in the passed DataSet, including the per-run exists and
    /// add flags.
    /// </summary>
    public static class ClassMenuTable
    {

        
        /// <summary>
        /// Whenever a row is added or removed, ds must contain a System table with at least one row
        /// and a "geändert" column, or the indexing there throws. A run with no changes never
        /// touches that table.
        /// </summary>
        public static void Prepare(Sagede.OfficeLine.Engine.Mandant mandant, AppInstallerBase obj, System.Data.DataSet ds)
        {
            DataTable tbClassMenu;
            if (!ds.Tables.Contains("ClassMenu"))
            {
                tbClassMenu = new DataTable("ClassMenu");
                tbClassMenu.Columns.Add("Caption", typeof(string));
                tbClassMenu.Columns.Add("ClassName", typeof(string));
                tbClassMenu.Columns.Add("Command", typeof(string));
                tbClassMenu.Columns.Add("IsFolder", typeof(bool));
                tbClassMenu.Columns.Add("IsModal", typeof(bool));
                tbClassMenu.Columns.Add("IsBeginGroup", typeof(bool));
                tbClassMenu.Columns.Add("Parent", typeof(string));
                tbClassMenu.Columns.Add("PluginLibrary", typeof(string));
                tbClassMenu.Columns.Add("PluginClass", typeof(string));
                tbClassMenu.Columns.Add("PluginMethod", typeof(string));
                tbClassMenu.Columns.Add("exists", typeof(bool));
                // Hidden mapping keeps these per-run flags out of XML written from the DataSet, so
                // only the ten menu columns are persisted.
                tbClassMenu.Columns["exists"].ColumnMapping = MappingType.Hidden;
                tbClassMenu.Columns.Add("add", typeof(bool));
                tbClassMenu.Columns["add"].ColumnMapping = MappingType.Hidden;
                
                ds.Tables.Add(tbClassMenu);
            } 
            else 
            {     
                // An existing table may lack some data columns; each is added only when missing,
                // and rows already present keep their values, with DBNull in any newly added
                // column.
                tbClassMenu = ds.Tables["ClassMenu"];
                if (!tbClassMenu.Columns.Contains("Caption"))
                {
                    tbClassMenu.Columns.Add("Caption", typeof(string));
                }
                if (!tbClassMenu.Columns.Contains("ClassName"))
                {
                    tbClassMenu.Columns.Add("ClassName", typeof(string));
                }
                if (!tbClassMenu.Columns.Contains("Command"))
                {
                    tbClassMenu.Columns.Add("Command", typeof(string));
                }
                if (!tbClassMenu.Columns.Contains("IsFolder"))
                {
                    tbClassMenu.Columns.Add("IsFolder", typeof(bool));
                }
                if (!tbClassMenu.Columns.Contains("IsModal"))
                {
                    tbClassMenu.Columns.Add("IsModal", typeof(bool));
                }
                if (!tbClassMenu.Columns.Contains("IsBeginGroup"))
                {
                    tbClassMenu.Columns.Add("IsBeginGroup", typeof(bool));
                }
                if (!tbClassMenu.Columns.Contains("Parent"))
                {
                    tbClassMenu.Columns.Add("Parent", typeof(string));
                }
                if (!tbClassMenu.Columns.Contains("PluginLibrary"))
                {
                    tbClassMenu.Columns.Add("PluginLibrary", typeof(string));
                }
                if (!tbClassMenu.Columns.Contains("PluginClass"))
                {
                    tbClassMenu.Columns.Add("PluginClass", typeof(string));
                }
                if (!tbClassMenu.Columns.Contains("PluginMethod"))
                {
                    tbClassMenu.Columns.Add("PluginMethod", typeof(string));
                }
                // Both flag columns start empty for every row already in the table, which lets the
                // removal pass treat unmarked rows as stale.
                tbClassMenu.Columns.Add("exists", typeof(bool));
                tbClassMenu.Columns["exists"].ColumnMapping = MappingType.Hidden;
                tbClassMenu.Columns.Add("add", typeof(bool));
                tbClassMenu.Columns["add"].ColumnMapping = MappingType.Hidden;
            }

            // Only entries whose Application equals the session's application token name take
            // part; entries for other applications neither add rows nor protect existing ones.
            foreach (AppClassMenuEntry menuEntry in obj.ClassMenu)
            {
                if (menuEntry.Application == mandant.ParentSession.ApplicationToken.Name)
                {
                    // A row matches only if all ten fields agree as strings. The first matching
                    // row is taken, so an identical duplicate row stays unmarked and is removed
                    // below.
                    System.Data.DataRow r = System.Linq.Enumerable.Where(System.Linq.Enumerable.Cast<System.Data.DataRow>(tbClassMenu.Rows), 
                        rr=>
                        {
                            if (rr["Caption"].ToString() == menuEntry.Caption)
                            {
                                if (rr["ClassName"].ToString() == menuEntry.ClassName)
                                {
                                    if (rr["Command"].ToString() == menuEntry.Command)
                                    {
                                        // Bools compare through ToString: a cell holding true
                                        // gives "True", and an IsFolder of true also gives "True",
                                        // so they match; a DBNull cell gives "" and matches
                                        // neither true nor false.
                                        if (rr["IsFolder"].ToString() == menuEntry.IsFolder.ToString())
                                        {
                                            if (rr["IsModal"].ToString() == menuEntry.IsModal.ToString())
                                            {
                                                if (rr["IsBeginGroup"].ToString() == menuEntry.IsBeginGroup.ToString())
                                                {
                                                    if (rr["Parent"].ToString() == menuEntry.Parent)
                                                    {
                                                        if (rr["PluginLibrary"].ToString() == menuEntry.PluginLibrary)
                                                        {
                                                            if (rr["PluginClass"].ToString() == menuEntry.PluginClass)
                                                            {
                                                                if (rr["PluginMethod"].ToString() == menuEntry.PluginMethod)
                                                                {
                                                                    return true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            return false;
                        } 
                    ).FirstOrDefault();

                    // No matching row means the entry is new: it is appended with add set so the
                    // removal pass keeps it, and the change is recorded in the System table.
                    if (r == null)
                    {
                        //Hinzufügen
                        r = tbClassMenu.NewRow();
                        r["Caption"] = menuEntry.Caption;
                        r["ClassName"] = menuEntry.ClassName;
                        r["Command"] = menuEntry.Command;
                        r["IsFolder"] = menuEntry.IsFolder;
                        r["IsModal"] = menuEntry.IsModal;
                        r["IsBeginGroup"] = menuEntry.IsBeginGroup;
                        r["Parent"] = menuEntry.Parent;
                        r["PluginLibrary"] = menuEntry.PluginLibrary;
                        r["PluginClass"] = menuEntry.PluginClass;
                        r["PluginMethod"] = menuEntry.PluginMethod;
                        // The new row's exists stays DBNull, but add alone lets it survive the
                        // removal pass. If the same entry appears twice in obj.ClassMenu, the
                        // second one finds this row and sets exists instead of adding another.
                        r["add"] = true;

                        tbClassMenu.Rows.Add(r);
                        ds.Tables["System"].Rows[0]["geändert"] = true;
                    }
                    else
                    {
                        //Vorhanden
                        r["exists"] = true;
                    }
                }
            }

            //Löschen, wenn nicht vorhanden
            for (int i = tbClassMenu.Rows.Count - 1; i >= 0; i--)
            {
                // Runs backwards so RemoveAt does not shift rows that are still to be visited.
                // Example: with rows A, B, C and B stale, i=2 keeps C, i=1 removes B and i=0 keeps
                // A; a forward loop would step past the row that slides into the freed index.
                DataRow r = tbClassMenu.Rows[i];
                // The flags are compared as strings, so DBNull ("") counts as not set; a row
                // survives when either flag is true.
                if (r["exists"].ToString() != true.ToString())
                {
                    if (r["add"].ToString() != true.ToString())
                    {
                        // Any row not matched by an entry of the current application is deleted,
                        // even a row that matches an entry of another application.
                        tbClassMenu.Rows.RemoveAt(i);
                        ds.Tables["System"].Rows[0]["geändert"] = true;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Holds one menu item as declared by an installer; Prepare matches every field except
    /// Application against the ClassMenu table and uses Application only to filter by the running
    /// application.
    /// </summary>
    public class AppClassMenuEntry
    {
        #region Public Properties

        /// <summary>
        /// Compared with the session's ApplicationToken.Name; entries with any other value are
        /// ignored by Prepare.
        /// </summary>
        public string Application { get; set; }
        /// <exclude/>
        public string ClassName { get; set; }
        /// <exclude/>
        public string Parent { get; set; }
        /// <exclude/>
        public string Caption { get; set; }
        /// <exclude/>
        public bool IsFolder { get; set; }
        /// <exclude/>
        public bool IsModal { get; set; }
        /// <exclude/>
        public bool IsBeginGroup { get; set; }
        /// <exclude/>
        public string Command { get; set; }
        /// <exclude/>
        public string PluginLibrary { get; set; }
        /// <exclude/>
        public string PluginClass { get; set; }
        /// <exclude/>
        public string PluginMethod { get; set; }
        #endregion Public Properties
        #region Constructors
        /// <exclude/>
        public AppClassMenuEntry(string application, string classname,
                                 string parent, string caption,
                                 bool isFolder, bool isBeginGroup, string command,
                                 string pluginLibrary, string pluginClass, string pluginMethod,
                                 bool isModal)
        {
            // The positional parameters differ from the property order: isBeginGroup comes before
            // command, and isModal is last.
            Application = application;
            ClassName = classname;
            Parent = parent;
            Caption = caption;
            IsFolder = isFolder;
            IsModal = isModal;
            IsBeginGroup = isBeginGroup;
            Command = command;
            PluginLibrary = pluginLibrary;
            PluginClass = pluginClass;
            PluginMethod = pluginMethod;
        }
        /// <exclude/>
        public AppClassMenuEntry(string application, string classname,
                                 string parent, string caption,
                                 bool isFolder, bool isBeginGroup, string command,
                                 string pluginLibrary, string pluginClass, string pluginMethod)
        {
            // Same as the first constructor but without an isModal argument, so IsModal is always
            // false.
            Application = application;
            ClassName = classname;
            Parent = parent;
            Caption = caption;
            IsFolder = isFolder;
            IsModal = false;
            IsBeginGroup = isBeginGroup;
            Command = command;
            PluginLibrary = pluginLibrary;
            PluginClass = pluginClass;
            PluginMethod = pluginMethod;
        }
        #endregion Constructors
    }
}
