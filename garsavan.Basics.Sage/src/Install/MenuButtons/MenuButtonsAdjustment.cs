/*
 * Rewrites the add-in's buttons in USysMenuButtons from the prepared MenuButtons table. Execute
 * deletes all rows an earlier run left, then inserts one row per table row in table order. For
 * each row, the VK flag selects the form token and the Beleg flag selects the BELEG or POSITIONEN
 * property. A new Index is taken one above the highest in that token and property, and the
 * parent's Index is looked up by caption among rows already present. Rows are inserted as the loop
 * goes, so a parent listed earlier in the table can be found by its later children.
 */
using garsavan.Basics.Core.Helpers;
using Sagede.OfficeLine.Engine;
using System;
using System.Data;

namespace garsavan.Basics.Sage.Install.MenuButtons
{
    public static class MenuButtonsAdjustment
    {
        #region(db)
        /// <summary>
        /// Matches every row whose MenuData starts with "garsavanBasis", which all inserts below
        /// produce.
        /// </summary>
        private static void CleanSysMenuButtons(Mandant mandant)
        {
            string sql = "delete from USysMenuButtons where MenuData like 'garsavanBasis%'";
            var cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sql);
            cmd.ExecuteNonQuery();
        }

        private static void AddSysMenuButtons(Mandant mandant, string token, string property, int propertyindex, int index, int parent, string menuid,
            string caption, string menudata, int begingroup, string command, int country)
        {
            string sql = "insert into USysMenuButtons ([Token], [Property], [PropertyIndex], [Index], [Parent], [MenuID], [Caption], [MenuData], [BeginGroup], [IsDynamicMenu], [Command], [Country], [Option]) " +
                "Values (@token, @property, @propertyindex, @index, @parent, @menuid, @caption, @menudata, @begingroup, @isdynamicmenu, @command, @country, @option)";
            var cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sql);

            cmd.AppendInParameter("token", typeof(string), token);
            cmd.AppendInParameter("property", typeof(string), property);
            cmd.AppendInParameter("propertyindex", typeof(int), propertyindex);
            cmd.AppendInParameter("index", typeof(int), index);
            cmd.AppendInParameter("parent", typeof(int), parent);
            cmd.AppendInParameter("menuid", typeof(string), menuid);
            cmd.AppendInParameter("caption", typeof(string), caption);
            cmd.AppendInParameter("menudata", typeof(string), menudata);
            cmd.AppendInParameter("begingroup", typeof(int), begingroup);
            // IsDynamicMenu and Option are always written as 0.
            cmd.AppendInParameter("isdynamicmenu", typeof(int), (int)0);
            cmd.AppendInParameter("command", typeof(string), command);
            cmd.AppendInParameter("country", typeof(int), country);

            cmd.AppendInParameter("option", typeof(int), (int)0);
            cmd.ExecuteNonQuery();
        }

        private static int GetNextIndex(Mandant mandant, string token, string property)
        {
            int returnvalue = 1;

            // Numbering is kept per token and property, so BELEG and POSITIONEN rows of the same
            // form count separately. With no matching row the result is 1; with a highest Index of
            // 12 it is 13.
            string sqlvalues = "select top 1 [index] from USysMenuButtons where [Token]=@token and [Property]=@property order by [index] desc";

            var cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sqlvalues);
            cmd.AppendInParameter("token", typeof(string), token);
            cmd.AppendInParameter("property", typeof(string), property);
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

        private static int GetParentIndex(Mandant mandant, string token, string property, string parentcaption)
        {
            // 100 is returned when no row with that caption exists under the token and property;
            // nothing here checks that a row with Index 100 exists.
            int returnvalue = 100;

            string sqlvalues = "select top 1 [index] from USysMenuButtons where [Token]=@token and [Property]=@property  and [Caption]=@caption order by [index] desc";

            var cmd = (mandant.ApplicationDevice.ConnectionAdoCom as Sagede.OfficeLine.Data.GenericConnection).CreateSqlStringCommand(sqlvalues);
            cmd.AppendInParameter("token", typeof(string), token);
            cmd.AppendInParameter("property", typeof(string), property);
            cmd.AppendInParameter("caption", typeof(string), parentcaption);
            using (Sagede.OfficeLine.Data.IGenericReader reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    // Unlike GetNextIndex, the value is not incremented. If several rows share the
                    // caption, the one with the highest Index is used.
                    returnvalue = Convert.ToInt32(reader["index"]);
                }
            }
            return returnvalue;
        }


        public static void Execute(Mandant mandant, DataTable table)
        {
            // Cleanup precedes the empty check, so a null or empty table leaves no add-in buttons
            // at all.
            CleanSysMenuButtons(mandant);

            if (table == null || table.Rows.Count == 0)
            {
                return;
            }

            foreach (DataRow row in table.Rows)
            {
                string caption = row["Caption"].ToString();
                // All four flag columns must hold values, since Convert.ToBoolean throws on
                // DBNull.
                bool isfolder = Convert.ToBoolean(row["IsFolder"]);
                bool isbeleg = Convert.ToBoolean(row["IsBeleg"]);
                bool isVkBeleg = Convert.ToBoolean(row["IsVkBeleg"]);
                bool isbegingroup = Convert.ToBoolean(row["IsBeginGroup"]);

                string token = isVkBeleg ? "frmAbfMainErfassung" : "frmAbfMainBestellung";
                //Beleg oder Position für diesen Eintrag
                string property = isbeleg ? "BELEG" : "POSITIONEN";
                int propertyindex = isbeleg ? 1 : 2;

                int index = GetNextIndex(mandant, token, property);

                string parent = row["Parent"].ToString();
                // An empty Parent falls back to one of four default group captions. VK with Beleg
                // gives grpVKBelegRecord and VK without it gives grpVKBelegPos; EK gives
                // grpEKBelegRecord or grpEKBelegPos in the same way.
                parent = string.IsNullOrEmpty(parent) ?
                    isVkBeleg ? (isbeleg ? "grpVKBelegRecord" : "grpVKBelegPos") :
                    (isbeleg ? "grpEKBelegRecord" : "grpEKBelegPos") :
                    parent;

                int index_parent = GetParentIndex(mandant, token, property, parent);

                string pluginLibrary = row["PluginLibrary"].ToString();
                string pluginClass = row["PluginClass"].ToString();
                string pluginMethod = row["PluginMethod"].ToString();

                string command = row["Command"].ToString();
                // Folders get an empty command. Other rows wrap library, class, method and their
                // own Command text the same way MenuAdjustment builds its registry value.
                command = isfolder ? "" : "gbAddinRun(\"iskBasis\",\"gEntry\",2,\"PluginLibrary:=" + pluginLibrary + ";PluginClass:=" + pluginClass + ";PluginMethod:=" + pluginMethod + ";" + command + "\")";

                // Both ids are built from the caption hash. For example, a VK Beleg row yields
                // btnVK1_ and garsavanBasisVK1_, each followed by the hash text, so rows with the
                // same caption, VK flag and Beleg flag receive identical ids. The garsavanBasis
                // prefix is what CleanSysMenuButtons deletes by.
                string menuid = $"btn{(isVkBeleg ? "VK" : "EK")}{propertyindex}_{CryptHelper.GetMd5Hash(caption)}";
                string menudata = $"garsavanBasis{(isVkBeleg ? "VK" : "EK")}{propertyindex}_{CryptHelper.GetMd5Hash(caption)}";
                // BeginGroup is stored as -1 for true and 0 for false; country is always -1.
                AddSysMenuButtons(mandant, token, property, propertyindex, index, index_parent, menuid, caption, menudata, isbegingroup ? -1 : 0, command, -1);
            }
        }
        #endregion
    }
}
