/*
 * Edits an XML file of DCM definition lists. Execute loads the file into a DataSet and makes sure
 * a list table and a definition table exist, with all needed columns and a hidden integer id
 * linked by a nested relation. It then deletes this installer's definitions and every list left
 * with no children. After that it adds one definition per input row, creating missing lists along
 * the way, and writes the set back to the same file.
 */
using garsavan.Basics.Core.Helpers;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace garsavan.Basics.Sage.Install.Dcm
{
    public static class DcmAdjustment
    {
        /// <summary>
        /// Deletes definitions whose Name starts with garsavanBasis, the prefix that Execute adds.
        /// It then deletes every list with no child rows under the set's first relation, which is
        /// taken to be the link from lists to definitions.
        /// </summary>
        private static void CleanSysCommonMethod(DataSet dcmfile)
        {
            var list1 = dcmfile.Tables["DcmDefinition"].Select(@"Name like 'garsavanBasis%'");
            foreach (var row in list1)
                row.Delete();

            var list2 = dcmfile.Tables["DcmDefinitionList"].Select();
            foreach (var row in list2)
            {
                if (!row.GetChildRows(dcmfile.Relations[0]).Any())
                    row.Delete();
            }
        }

        /// <summary>
        /// Adds one definition under the list named dcmListName and creates that list if it is
        /// missing. A new list gets the highest existing id plus one, or 1 when there is none; ids
        /// 1, 2 and 4 give 5.
        /// </summary>
        private static void AddSysCommonMethod(DataSet dcmfile, string dcmListName, string dcmName, string typeName, int priority, string description, int libraryModel, string assemblyIdentifier, bool checkVersion)
        {
            int listId;
            var list1 = dcmfile.Tables["DcmDefinitionList"];
            var list2 = dcmfile.Tables["DcmDefinition"];

            var r = list1.Select($@"Name='{dcmListName}'");
            if (!r.Any())
            {
                var newRow = list1.NewRow();
                newRow["Name"] = dcmListName;
                // Selects the rows holding the largest id; it selects none when the table has no
                // rows.
                var rr = list1.Select(@"DcmDefinitionList_Id=MAX(DcmDefinitionList_Id)");
                listId = !rr.Any() ? 0 : Convert.ToInt32(rr[0]["DcmDefinitionList_Id"]);
                newRow["DcmDefinitionList_Id"] = ++listId;
                list1.Rows.Add(newRow);
            }
            else
                listId = Convert.ToInt32(r[0]["DcmDefinitionList_Id"]);

            var newRecord = list2.NewRow();
            newRecord["Name"] = dcmName;
            newRecord["TypeName"] = typeName;
            newRecord["Priority"] = priority;
            newRecord["Description"] = description;
            newRecord["LibraryModel"] = libraryModel;
            newRecord["AssemblyIdentifier"] = assemblyIdentifier;
            newRecord["CheckVersion"] = checkVersion;
            // The list id links the definition to its list through the nested relation.
            newRecord["DcmDefinitionList_Id"] = listId;
            list2.Rows.Add(newRecord);

        }

        public static void Execute(Mandant mandant, DataTable table, string filename)
        {
            // The DataSet name becomes the root element when the set is written.
            var ds = new DataSet("DcmDefinitionLists");
            try
            {
                // Read errors are ignored, so a missing file leaves the set empty and the steps
                // below build the tables from scratch.
                ds.ReadXml(filename);
            }
            catch
            {
            }

            var t = ds.Tables.IndexOf("DcmDefinitionList") != -1 ? ds.Tables["DcmDefinitionList"] : ds.Tables.Add("DcmDefinitionList");
            if (!t.Columns.Contains("Name"))
                t.Columns.Add("Name", typeof(string));

            // Lists that lack an id column get one, numbered 0, 1, 2 in row order. Hidden keeps
            // the id out of the written XML, where nesting expresses the link instead.
            if (!t.Columns.Contains("DcmDefinitionList_Id"))
            {
                var column = t.Columns.Add("DcmDefinitionList_Id", typeof(int));
                column.ColumnMapping = MappingType.Hidden;
                var i = 0;
                foreach (DataRow row in t.Rows)
                    row["DcmDefinitionList_Id"] = i++;
            }

            // Each definition column is added only if missing, so columns read from the file are
            // kept.
            t = ds.Tables.IndexOf("DcmDefinition") != -1 ? ds.Tables["DcmDefinition"] : ds.Tables.Add("DcmDefinition");
            if (!t.Columns.Contains("Name"))
                t.Columns.Add("Name", typeof(string));
            if (!t.Columns.Contains("TypeName"))
                t.Columns.Add("TypeName", typeof(string));
            if (!t.Columns.Contains("Priority"))
                t.Columns.Add("Priority", typeof(int));
            if (!t.Columns.Contains("Description"))
                t.Columns.Add("Description", typeof(string));
            if (!t.Columns.Contains("LibraryModel"))
                t.Columns.Add("LibraryModel", typeof(int));
            if (!t.Columns.Contains("AssemblyIdentifier"))
                t.Columns.Add("AssemblyIdentifier", typeof(string));
            if (!t.Columns.Contains("CheckVersion"))
                t.Columns.Add("CheckVersion", typeof(bool));
            if (!t.Columns.Contains("DcmDefinitionList_Id"))
            {
                var column = t.Columns.Add("DcmDefinitionList_Id", typeof(int));
                column.ColumnMapping = MappingType.Hidden;
            }

            // A relation is created only when the list table has none, so a relation that ReadXml
            // inferred is reused. Nested makes WriteXml write each definition inside its list
            // element.
            if (ds.Tables["DcmDefinitionList"].ChildRelations.Count == 0)
            {
                var nested = new DataRelation("linkData", ds.Tables["DcmDefinitionList"].Columns["DcmDefinitionList_Id"], ds.Tables["DcmDefinition"].Columns["DcmDefinitionList_Id"]) { Nested = true };
                ds.Tables["DcmDefinitionList"].ChildRelations.Add(nested);
            }

            // Cleaning runs before the empty check, so with no input rows the file is still
            // rewritten without this installer's definitions.
            CleanSysCommonMethod(ds);
            if (table == null || table.Rows.Count == 0)
            {
                ds.WriteXml(filename);
                return;
            }
            foreach (DataRow row in table.Rows)
            {
                var listName = row["DcmListName"].ToString();
                // The prefix lets CleanSysCommonMethod find these rows on the next run; DcmName
                // "Import" becomes "garsavanBasis Import".
                var dcmName = $"garsavanBasis {row["DcmName"]}";
                var typeName = row["TypeName"].ToString();
                var priority = Convert.ToInt32(row["Priority"]);
                var description = row["Description"].ToString();
                var libraryModel = Convert.ToInt32(row["LibraryModel"]);
                var assemblyIdentifier = row["AssemblyIdentifier"].ToString();
                var checkVersion = Convert.ToBoolean(row["CheckVersion"]);
                AddSysCommonMethod(ds, listName, dcmName, typeName, priority, description, libraryModel, assemblyIdentifier, checkVersion);
            }

            ds.WriteXml(filename);
        }
    }
}
