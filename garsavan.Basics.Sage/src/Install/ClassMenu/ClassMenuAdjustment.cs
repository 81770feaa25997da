/*
 * Rebuilds this installer's own rows in the USysClassMenu table from a DataTable of menu
 * definitions. Execute first deletes the earlier rows. It then handles the input rows in order.
 * For each one it reads the next free index of the row's class and the parent index found by
 * caption, builds a stable key, and inserts the row. Both lookups read the same table that the
 * loop is filling, so rows inserted earlier in the loop count as existing entries and can serve as
 * parents for later rows.
 */
using garsavan.Basics.Core.Helpers;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using System;
using System.Data;
using System.Linq;

namespace garsavan.Basics.Sage.Install.ClassMenu
{
    public static class ClassMenuAdjustment
    {
        /// <summary>
        /// Deletes every menu row whose Key contains "_garsavanBasis", the infix that Execute
        /// builds into each key, so a rerun replaces entries instead of adding them a second time.
        /// </summary>
        private static void CleanSysClassMenu(Mandant mandant)
        {
            var sql = "delete from USysClassMenu where Key like '%_garsavanBasis%'";
            var command = mandant.ApplicationDevice.ConnectionAdoCom.CreateSqlStringCommand(sql);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one menu row. Form context, form enabled, control context, default and option
        /// are fixed at -1, 0, -1, 0 and 0. The flag arguments use -1 for set and 0 for clear, the
        /// way Execute passes them.
        /// </summary>
        private static void AddSysClassMenu(Mandant mandant, string className, int index, int parent, string caption, int beginGroup, int country, string function, string key, int modal = 0)
        {
            var sql = "insert into USysClassMenu ([Class], [Index], [Parent], [Caption], [FormContext], [FormEnabled], [ControlContext], [BeginGroup], [Modal], [Default], [Country], [Option], [Function], [Key]) Values (@class, @index, @parent, @caption, @formcontext, @formenabled, @controlcontext, @begingroup, @modal, @default, @country, @option, @function, @key)";
            var isqlCommand = mandant.ApplicationDevice.ConnectionAdoCom.CreateSqlStringCommand(sql);
            isqlCommand.AppendInParameter("class", typeof(string), className);
            isqlCommand.AppendInParameter("index", typeof(int), index);
            isqlCommand.AppendInParameter("parent", typeof(int), parent);
            isqlCommand.AppendInParameter("caption", typeof(string), caption);
            isqlCommand.AppendInParameter("formcontext", typeof(int), -1);
            isqlCommand.AppendInParameter("formenabled", typeof(int), 0);
            isqlCommand.AppendInParameter("controlcontext", typeof(int), -1);
            isqlCommand.AppendInParameter("begingroup", typeof(int), beginGroup);
            isqlCommand.AppendInParameter("modal", typeof(int), modal);
            isqlCommand.AppendInParameter("default", typeof(int), 0);
            isqlCommand.AppendInParameter("country", typeof(int), country);
            isqlCommand.AppendInParameter("option", typeof(int), 0);
            isqlCommand.AppendInParameter("function", typeof(string), function);
            isqlCommand.AppendInParameter("key", typeof(string), key);
            isqlCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns one more than the highest Index stored for the class, or 1 when the class has no
        /// rows; for existing indexes 3 and 7 it returns 8.
        /// </summary>
        private static int GetNextIndex(Mandant mandant, string className)
        {
            var nextIndex = 1;
            var sql = "select top 1 [index] from USysClassMenu where [Class]=@class order by [index] desc";
            var cmd = mandant.ApplicationDevice.ConnectionAdoCom.CreateSqlStringCommand(sql);
            cmd.AppendInParameter("class", typeof(string), className);
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                {
                    nextIndex = Convert.ToInt32(reader["index"]);
                    nextIndex++;
                }
            }
            return nextIndex;
        }

        /// <summary>
        /// Returns the Index of the class's row whose Caption equals parentCaption, taking the
        /// highest when captions repeat, or 0 when no caption matches.
        /// </summary>
        private static int GetParentIndex(Mandant mandant, string className, string parentCaption)
        {
            var nextIndex = 0;
            var sql = "select top 1 [index] from USysClassMenu where [Class]=@class and [Caption]=@caption order by [index] desc";
            var cmd = mandant.ApplicationDevice.ConnectionAdoCom.CreateSqlStringCommand(sql);
            cmd.AppendInParameter("class", typeof(string), className);
            cmd.AppendInParameter("caption", typeof(string), parentCaption);
            using (var reader = cmd.ExecuteReader())
            {
                if (reader.Read())
                    nextIndex = Convert.ToInt32(reader["index"]);
            }
            return nextIndex;
        }

        public static void Execute(Mandant mandant, DataTable table)
        {
            // Cleaning runs before the empty check, so a null or empty table still removes all
            // earlier entries.
            CleanSysClassMenu(mandant);

            if (table == null || table.Rows.Count == 0)
                return;

            foreach (DataRow row in table.Rows)
            {
                var caption = row["Caption"].ToString();
                var className = row["ClassName"].ToString();
                var command = row["Command"].ToString();
                // Queried again for each row because the insert at the end of the loop raises the
                // maximum, so consecutive rows of one class get consecutive indexes.
                var index = GetNextIndex(mandant, className);
                var isFolder = Convert.ToBoolean(row["IsFolder"]);
                var isModal = Convert.ToBoolean(row["IsModal"]);
                var isBeginGroup = Convert.ToBoolean(row["IsBeginGroup"]);
                // The key is the first three characters of the class name (the whole name if it is
                // shorter), then "_garsavanBasis", then the hash of "class_caption". Class
                // "Artikel" with caption "Export" gives "Art_garsavanBasis" followed by the hash
                // of "Artikel_Export".
                var key = $"{(className.Length > 3 ? className.Substring(0, 3) : className)}_garsavanBasis{CryptHelper.GetMd5Hash($"{className}_{caption}")}";
                // The parent is looked up in USysClassMenu itself, which already holds the rows
                // inserted earlier in this loop, so a parent row must come before its children in
                // the table.
                var parent = GetParentIndex(mandant, className, row["Parent"].ToString());

                var pluginLibrary = row["PluginLibrary"].ToString();
                var pluginClass = row["PluginClass"].ToString();
                var pluginMethod = row["PluginMethod"].ToString();

                // Folder rows get an empty function. Other rows get a gbAddinRun call whose last
                // argument packs the plugin library, class and method, with the row's Command
                // appended after the last semicolon.
                var f = isFolder ? "" : $"gbAddinRun(\"iskBasis\",\"gEntry\",2,\"PluginLibrary:={pluginLibrary};PluginClass:={pluginClass};PluginMethod:={pluginMethod};{command}\")";

                // Booleans become -1 for true and 0 for false, and country is passed as -1.
                AddSysClassMenu(mandant, className, index, parent, caption, isBeginGroup ? -1 : 0, -1, f, key, isModal ? -1 : 0);
            }
        }
    }
}
