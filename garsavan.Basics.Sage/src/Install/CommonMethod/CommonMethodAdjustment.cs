/*
 * Replaces the USysCommonMethods rows owned by "garsavanBasis" with the rows of a DataTable.
 * Execute deletes every row of that owner and then inserts one row per input row. Each new row
 * gets the next index over the whole table and a command string that wraps the plugin library,
 * class, method and the row's own Command in a gbAddinRun call.
 */
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using System;
using System.Data;
using System.Linq;

namespace garsavan.Basics.Sage.Install.CommonMethod
{
    public static class CommonMethodAdjustment
    {
        /// <summary>
        /// Removes all rows with Owner 'garsavanBasis', the owner that AddSysCommonMethod writes,
        /// so each run starts with none of its own methods left in the table.
        /// </summary>
        private static void CleanSysCommonMethod(Mandant mandant)
        {
            var sql = "delete from USysCommonMethods where Owner='garsavanBasis'";
            var command = mandant.ApplicationDevice.ConnectionAdoCom.CreateSqlStringCommand(sql);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one row with the fixed owner "garsavanBasis" and option 0, which ties every
        /// inserted row to the delete in CleanSysCommonMethod.
        /// </summary>
        private static void AddSysCommonMethod(Mandant mandant, string token, string property, string method, int index, string description, string command, int country)
        {
            var sql = "insert into USysCommonMethods ([Token], [Owner], [Index], [Property], [Method], [Description], [Command], [Country], [Option]) Values (@token, @owner, @index, @property, @method, @description, @command, @country, @option)";
            var isqlCommand = mandant.ApplicationDevice.ConnectionAdoCom.CreateSqlStringCommand(sql);
            isqlCommand.AppendInParameter("token", typeof(string), token);
            isqlCommand.AppendInParameter("owner", typeof(string), "garsavanBasis");
            isqlCommand.AppendInParameter("index", typeof(int), index);
            isqlCommand.AppendInParameter("property", typeof(string), property);
            isqlCommand.AppendInParameter("method", typeof(string), method);
            isqlCommand.AppendInParameter("description", typeof(string), description);
            isqlCommand.AppendInParameter("command", typeof(string), command);
            isqlCommand.AppendInParameter("country", typeof(int), country);
            isqlCommand.AppendInParameter("option", typeof(int), 0);
            isqlCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Returns one more than the highest Index in the whole table, across all owners and
        /// tokens, or 1 when the table is empty.
        /// </summary>
        private static int GetNextIndex(Mandant mandant)
        {
            var nextIndex = 1;
            var sql = "select top 1 [index] from USysCommonMethods order by [index] desc";
            var cmd = mandant.ApplicationDevice.ConnectionAdoCom.CreateSqlStringCommand(sql);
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

        public static void Execute(Mandant mandant, System.Data.DataTable table)
        {
            // Cleaning runs before the empty check, so a null or empty table still removes every
            // earlier method of this owner.
            CleanSysCommonMethod(mandant);

            if (table == null || table.Rows.Count == 0)
                return;

            foreach (DataRow row in table.Rows)
            {
                var command = row["Command"].ToString();
                // Read again on each pass because the previous insert raised the maximum, so the
                // rows get consecutive indexes.
                var index = GetNextIndex(mandant);
                var description = row["Description"].ToString();
                var method = row["Method"].ToString();
                var propertyName = row["PropertyName"].ToString();
                var token = row["Token"].ToString();

                var pluginLibrary = row["PluginLibrary"].ToString();
                var pluginClass = row["PluginClass"].ToString();
                var pluginMethod = row["PluginMethod"].ToString();

                // The command uses the same gbAddinRun call form that ClassMenuAdjustment builds
                // for menu entries, and country is passed as -1.
                AddSysCommonMethod(mandant, token, propertyName, method, index, description, $"gbAddinRun(\"iskBasis\",\"gEntry\",2,\"PluginLibrary:={pluginLibrary};PluginClass:={pluginClass};PluginMethod:={pluginMethod};{command}\")", -1);
            }
        }
    }
}
