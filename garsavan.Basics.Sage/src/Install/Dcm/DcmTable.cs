/*
 * Syncs the "Dcm" table of a DataSet with the DCM entries of an installer, the same way
 * CommonMethodTable does for common methods. Prepare makes sure the table has the columns that
 * DcmAdjustment.Execute reads, plus two hidden flag columns. Each entry then either marks its
 * matching row as existing or adds a flagged new row. A backward pass drops the rows that carry
 * neither flag. Every change sets "geändert" on the first row of the System table. AppDcmEntry
 * holds the values of one entry.
 */
using garsavan.Basics.Core.Helpers;
using garsavan.Basics.Sage.Install.CommonMethod;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace garsavan.Basics.Sage.Install.Dcm
{
    public static class DcmTable
    {
        public static void Prepare(Mandant mandant, AppInstallerBase obj, DataSet ds)
        {
            DataTable t;
            if (!ds.Tables.Contains("Dcm"))
            {
                // A fresh table gets every data column plus the two flag columns.
                t = new DataTable("Dcm");
                t.Columns.Add("DcmListName", typeof(string));
                t.Columns.Add("DcmName", typeof(string));
                t.Columns.Add("TypeName", typeof(string));
                t.Columns.Add("Priority", typeof(int));
                t.Columns.Add("Description", typeof(string));
                t.Columns.Add("LibraryModel", typeof(int));
                t.Columns.Add("AssemblyIdentifier", typeof(string));
                t.Columns.Add("CheckVersion", typeof(bool));
                // Hidden keeps the working flags out of any XML written from the set.
                t.Columns.Add("exists", typeof(bool)).ColumnMapping = MappingType.Hidden;
                t.Columns.Add("add", typeof(bool)).ColumnMapping = MappingType.Hidden;

                ds.Tables.Add(t);
            }
            else
            {
                // A table already in the set gets only the data columns it lacks.
                t = ds.Tables["Dcm"];

                if (!t.Columns.Contains("DcmListName"))
                    t.Columns.Add("DcmListName", typeof(string));

                if (!t.Columns.Contains("DcmName"))
                    t.Columns.Add("DcmName", typeof(string));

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

                // The flag columns are added without a Contains check, so this table must not
                // already have them.
                t.Columns.Add("exists", typeof(bool)).ColumnMapping = MappingType.Hidden;
                t.Columns.Add("add", typeof(bool)).ColumnMapping = MappingType.Hidden;
            }



            // Unlike CommonMethodTable, this takes every entry, with no filter by application.
            foreach (var item in obj.Dcm)
            {
                // Integer and boolean columns are compared through their strings. Priority 5
                // matches a stored 5 as "5", and CheckVersion true matches "True". Any difference
                // adds a new row, and the old row is removed below.
                var r = t.Rows.Cast<DataRow>().Where(rr => rr["DcmListName"].ToString() == item.DcmListName &&
                        rr["DcmName"].ToString() == item.DcmName &&
                        rr["TypeName"].ToString() == item.TypeName &&
                        rr["Priority"].ToString() == item.Priority.ToString() &&
                        rr["Description"].ToString() == item.Description &&
                        rr["LibraryModel"].ToString() == item.LibraryModel.ToString() &&
                        rr["AssemblyIdentifier"].ToString() == item.AssemblyIdentifier &&
                        rr["CheckVersion"].ToString() == item.CheckVersion.ToString()
                            ).FirstOrDefault();
                if (r == null)
                {
                    var rr = t.NewRow();
                    rr["DcmListName"] = item.DcmListName;
                    rr["DcmName"] = item.DcmName;
                    rr["TypeName"] = item.TypeName;
                    rr["Priority"] = item.Priority;
                    rr["Description"] = item.Description;
                    rr["LibraryModel"] = item.LibraryModel;
                    rr["AssemblyIdentifier"] = item.AssemblyIdentifier;
                    rr["CheckVersion"] = item.CheckVersion;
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
                // only rows marked exists or add remain.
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
    /// Holds one DCM definition to register; its eight values fill the Dcm table columns of the
    /// same names.
    /// </summary>
    public class AppDcmEntry
    {
        public string DcmListName { get; set; }
        public string DcmName { get; set; }
        public string TypeName { get; set; }
        public int Priority { get; set; }
        public string Description { get; set; }
        public int LibraryModel { get; set; }
        public string AssemblyIdentifier { get; set; }
        public bool CheckVersion { get; set; }

        public AppDcmEntry(string dcmListName, string dcmName, string typeName, int priority, string description, int libraryModel, string assemblyIdentifier, bool checkVersion)
        {
            DcmListName = dcmListName;
            DcmName = dcmName;
            TypeName = typeName;
            Priority = priority;
            Description = description;
            LibraryModel = libraryModel;
            AssemblyIdentifier = assemblyIdentifier;
            CheckVersion = checkVersion;
        }
    }
}
