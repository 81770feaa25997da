/*
 * Rewrites the add-in's menu rows in USysMenu and USysRegistry from the prepared Menu table.
 * Execute first deletes every row an earlier run left, recognised by the garsavanBasis source or
 * property prefix. It then inserts one USysMenu row per table row and, for non-folder rows, a
 * USysRegistry row holding the call to run. Each insert takes its Index from the current maximum
 * in USysMenu, so rows get consecutive numbers in table order. All statements go through the
 * client's ADO connection cast to GenericConnection.
 */
using Sagede.OfficeLine.Engine;
using System;
using System.Data;

namespace garsavan.Basics.Sage.Install.Menu
{
    public static class MenuAdjustment
    {
        #region(db)
        private static void CleanSysMenu(Mandant mandant)
        {
            // Every row AddSysMenu writes carries this source, folders included, so this delete
            // removes the whole previous install from USysMenu.
            string sql = "delete from USysMenu where Source='garsavanBasis'";
            var cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sql);
            cmd.ExecuteNonQuery();

            sql = "delete from USysRegistry where Token='Menu' and Property like 'garsavanBasis%'";
            cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sql);
            cmd.ExecuteNonQuery();
        }

        private static void AddSysMenu(Mandant mandant, string name, string parent, string caption, int index, int image, string form, int mode, int attrib, int country)
        {
            string sql = "insert into USysMenu ([Name], [Source], [Index], [Parent], [Image], [Caption], [Form], [Mode], [Attrib], [Country], [Option]) " +
                "Values (@name, @source, @index, @parent, @image, @caption, @form, @mode, @attrib, @country, @option)";
            var cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sql);

            cmd.AppendInParameter("name", typeof(string), name);
            cmd.AppendInParameter("source", typeof(string), "garsavanBasis");
            cmd.AppendInParameter("index", typeof(int), index);
            cmd.AppendInParameter("parent", typeof(string), parent);
            cmd.AppendInParameter("image", typeof(int), image);
            cmd.AppendInParameter("caption", typeof(string), caption);
            cmd.AppendInParameter("form", typeof(string), form);
            cmd.AppendInParameter("mode", typeof(int), mode);
            cmd.AppendInParameter("attrib", typeof(int), attrib);
            cmd.AppendInParameter("country", typeof(int), country);

            // Option is always written as 0. Source is fixed inside the method rather than passed
            // in, which is what lets CleanSysMenu find the row again.
            cmd.AppendInParameter("option", typeof(int), (int)0);
            cmd.ExecuteNonQuery();
        }

        private static void AddSysRegistry(Mandant mandant, string property, string value)
        {
            string sql = "insert into USysRegistry ([Token], [Property], [Value], [Country], [Option]) " +
                "Values (@token, @property, @value, @country, @option)";
            var cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sql);

            cmd.AppendInParameter("token", typeof(string), "Menu");
            cmd.AppendInParameter("property", typeof(string), property);
            cmd.AppendInParameter("value", typeof(string), value);
            // Token, Country and Option are fixed here; only property and value vary per entry.
            cmd.AppendInParameter("country", typeof(int), -1);

            cmd.AppendInParameter("option", typeof(int), (int)0);
            cmd.ExecuteNonQuery();

        }

        private static int GetNextIndex(Mandant mandant)
        {
            int returnvalue = 1;

            // Yields one above the highest Index anywhere in USysMenu, not only among this
            // add-in's rows, or 1 when the table is empty; for example, a highest Index of 57
            // gives 58.
            string sqlvalues = "select top 1 [index] from USysMenu order by [index] desc";

            var cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sqlvalues);
            using (Sagede.OfficeLine.Data.IGenericReader reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    returnvalue = Convert.ToInt32(reader["index"]);
                    returnvalue++;
                }
            }
            return returnvalue;
        }

        public static void Execute(Mandant mandant, DataTable table)
        {
            // Cleanup runs before the empty check, so a null or empty table removes all previously
            // installed entries and adds none.
            CleanSysMenu(mandant);

            if (table == null || table.Rows.Count == 0)
            {
                return;
            }

            foreach (DataRow row in table.Rows)
            {
                string caption = row["Caption"].ToString();
                string parent = row["Parent"].ToString();

                // The top-level "garsavan" folder under Root is skipped and never inserted here.
                if (caption == "garsavan" && parent == "Root")
                {
                    continue;
                }

                string prefix = mandant.ParentSession.ApplicationToken.Name;

                // Entries under "garsavan" hang under a folder named with the application token
                // suffix, e.g. "garsavanABF" for token "ABF".
                parent = parent == "garsavan" ? "garsavan" + prefix : parent;

                string command = row["Command"].ToString();

                // Queried anew for each row after the previous insert, so three rows with a
                // starting maximum of 57 get indexes 58, 59 and 60.
                int index = GetNextIndex(mandant);

                // IsFolder must hold a value, since Convert.ToBoolean cannot turn DBNull into a
                // bool and throws.
                bool isFolder = Convert.ToBoolean(row["IsFolder"]);
                string name = row["Name"].ToString();
                // Non-folder names get the "garsavanBasis" prefix, which is also the registry
                // property that CleanSysMenu later matches.
                name = isFolder ? name : "garsavanBasis" + name;

                string pluginLibrary = row["PluginLibrary"].ToString();
                string pluginClass = row["PluginClass"].ToString();
                string pluginMethod = row["PluginMethod"].ToString();

                // Folder rows get image 1, an empty form and attrib 0. Command rows get image 3,
                // their prefixed name as form and attrib 64. Mode 0 and country -1 are the same
                // for both.
                AddSysMenu(mandant, name, parent, caption, index, isFolder ? 1 : 3, isFolder ? "" : name, 0, isFolder ? 0 : 64, -1);
                if (!isFolder)
                {
                    // For example, library "Lib", class "Cls", method "Run" and command "X=1" give
                    // gbAddinRun("iskBasis","gEntry",2,"PluginLibrary:=Lib;PluginClass:=Cls;PluginMethod:=Run;X=1"),
                    // with the Command text appended as it stands after the last semicolon.
                    AddSysRegistry(mandant, name, "gbAddinRun(\"iskBasis\",\"gEntry\",2,\"PluginLibrary:=" + pluginLibrary + ";PluginClass:=" + pluginClass + ";PluginMethod:=" + pluginMethod + ";" + command + "\")");
                }
            }
        }
        #endregion
    }
}
