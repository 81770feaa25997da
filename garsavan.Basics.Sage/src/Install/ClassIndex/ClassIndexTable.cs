/*
 * Merges class index entries for the current application into a ClassIndex table inside a DataSet,
 * creating the table or any missing columns first. Each entry is looked up by five key columns. An
 * unknown key becomes a new row with all values copied and sets the System table's changed flag; a
 * known key only gets its TimeStamp refreshed. Both methods run these same steps on the shared
 * DataSet, which must already hold a System table with a first row and a geändert column when an
 * insert happens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace garsavan.Basics.Sage.Install.ClassIndex
{
    /// <summary>
    /// Holds no state of its own. Everything lives in the DataSet passed in, so repeated calls on
    /// one DataSet add to its rows rather than replacing them.
    /// </summary>
    public static class ClassIndexTable
    {
        /// <summary>
        /// Changes the DataSet in place. An empty list still creates or completes the ClassIndex
        /// table but adds no rows and leaves the System flag alone. Existing rows that no entry
        /// matches are neither removed nor restamped, so they keep an older TimeStamp than the rows
        /// this call touched.
        /// </summary>
        public static void Prepare(Sagede.OfficeLine.Engine.Mandant mandant, List<AppClassIndexEntry> list, System.Data.DataSet ds, DateTime timeStamp)
        {
            DataTable classIndexTable;

            // A DataSet without the table gets all 29 columns in a fixed order; Application has no
            // column. Every column written in the loop must appear here and in the completion
            // checks below, or the row indexer throws.
            if (!ds.Tables.Contains("ClassIndex"))
            {
                classIndexTable = new DataTable("ClassIndex");
                classIndexTable.Columns.Add("InstallerFile", typeof(string));
                classIndexTable.Columns.Add("InstallIndex", typeof(string));
                classIndexTable.Columns.Add("Mode", typeof(string));
                classIndexTable.Columns.Add("ClassName", typeof(string));
                // Index is stored as int, but the lookup compares it as text, so 7 in the row and
                // 7 in the entry both become "7" and match.
                classIndexTable.Columns.Add("Index", typeof(int));
                classIndexTable.Columns.Add("KeyName", typeof(string));
                classIndexTable.Columns.Add("KeyForeignTable", typeof(string));
                classIndexTable.Columns.Add("KeyDescription", typeof(string));
                classIndexTable.Columns.Add("KeyType", typeof(int));
                classIndexTable.Columns.Add("KeyFormat", typeof(int));
                classIndexTable.Columns.Add("KeyShortCuts", typeof(string));
                classIndexTable.Columns.Add("DefaultSearchPossible", typeof(bool));
                classIndexTable.Columns.Add("ForeignTable", typeof(string));
                classIndexTable.Columns.Add("ForeignTableJoin", typeof(string));
                classIndexTable.Columns.Add("ForeignTableClause", typeof(string));
                classIndexTable.Columns.Add("ForeignTable2", typeof(string));
                classIndexTable.Columns.Add("ForeignTableJoin2", typeof(string));
                classIndexTable.Columns.Add("ForeignTableClause2", typeof(string));
                classIndexTable.Columns.Add("RowSourceColumns", typeof(string));
                classIndexTable.Columns.Add("RowSourceOrder", typeof(string));
                classIndexTable.Columns.Add("ColumnWidths", typeof(string));
                classIndexTable.Columns.Add("ColumnFormats", typeof(string));
                classIndexTable.Columns.Add("ColumnHeads", typeof(string));
                classIndexTable.Columns.Add("ColumnCount", typeof(int));
                classIndexTable.Columns.Add("BoundColumn", typeof(int));
                classIndexTable.Columns.Add("LookupColumn", typeof(int));
                classIndexTable.Columns.Add("WhereClause", typeof(string));
                // IntMode has no counterpart in AppClassIndexEntry; new rows get an empty string.
                classIndexTable.Columns.Add("IntMode", typeof(string));
                // TimeStamp is a string column, not a DateTime, and holds the yyyyMMddHHmmss text
                // written in the loop.
                classIndexTable.Columns.Add("TimeStamp", typeof(string));
                // The table must belong to the DataSet before rows are added, so that the changes
                // stay with the DataSet the caller holds.
                ds.Tables.Add(classIndexTable);
            }
            else
            {
                // A table loaded from an older layout may lack columns, so each one is added only
                // if absent, and nothing already present is replaced or retyped. Columns are
                // matched by name only, so an existing Index column of another type stays as it
                // is.
                classIndexTable = ds.Tables["ClassIndex"];
                if (!classIndexTable.Columns.Contains("InstallerFile"))
                {
                    // A column added here holds DBNull in every existing row. DBNull.ToString() is
                    // the empty string, so such a row matches an entry on this column only when
                    // the entry's value is also empty.
                    classIndexTable.Columns.Add("InstallerFile", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("InstallIndex"))
                {
                    classIndexTable.Columns.Add("InstallIndex", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("Mode"))
                {
                    classIndexTable.Columns.Add("Mode", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ClassName"))
                {
                    classIndexTable.Columns.Add("ClassName", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("Index"))
                {
                    classIndexTable.Columns.Add("Index", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("KeyName"))
                {
                    classIndexTable.Columns.Add("KeyName", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("KeyForeignTable"))
                {
                    classIndexTable.Columns.Add("KeyForeignTable", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("KeyDescription"))
                {
                    classIndexTable.Columns.Add("KeyDescription", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("KeyType"))
                {
                    classIndexTable.Columns.Add("KeyType", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("KeyFormat"))
                {
                    classIndexTable.Columns.Add("KeyFormat", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("KeyShortCuts"))
                {
                    classIndexTable.Columns.Add("KeyShortCuts", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("DefaultSearchPossible"))
                {
                    classIndexTable.Columns.Add("DefaultSearchPossible", typeof(bool));
                }

                if (!classIndexTable.Columns.Contains("ForeignTable"))
                {
                    classIndexTable.Columns.Add("ForeignTable", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTableJoin"))
                {
                    classIndexTable.Columns.Add("ForeignTableJoin", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTableClause"))
                {
                    classIndexTable.Columns.Add("ForeignTableClause", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTable2"))
                {
                    classIndexTable.Columns.Add("ForeignTable2", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTableJoin2"))
                {
                    classIndexTable.Columns.Add("ForeignTableJoin2", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTableClause2"))
                {
                    classIndexTable.Columns.Add("ForeignTableClause2", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("RowSourceColumns"))
                {
                    classIndexTable.Columns.Add("RowSourceColumns", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("RowSourceOrder"))
                {
                    classIndexTable.Columns.Add("RowSourceOrder", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ColumnWidths"))
                {
                    classIndexTable.Columns.Add("ColumnWidths", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ColumnFormats"))
                {
                    classIndexTable.Columns.Add("ColumnFormats", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ColumnHeads"))
                {
                    classIndexTable.Columns.Add("ColumnHeads", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ColumnCount"))
                {
                    classIndexTable.Columns.Add("ColumnCount", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("BoundColumn"))
                {
                    classIndexTable.Columns.Add("BoundColumn", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("LookupColumn"))
                {
                    classIndexTable.Columns.Add("LookupColumn", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("WhereClause"))
                {
                    classIndexTable.Columns.Add("WhereClause", typeof(string));
                }

                // IntMode and TimeStamp are checked last, as in the fresh layout. In a completed
                // older table, added columns are appended after the existing ones, so the column
                // order can differ from a freshly built table.
                if (!classIndexTable.Columns.Contains("IntMode"))
                {
                    classIndexTable.Columns.Add("IntMode", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("TimeStamp"))
                {
                    classIndexTable.Columns.Add("TimeStamp", typeof(string));
                }
            }

            // Entries are processed in list order. A row added for one entry is visible to the
            // lookup for the next, so a later entry with the same five key values only restamps
            // that row, and its other values are dropped.
            foreach (AppClassIndexEntry entry in list)
            {
                // Plain string comparison, so the application name must match exactly, including
                // case.
                if (entry.Application != mandant.ParentSession.ApplicationToken.Name) continue;

                // Each entry triggers a linear scan over all rows, so the cost grows with rows
                // times entries. All five parts are compared as text with case-sensitive ==, and
                // only the first matching row is used.
                DataRow dr = classIndexTable.Rows.Cast<DataRow>().Where(rr => rr["InstallerFile"].ToString() == entry.InstallerFile && rr["InstallIndex"].ToString() == entry.InstallIndex && rr["Mode"].ToString() == entry.Mode && rr["ClassName"].ToString() == entry.ClassName && rr["Index"].ToString() == entry.Index.ToString()).FirstOrDefault();
                // No match: a complete row is built from the entry's values.
                if (dr == null)
                {
                    dr = classIndexTable.NewRow();
                    dr["InstallerFile"] = entry.InstallerFile;
                    dr["InstallIndex"] = entry.InstallIndex;
                    dr["Mode"] = entry.Mode;
                    dr["ClassName"] = entry.ClassName;
                    dr["Index"] = entry.Index;
                    dr["KeyName"] = entry.KeyName;
                    dr["KeyForeignTable"] = entry.KeyForeignTable;
                    dr["KeyDescription"] = entry.KeyDescription;
                    dr["KeyType"] = entry.KeyType;
                    dr["KeyFormat"] = entry.KeyFormat;
                    dr["KeyShortCuts"] = entry.KeyShortCuts;
                    dr["DefaultSearchPossible"] = entry.DefaultSearchPossible;
                    dr["ForeignTable"] = entry.ForeignTable;
                    dr["ForeignTableJoin"] = entry.ForeignTableJoin;
                    dr["ForeignTableClause"] = entry.ForeignTableClause;
                    dr["ForeignTable2"] = entry.ForeignTable2;
                    dr["ForeignTableJoin2"] = entry.ForeignTableJoin2;
                    dr["ForeignTableClause2"] = entry.ForeignTableClause2;
                    dr["RowSourceColumns"] = entry.RowSourceColumns;
                    dr["RowSourceOrder"] = entry.RowSourceOrder;
                    dr["ColumnWidths"] = entry.ColumnWidths;
                    dr["ColumnFormats"] = entry.ColumnFormats;
                    dr["ColumnHeads"] = entry.ColumnHeads;
                    dr["ColumnCount"] = entry.ColumnCount;
                    dr["BoundColumn"] = entry.BoundColumn;
                    dr["LookupColumn"] = entry.LookupColumn;
                    dr["WhereClause"] = entry.WhereClause;
                    dr["IntMode"] = "";
                    // One timeStamp value is used for every entry in the call, so all rows created
                    // or refreshed here share one stamp. The fourteen digits run from year down to
                    // seconds on a 24-hour clock, so comparing stamps as strings follows time
                    // order.
                    dr["TimeStamp"] = $"{timeStamp:yyyyMMddHHmmss}"; 
                    // NewRow returns a detached row; only after Add can the lookup for later
                    // entries find it.
                    classIndexTable.Rows.Add(dr);
                    // Only inserts raise the geändert flag. The DataSet must contain a System
                    // table with a first row and that column, or this line throws, and any rows
                    // already added stay in the table.
                    ds.Tables["System"].Rows[0]["geändert"] = true;
                }
                else
                {
                    // For an existing row only the stamp changes. All other columns keep their
                    // stored values even if the entry now carries different ones, and the geändert
                    // flag is not set.
                    dr["TimeStamp"] = $"{timeStamp:yyyyMMddHHmmss}";
                }
            }


        }

        /// <summary>
        /// Takes the same arguments and runs the same table preparation and merge as Prepare.
        /// Entries not found are inserted and set the System flag, matched ones are restamped, and
        /// nothing is removed from the table here.
        /// </summary>
        public static void Prepare4Del(Sagede.OfficeLine.Engine.Mandant mandant, List<AppClassIndexEntry> list, System.Data.DataSet ds, DateTime timeStamp)
        {
            DataTable classIndexTable;

            // Same 29-column layout as in Prepare, so a table created by either method fits the
            // other's lookup and writes without needing completion.
            if (!ds.Tables.Contains("ClassIndex"))
            {
                classIndexTable = new DataTable("ClassIndex");
                classIndexTable.Columns.Add("InstallerFile", typeof(string));
                classIndexTable.Columns.Add("InstallIndex", typeof(string));
                classIndexTable.Columns.Add("Mode", typeof(string));
                classIndexTable.Columns.Add("ClassName", typeof(string));
                classIndexTable.Columns.Add("Index", typeof(int));
                classIndexTable.Columns.Add("KeyName", typeof(string));
                classIndexTable.Columns.Add("KeyForeignTable", typeof(string));
                classIndexTable.Columns.Add("KeyDescription", typeof(string));
                classIndexTable.Columns.Add("KeyType", typeof(int));
                classIndexTable.Columns.Add("KeyFormat", typeof(int));
                classIndexTable.Columns.Add("KeyShortCuts", typeof(string));
                classIndexTable.Columns.Add("DefaultSearchPossible", typeof(bool));
                classIndexTable.Columns.Add("ForeignTable", typeof(string));
                classIndexTable.Columns.Add("ForeignTableJoin", typeof(string));
                classIndexTable.Columns.Add("ForeignTableClause", typeof(string));
                classIndexTable.Columns.Add("ForeignTable2", typeof(string));
                classIndexTable.Columns.Add("ForeignTableJoin2", typeof(string));
                classIndexTable.Columns.Add("ForeignTableClause2", typeof(string));
                classIndexTable.Columns.Add("RowSourceColumns", typeof(string));
                classIndexTable.Columns.Add("RowSourceOrder", typeof(string));
                classIndexTable.Columns.Add("ColumnWidths", typeof(string));
                classIndexTable.Columns.Add("ColumnFormats", typeof(string));
                classIndexTable.Columns.Add("ColumnHeads", typeof(string));
                classIndexTable.Columns.Add("ColumnCount", typeof(int));
                classIndexTable.Columns.Add("BoundColumn", typeof(int));
                classIndexTable.Columns.Add("LookupColumn", typeof(int));
                classIndexTable.Columns.Add("WhereClause", typeof(string));
                classIndexTable.Columns.Add("IntMode", typeof(string));
                classIndexTable.Columns.Add("TimeStamp", typeof(string));
                ds.Tables.Add(classIndexTable);
            }
            else
            {
                // An existing table is completed by the same rule as in Prepare: a column is added
                // by name only when missing, and existing rows get DBNull in it.
                classIndexTable = ds.Tables["ClassIndex"];
                if (!classIndexTable.Columns.Contains("InstallerFile"))
                {
                    classIndexTable.Columns.Add("InstallerFile", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("InstallIndex"))
                {
                    classIndexTable.Columns.Add("InstallIndex", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("Mode"))
                {
                    classIndexTable.Columns.Add("Mode", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ClassName"))
                {
                    classIndexTable.Columns.Add("ClassName", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("Index"))
                {
                    classIndexTable.Columns.Add("Index", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("KeyName"))
                {
                    classIndexTable.Columns.Add("KeyName", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("KeyForeignTable"))
                {
                    classIndexTable.Columns.Add("KeyForeignTable", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("KeyDescription"))
                {
                    classIndexTable.Columns.Add("KeyDescription", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("KeyType"))
                {
                    classIndexTable.Columns.Add("KeyType", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("KeyFormat"))
                {
                    classIndexTable.Columns.Add("KeyFormat", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("KeyShortCuts"))
                {
                    classIndexTable.Columns.Add("KeyShortCuts", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("DefaultSearchPossible"))
                {
                    classIndexTable.Columns.Add("DefaultSearchPossible", typeof(bool));
                }

                if (!classIndexTable.Columns.Contains("ForeignTable"))
                {
                    classIndexTable.Columns.Add("ForeignTable", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTableJoin"))
                {
                    classIndexTable.Columns.Add("ForeignTableJoin", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTableClause"))
                {
                    classIndexTable.Columns.Add("ForeignTableClause", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTable2"))
                {
                    classIndexTable.Columns.Add("ForeignTable2", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTableJoin2"))
                {
                    classIndexTable.Columns.Add("ForeignTableJoin2", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ForeignTableClause2"))
                {
                    classIndexTable.Columns.Add("ForeignTableClause2", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("RowSourceColumns"))
                {
                    classIndexTable.Columns.Add("RowSourceColumns", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("RowSourceOrder"))
                {
                    classIndexTable.Columns.Add("RowSourceOrder", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ColumnWidths"))
                {
                    classIndexTable.Columns.Add("ColumnWidths", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ColumnFormats"))
                {
                    classIndexTable.Columns.Add("ColumnFormats", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ColumnHeads"))
                {
                    classIndexTable.Columns.Add("ColumnHeads", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("ColumnCount"))
                {
                    classIndexTable.Columns.Add("ColumnCount", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("BoundColumn"))
                {
                    classIndexTable.Columns.Add("BoundColumn", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("LookupColumn"))
                {
                    classIndexTable.Columns.Add("LookupColumn", typeof(int));
                }

                if (!classIndexTable.Columns.Contains("WhereClause"))
                {
                    classIndexTable.Columns.Add("WhereClause", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("IntMode"))
                {
                    classIndexTable.Columns.Add("IntMode", typeof(string));
                }

                if (!classIndexTable.Columns.Contains("TimeStamp"))
                {
                    classIndexTable.Columns.Add("TimeStamp", typeof(string));
                }
            }

            // Entries are checked against rows that may have been added earlier in this same loop
            // or by an earlier Prepare call on the same DataSet.
            foreach (AppClassIndexEntry entry in list)
            {
                // Entries for another application are skipped, so they can neither create nor
                // restamp rows.
                if (entry.Application != mandant.ParentSession.ApplicationToken.Name) continue;

                // Uses the same five-part text key as Prepare, so a row created by Prepare is
                // found here and only restamped.
                DataRow dr = classIndexTable.Rows.Cast<DataRow>().Where(rr => rr["InstallerFile"].ToString() == entry.InstallerFile && rr["InstallIndex"].ToString() == entry.InstallIndex && rr["Mode"].ToString() == entry.Mode && rr["ClassName"].ToString() == entry.ClassName && rr["Index"].ToString() == entry.Index.ToString()).FirstOrDefault();
                if (dr == null)
                {
                    // An unmatched entry is inserted with all its values, exactly as in Prepare.
                    dr = classIndexTable.NewRow();
                    dr["InstallerFile"] = entry.InstallerFile;
                    dr["InstallIndex"] = entry.InstallIndex;
                    dr["Mode"] = entry.Mode;
                    dr["ClassName"] = entry.ClassName;
                    dr["Index"] = entry.Index;
                    dr["KeyName"] = entry.KeyName;
                    dr["KeyForeignTable"] = entry.KeyForeignTable;
                    dr["KeyDescription"] = entry.KeyDescription;
                    dr["KeyType"] = entry.KeyType;
                    dr["KeyFormat"] = entry.KeyFormat;
                    dr["KeyShortCuts"] = entry.KeyShortCuts;
                    dr["DefaultSearchPossible"] = entry.DefaultSearchPossible;
                    dr["ForeignTable"] = entry.ForeignTable;
                    dr["ForeignTableJoin"] = entry.ForeignTableJoin;
                    dr["ForeignTableClause"] = entry.ForeignTableClause;
                    dr["ForeignTable2"] = entry.ForeignTable2;
                    dr["ForeignTableJoin2"] = entry.ForeignTableJoin2;
                    dr["ForeignTableClause2"] = entry.ForeignTableClause2;
                    dr["RowSourceColumns"] = entry.RowSourceColumns;
                    dr["RowSourceOrder"] = entry.RowSourceOrder;
                    dr["ColumnWidths"] = entry.ColumnWidths;
                    dr["ColumnFormats"] = entry.ColumnFormats;
                    dr["ColumnHeads"] = entry.ColumnHeads;
                    dr["ColumnCount"] = entry.ColumnCount;
                    dr["BoundColumn"] = entry.BoundColumn;
                    dr["LookupColumn"] = entry.LookupColumn;
                    dr["WhereClause"] = entry.WhereClause;
                    dr["IntMode"] = "";
                    // A single stamp for the whole call, so rows touched here can be told apart
                    // from rows left with an older stamp.
                    dr["TimeStamp"] = $"{timeStamp:yyyyMMddHHmmss}";
                    classIndexTable.Rows.Add(dr);
                    // An insert raises the System table's geändert flag, with the same requirement
                    // on the DataSet as in Prepare.
                    ds.Tables["System"].Rows[0]["geändert"] = true;
                }
                else
                {
                    // A matched row keeps its stored values and only receives the new stamp.
                    dr["TimeStamp"] = $"{timeStamp:yyyyMMddHHmmss}";
                }
            }


        }



    }
}
