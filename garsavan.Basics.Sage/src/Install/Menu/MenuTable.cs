using System.Data;
using System.Linq;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Install.Menu
{
    /// <summary>
    /// Reconciles the "Menu" table of the state file with the menu entries declared in code for the
    /// current application.
    /// </summary>
    public static class MenuTable
    {
        /// <summary>
        /// Menü in Objekt und Tabelle einlesen
        /// Im Objekt liegt das Menü so vor, wie es programmiert und gebaut werden soll.
        /// Wenn die Anpassung komplizierter wird, so werden die beiden Tabellen abgeglichen.
        /// In der Tabelle werden dann auch Eintträge markiert, die zum löschen vorgesehen sind (von Hand, Buildname beachten)
        /// oder es werden Einträge hinzugefügt (von Hand)
        /// 
        /// Bei der Anpassung betrachte ich die Tabelle als führend,
        /// d.h. Eintäge, für die im Tabellentext add auf TRUE steht, bleiben bestehen.
        /// Alle anderen, die im Objekt nicht mehr vorhanden sind werden gelöscht.
        /// Zu den Einträgen in der Tabelle, die noch im Objekt stehen wird existiert gesetzt (in diesem Fall auf true).
        /// Alle im Objekt vorhandenen Einträge, die in der Tabelle nicht bestehen, werden der Tabelle neu hinzugefügt.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="ds"></param>
        public static void Prepare(Mandant mandant, AppInstallerBase obj, DataSet ds)
        {
            DataTable table;
            if (!ds.Tables.Contains("Menu"))
            {
                table = new("Menu");
                table.Columns.Add("Caption", typeof(string));
                table.Columns.Add("Command", typeof(string));
                table.Columns.Add("IsFolder", typeof(bool));
                table.Columns.Add("Name", typeof(string));
                table.Columns.Add("Parent", typeof(string));

                table.Columns.Add("PluginLibrary", typeof(string));
                table.Columns.Add("PluginClass", typeof(string));
                table.Columns.Add("PluginMethod", typeof(string));

                // "exists" and "add" are hidden so they stay in memory only and are rebuilt on
                // every run.
                table.Columns.Add("exists", typeof(bool));
                table.Columns["exists"].ColumnMapping = MappingType.Hidden;
                table.Columns.Add("add", typeof(bool));
                table.Columns["add"].ColumnMapping = MappingType.Hidden;

                ds.Tables.Add(table);
            }
            else
            {
                table = ds.Tables["Menu"];
                if (!table.Columns.Contains("Caption"))
                {
                    table.Columns.Add("Caption", typeof(string));
                }
                if (!table.Columns.Contains("Command"))
                {
                    table.Columns.Add("Command", typeof(string));
                }
                if (!table.Columns.Contains("IsFolder"))
                {
                    table.Columns.Add("IsFolder", typeof(bool));
                }
                if (!table.Columns.Contains("Name"))
                {
                    table.Columns.Add("Name", typeof(string));
                }
                if (!table.Columns.Contains("Parent"))
                {
                    table.Columns.Add("Parent", typeof(string));
                }

                if (!table.Columns.Contains("PluginLibrary"))
                {
                    table.Columns.Add("PluginLibrary", typeof(string));
                }
                if (!table.Columns.Contains("PluginClass"))
                {
                    table.Columns.Add("PluginClass", typeof(string));
                }
                if (!table.Columns.Contains("PluginMethod"))
                {
                    table.Columns.Add("PluginMethod", typeof(string));
                }

                // These are added without a check because hidden columns are never written, so a
                // loaded file cannot contain them.
                table.Columns.Add("exists", typeof(bool));
                table.Columns["exists"].ColumnMapping = MappingType.Hidden;
                table.Columns.Add("add", typeof(bool));
                table.Columns["add"].ColumnMapping = MappingType.Hidden;
            }

            foreach (var item in obj.Menu)
            {
                // Entries of other applications are ignored here; their rows therefore count as
                // missing and are removed below.
                if (item.Application != mandant.ParentSession.ApplicationToken.Name)
                {
                    continue;
                }

                // A row matches only if all eight fields are equal; a change to any field makes
                // the entry a new row and the old one a removal.
                var row = (from rr in table.Rows.Cast<DataRow>()
                           where
                           rr["Caption"].ToString() == item.Caption &&
                           rr["Command"].ToString() == item.Command &&
                           rr["IsFolder"].ToString() == item.IsFolder.ToString() &&
                           rr["Name"].ToString() == item.Name &&
                           rr["Parent"].ToString() == item.Parent &&
                           rr["PluginLibrary"].ToString() == item.PluginLibrary &&
                           rr["PluginClass"].ToString() == item.PluginClass &&
                           rr["PluginMethod"].ToString() == item.PluginMethod
                           select rr).FirstOrDefault();
                if (row == null)
                {
                    row = table.NewRow();
                    row["Caption"] = item.Caption;
                    row["Command"] = item.Command;
                    row["IsFolder"] = item.IsFolder;
                    row["Name"] = item.Name;
                    row["Parent"] = item.Parent;
                    row["PluginLibrary"] = item.PluginLibrary;
                    row["PluginClass"] = item.PluginClass;
                    row["PluginMethod"] = item.PluginMethod;

                    row["add"] = true;

                    table.Rows.Add(row);

                    // Any added row flags the file as changed so the database install rewrites the
                    // entries.
                    ds.Tables["System"].Rows[0]["geändert"] = true;
                }
                else
                {
                    row["exists"] = true;
                }
            }

            // Walks backwards so RemoveAt does not shift rows still to be visited.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = table.Rows[i];
                // Rows kept are those matched in code or added in this run; an unset flag reads as
                // empty text, not "True".
                if (row["exists"].ToString() == true.ToString())
                {
                    continue;
                }

                if (row["add"].ToString() == true.ToString())
                {
                    continue;
                }

                table.Rows.RemoveAt(i);
                // Removing a stale row also flags the file as changed.
                ds.Tables["System"].Rows[0]["geändert"] = true;
            }
        }
    }
}
