/*
 * Syncs the "CommonMethod" table of a DataSet with the common-method entries of an installer for
 * the current application. Prepare first makes sure the table has the data columns that
 * CommonMethodAdjustment.Execute reads, plus two hidden flag columns. Each entry either marks its
 * matching row as existing or adds a new row flagged as added. A backward pass then removes the
 * rows that carry neither flag. Every addition or removal sets "geändert" on the first row of the
 * System table. AppCommonMethodEntry is the item type whose fields fill the columns.
 */
using Sagede.OfficeLine.Engine;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace garsavan.Basics.Sage.Install.CommonMethod
{
    public static class CommonMethodTable
    {
        public static void Prepare(Mandant mandant, AppInstallerBase obj, DataSet ds)
        {
            DataTable t;
            // A fresh table gets every data column plus the two flag columns.
            if (!ds.Tables.Contains("CommonMethod"))
            {
                t = new DataTable("CommonMethod");
                t.Columns.Add("Command", typeof(string));
                t.Columns.Add("Description", typeof(string));
                t.Columns.Add("Method", typeof(string));
                t.Columns.Add("PropertyName", typeof(string));
                t.Columns.Add("Token", typeof(string));
                t.Columns.Add("PluginLibrary", typeof(string));
                t.Columns.Add("PluginClass", typeof(string));
                t.Columns.Add("PluginMethod", typeof(string));
                // exists and add are working flags for this method. Hidden mapping keeps them out
                // of any XML written from the set.
                t.Columns.Add("exists", typeof(bool)).ColumnMapping = MappingType.Hidden;
                t.Columns.Add("add", typeof(bool)).ColumnMapping = MappingType.Hidden;

                ds.Tables.Add(t);
            }
            else
            {
                // A table already in the set gets only the data columns it lacks.
                t = ds.Tables["CommonMethod"];

                if (!t.Columns.Contains("Command"))
                    t.Columns.Add("Command", typeof(string));

                if (!t.Columns.Contains("Description"))
                    t.Columns.Add("Description", typeof(string));

                if (!t.Columns.Contains("Method"))
                    t.Columns.Add("Method", typeof(string));

                if (!t.Columns.Contains("PropertyName"))
                    t.Columns.Add("PropertyName", typeof(string));

                if (!t.Columns.Contains("Token"))
                    t.Columns.Add("Token", typeof(string));

                if (!t.Columns.Contains("PluginLibrary"))
                    t.Columns.Add("PluginLibrary", typeof(string));

                if (!t.Columns.Contains("PluginClass"))
                    t.Columns.Add("PluginClass", typeof(string));
                if (!t.Columns.Contains("PluginMethod"))
                    t.Columns.Add("PluginMethod", typeof(string));

                // The flag columns are added without a Contains check, so this table must not
                // already have them.
                t.Columns.Add("exists", typeof(bool)).ColumnMapping = MappingType.Hidden;
                t.Columns.Add("add", typeof(bool)).ColumnMapping = MappingType.Hidden;
            }

            foreach (var item in obj.CommonMethod)
            {
                // Entries for other applications are skipped, so their rows stay unmarked and are
                // removed by the loop below.
                if (item.Application != mandant.ParentSession.ApplicationToken.Name)
                    continue;

                // A row matches only when all eight data columns equal the entry's fields as
                // strings. If any single field changes, the entry gets a new row with add set, and
                // the old row, left unmarked, is removed below.
                var r = t.Rows.Cast<DataRow>().Where(rr => rr["Command"].ToString() == item.Command &&
                        rr["Description"].ToString() == item.Description &&
                        rr["Method"].ToString() == item.Method &&
                        rr["PropertyName"].ToString() == item.PropertyName &&
                        rr["Token"].ToString() == item.Token &&
                        rr["PluginLibrary"].ToString() == item.PluginLibrary &&
                        rr["PluginClass"].ToString() == item.PluginClass &&
                        rr["PluginMethod"].ToString() == item.PluginMethod
                            ).FirstOrDefault();
                if (r == null)
                {
                    var rr = t.NewRow();
                    rr["Command"] = item.Command;
                    rr["Description"] = item.Description;
                    rr["Method"] = item.Method;
                    rr["PropertyName"] = item.PropertyName;
                    rr["Token"] = item.Token;
                    rr["PluginLibrary"] = item.PluginLibrary;
                    rr["PluginClass"] = item.PluginClass;
                    rr["PluginMethod"] = item.PluginMethod;
                    rr["add"] = true;

                    t.Rows.Add(rr);
                    // Needs a System table with at least one row and a geändert column; setting
                    // the column records that this table changed.
                    ds.Tables["System"].Rows[0]["geändert"] = true;
                }
                else
                    r["exists"] = true;
            }

            // Runs backwards so that RemoveAt does not shift rows that are still to be visited.
            for (var i = t.Rows.Count - 1; i >= 0; i--)
            {
                var r = t.Rows[i];
                // An unset flag holds DBNull, whose string is empty and never equals "True", so
                // only rows marked exists or add survive.
                if (r["exists"].ToString() == true.ToString())
                    continue;

                if (r["add"].ToString() == true.ToString())
                    continue;

                t.Rows.RemoveAt(i);
                ds.Tables["System"].Rows[0]["geändert"] = true;
            }
        }
    }

    /// <summary>
    /// Holds one common method to register. Application picks the session the entry applies to, and
    /// the other eight values fill the table columns of the same names.
    /// </summary>
    public class AppCommonMethodEntry
    {
        public string Application { get; set; }
        public string Token { get; set; }
        public string PropertyName { get; set; }
        public string Method { get; set; }
        public string Description { get; set; }
        public string Command { get; set; }
        public string PluginLibrary { get; set; }
        public string PluginClass { get; set; }
        public string PluginMethod { get; set; }


        public AppCommonMethodEntry(string application, string token, string propertyName, string method, string description, string command, string pluginLibrary, string pluginClass, string pluginMethod)
        {
            Application = application;
            Token = token;
            PropertyName = propertyName;
            Method = method;
            Description = description;
            Command = command;
            PluginLibrary = pluginLibrary;
            PluginClass = pluginClass;
            PluginMethod = pluginMethod;
        }
    }
}
