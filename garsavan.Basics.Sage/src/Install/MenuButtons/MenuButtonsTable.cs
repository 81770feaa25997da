/*
 * Reconciles the MenuButtons table of the installer DataSet with the running application's button
 * definitions, and flags the System row as changed whenever the table gains or loses a row. The
 * table is created or given any missing columns. Two helper columns then mark the rows matched in
 * this run and the rows appended in this run, and a second pass deletes every row carrying neither
 * mark. The method reads and writes ds.Tables["System"].Rows[0], so the caller must have created
 * that table with a row first, as InstallToXml does.
 */
using System.Data;
using System.Linq;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Install.MenuButtons
{
    public static class MenuButtonsTable
    {
        /// <summary>
        /// MenuButons in Objekt und Tabelle einlesen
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
        public static void Prepare(Mandant mandant, AppInstallerBase obj, DataSet ds)
        {
            DataTable table;

            if (!ds.Tables.Contains("MenuButtons"))
            {
                // A dataset without this table, as on a first run, starts with an empty table, so
                // every definition below is appended and the file is flagged as changed.
                table = new("MenuButtons");
                table.Columns.Add("Caption", typeof(string));
                table.Columns.Add("Command", typeof(string));
                table.Columns.Add("IsBeleg", typeof(bool));
                table.Columns.Add("IsFolder", typeof(bool));
                table.Columns.Add("IsBeginGroup", typeof(bool));
                table.Columns.Add("IsVkBeleg", typeof(bool));
                table.Columns.Add("Parent", typeof(string));
                table.Columns.Add("PluginLibrary", typeof(string));
                table.Columns.Add("PluginClass", typeof(string));
                table.Columns.Add("PluginMethod", typeof(string));

                table.Columns.Add("exists", typeof(bool));
                table.Columns["exists"].ColumnMapping = MappingType.Hidden;
                table.Columns.Add("add", typeof(bool));
                table.Columns["add"].ColumnMapping = MappingType.Hidden;

                ds.Tables.Add(table);
            }
            else
            {
                table = ds.Tables["MenuButtons"];
                // Columns missing from an older file are added with DBNull in the existing rows,
                // and these cells compare as empty strings below.
                if (!table.Columns.Contains("Caption"))
                {
                    table.Columns.Add("Caption", typeof(string));
                }
                if (!table.Columns.Contains("Command"))
                {
                    table.Columns.Add("Command", typeof(string));
                }
                if (!table.Columns.Contains("IsBeleg"))
                {
                    table.Columns.Add("IsBeleg", typeof(bool));
                }
                if (!table.Columns.Contains("IsFolder"))
                {
                    table.Columns.Add("IsFolder", typeof(bool));
                }
                if (!table.Columns.Contains("IsBeginGroup"))
                {
                    table.Columns.Add("IsBeginGroup", typeof(bool));
                }
                if (!table.Columns.Contains("IsVkBeleg"))
                {
                    table.Columns.Add("IsVkBeleg", typeof(bool));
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

                // exists and add are added here and start as DBNull on every loaded row, so only
                // the loop below can set them to true.
                table.Columns.Add("exists", typeof(bool));
                table.Columns["exists"].ColumnMapping = MappingType.Hidden;
                table.Columns.Add("add", typeof(bool));
                table.Columns["add"].ColumnMapping = MappingType.Hidden;
            }

            foreach (var item in obj.MenuButtons)
            {
                // Definitions for other application tokens are ignored here, and rows matching
                // only such definitions are removed below.
                if (item.Application != mandant.ParentSession.ApplicationToken.Name)
                {
                    continue;
                }

                // All ten columns are compared as text. Bool cells render as "True" or "False",
                // the same as item.IsBeleg.ToString(), and a DBNull cell renders as "", so it
                // matches "" but not a null property. FirstOrDefault takes the first equal row, so
                // of two identical rows only the first gets marked.
                var row = (from rr in table.Rows.Cast<DataRow>()
                           where
                           rr["Caption"].ToString() == item.Caption &&
                           rr["Command"].ToString() == item.Command &&
                           rr["IsBeleg"].ToString() == item.IsBeleg.ToString() &&
                           rr["IsFolder"].ToString() == item.IsFolder.ToString() &&
                           rr["IsBeginGroup"].ToString() == item.IsBeginGroup.ToString() &&
                           rr["IsVkBeleg"].ToString() == item.IsVkBeleg.ToString() &&
                           rr["Parent"].ToString() == item.Parent &&
                           rr["PluginLibrary"].ToString() == item.PluginLibrary &&
                           rr["PluginClass"].ToString() == item.PluginClass &&
                           rr["PluginMethod"].ToString() == item.PluginMethod
                           select rr).FirstOrDefault();
                // With no equal row, the definition is appended with add set, which keeps it
                // through the removal pass and marks the file as changed.
                if (row == null)
                {
                    row = table.NewRow();
                    row["Caption"] = item.Caption;
                    row["Command"] = item.Command;
                    row["IsBeleg"] = item.IsBeleg;
                    row["IsFolder"] = item.IsFolder;
                    row["IsBeginGroup"] = item.IsBeginGroup;
                    row["IsVkBeleg"] = item.IsVkBeleg;
                    row["Parent"] = item.Parent;
                    row["PluginLibrary"] = item.PluginLibrary;
                    row["PluginClass"] = item.PluginClass;
                    row["PluginMethod"] = item.PluginMethod;

                    row["add"] = true;

                    table.Rows.Add(row);

                    ds.Tables["System"].Rows[0]["geändert"] = true;
                }
                else
                {
                    // A matched row is kept unchanged; matching alone does not flag a change.
                    row["exists"] = true;
                }
            }

            // Walking from the end keeps RemoveAt from shifting rows not yet visited. For example,
            // with rows A (exists), B (unmarked) and C (add), only B is removed; the System row is
            // flagged once per removal.
            for (int i = table.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = table.Rows[i];
                // Markers are compared as text, so DBNull, which renders as "", counts as unset.
                if (row["exists"].ToString() == true.ToString())
                {
                    continue;
                }

                if (row["add"].ToString() == true.ToString())
                {
                    continue;
                }

                table.Rows.RemoveAt(i);
                ds.Tables["System"].Rows[0]["geändert"] = true;
            }
        }
    }
}
