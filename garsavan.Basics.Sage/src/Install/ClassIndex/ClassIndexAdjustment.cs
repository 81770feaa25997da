/*
 * Applies a table of class-index definitions to the USysClassIndex table of a tenant's database.
 * Execute walks the rows and uses the Mode and optional IntMode columns to either upsert a row
 * keyed by class name and index or delete it. The upsert first probes for an existing key with a
 * select, then runs an update or an insert that writes the same column set and sets USysSignature
 * to an empty string. Every command is built on the connection reached through the Mandant's
 * ApplicationDevice, and each row's statements run as soon as that row is read.
 */
using System;
using System.Data;
using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;

namespace garsavan.Basics.Sage.Install.ClassIndex
{
    /// <summary>
    /// Stateless; Execute is the only entry point, and it picks one of the two private writers for
    /// each row of the passed table.
    /// </summary>
    public static class ClassIndexAdjustment
    {
        #region -----------------------------------------------------
        #region -----------------------------------------------------
        // E R G E B N I S _ H I N S C H R E I B E N 
        #region -----------------------------------------------------
        private static void AddSysClassIndex(Mandant mandant,DataRow r)
        {
            // Writes one definition row as an upsert: this select checks whether the key pair
            // already exists, and the result picks the update or the insert below, both filled
            // from the same DataRow columns. The row's ClassName column feeds the [Class] database
            // column.
            var ItemExistCMD = "select [Class],[Index] from USysClassIndex where [Class]=@class and [Index]=@index";
            // The device and connection are cast to GenericDevice and GenericConnection; a Mandant
            // whose objects are of other types throws InvalidCastException here before any SQL
            // runs.
            var CMD = ((GenericConnection)((GenericDevice)mandant.ApplicationDevice).ConnectionAdoCom).CreateSqlStringCommand(ItemExistCMD);
            CMD.AppendInParameter("class",typeof(string),r["ClassName"].ToString());
            // Index goes through ToString and Convert.ToInt32, so a text "3" and a numeric 3 both
            // bind as 3, while an empty or DBNull cell becomes "" and throws FormatException.
            CMD.AppendInParameter("index",typeof(int  ),Convert.ToInt32(r["Index"].ToString()));
            bool ItemExist = false;
            // Only the presence of a first row matters; the reader is disposed before the next
            // command is created on the same connection.
            using (IGenericReader reader = CMD.ExecuteReader())
            {
                if (reader.Read()) 
                { 
                    ItemExist = true; 
                }
            }
            if (ItemExist == true)
            {
                // Rewrites every non-key column from the row and resets USysSignature to an empty
                // string, so an existing entry ends up with the same content as a freshly inserted
                // one.
                var UpdateCMD = "update USysClassIndex set [KeyName]=@KeyName, [KeyForeignTable]=@KeyForeignTable, [KeyDescription]=@KeyDescription, [KeyType]=@KeyType, [KeyFormat]=@KeyFormat, [KeyShortCuts]=@KeyShortCuts, [DefaultSearchPossible]=@DefaultSearchPossible, [ForeignTable]=@ForeignTable, [ForeignTableJoin]=@ForeignTableJoin, [ForeignTableClause]=@ForeignTableClause, [ForeignTable2]=@ForeignTable2, [ForeignTableJoin2]=@ForeignTableJoin2, [ForeignTableClause2]=@ForeignTableClause2, [RowSourceColumns]=@RowSourceColumns, [RowSourceOrder]=@RowSourceOrder, [ColumnWidths]=@ColumnWidths, [ColumnFormats]=@ColumnFormats, [ColumnHeads]=@ColumnHeads, [ColumnCount]=@ColumnCount, [BoundColumn]=@BoundColumn, [LookupColumn]=@LookupColumn, [WhereClause]=@WhereClause, [USysSignature]='' where [Class]=@Class and [Index]=@Index";
                CMD = ((GenericConnection)((GenericDevice)mandant.ApplicationDevice).ConnectionAdoCom).CreateSqlStringCommand(UpdateCMD);
                CMD.AppendInParameter("Class",typeof(string),r["ClassName"].ToString());
                CMD.AppendInParameter("Index",typeof(int  ),Convert.ToInt32(r["Index"].ToString()));
                CMD.AppendInParameter("KeyName",typeof(string),r["KeyName"].ToString());
                CMD.AppendInParameter("KeyForeignTable",typeof(string),r["KeyForeignTable"].ToString());
                CMD.AppendInParameter("KeyDescription",typeof(string),r["KeyDescription"].ToString());
                // KeyType, KeyFormat, ColumnCount, BoundColumn and LookupColumn are parsed the
                // same way as Index, so each needs an integer value in the source row.
                CMD.AppendInParameter("KeyType",typeof(int  ),Convert.ToInt32(r["KeyType"].ToString()));
                CMD.AppendInParameter("KeyFormat",typeof(int  ),Convert.ToInt32(r["KeyFormat"].ToString()));
                CMD.AppendInParameter("KeyShortCuts",typeof(string),r["KeyShortCuts"].ToString());
                // Convert.ToBoolean on the string accepts "True" or "False" in any casing, which
                // is what ToString of a bool cell yields; "1", "0" or an empty cell throw
                // FormatException.
                CMD.AppendInParameter("DefaultSearchPossible",typeof(bool   ),Convert.ToBoolean(r["DefaultSearchPossible"].ToString()));
                CMD.AppendInParameter("ForeignTable",typeof(string),r["ForeignTable"].ToString());
                CMD.AppendInParameter("ForeignTableJoin",typeof(string),r["ForeignTableJoin"].ToString());
                CMD.AppendInParameter("ForeignTableClause",typeof(string),r["ForeignTableClause"].ToString());
                CMD.AppendInParameter("ForeignTable2",typeof(string),r["ForeignTable2"].ToString());
                CMD.AppendInParameter("ForeignTableJoin2",typeof(string),r["ForeignTableJoin2"].ToString());
                CMD.AppendInParameter("ForeignTableClause2",typeof(string),r["ForeignTableClause2"].ToString());
                CMD.AppendInParameter("RowSourceColumns",typeof(string),r["RowSourceColumns"].ToString());
                CMD.AppendInParameter("RowSourceOrder",typeof(string),r["RowSourceOrder"].ToString());
                CMD.AppendInParameter("ColumnWidths",typeof(string),r["ColumnWidths"].ToString());
                CMD.AppendInParameter("ColumnFormats",typeof(string),r["ColumnFormats"].ToString());
                CMD.AppendInParameter("ColumnHeads",typeof(string),r["ColumnHeads"].ToString());
                CMD.AppendInParameter("ColumnCount",typeof(int  ),Convert.ToInt32(r["ColumnCount"].ToString()));
                CMD.AppendInParameter("BoundColumn",typeof(int  ),Convert.ToInt32(r["BoundColumn"].ToString()));
                CMD.AppendInParameter("LookupColumn",typeof(int  ),Convert.ToInt32(r["LookupColumn"].ToString()));
                CMD.AppendInParameter("WhereClause",typeof(string),r["WhereClause"].ToString());
                CMD.ExecuteNonQuery();
            }
            else
            {
                // Uses the same parameters as the update, with the key pair as inserted values
                // instead of a filter; USysSignature is again stored as an empty string.
                var InsertCMD = "insert into USysClassIndex ([Class], [Index], [KeyName], [KeyForeignTable], [KeyDescription], [KeyType], [KeyFormat], [KeyShortCuts], [DefaultSearchPossible], [ForeignTable], [ForeignTableJoin], [ForeignTableClause], [ForeignTable2], [ForeignTableJoin2], [ForeignTableClause2], [RowSourceColumns], [RowSourceOrder], [ColumnWidths], [ColumnFormats], [ColumnHeads], [ColumnCount], [BoundColumn], [LookupColumn], [WhereClause], [USysSignature]) Values (@Class, @Index, @KeyName, @KeyForeignTable, @KeyDescription, @KeyType, @KeyFormat, @KeyShortCuts, @DefaultSearchPossible, @ForeignTable, @ForeignTableJoin, @ForeignTableClause, @ForeignTable2, @ForeignTableJoin2, @ForeignTableClause2, @RowSourceColumns, @RowSourceOrder, @ColumnWidths, @ColumnFormats, @ColumnHeads, @ColumnCount, @BoundColumn, @LookupColumn, @WhereClause, '')";
                CMD = ((GenericConnection)((GenericDevice)mandant.ApplicationDevice).ConnectionAdoCom).CreateSqlStringCommand(InsertCMD);
                CMD.AppendInParameter("Class",typeof(string),r["ClassName"].ToString());
                CMD.AppendInParameter("Index",typeof(int  ),Convert.ToInt32(r["Index"].ToString()));
                CMD.AppendInParameter("KeyName",typeof(string),r["KeyName"].ToString());
                CMD.AppendInParameter("KeyForeignTable",typeof(string),r["KeyForeignTable"].ToString());
                CMD.AppendInParameter("KeyDescription",typeof(string),r["KeyDescription"].ToString());
                CMD.AppendInParameter("KeyType",typeof(int  ),Convert.ToInt32(r["KeyType"].ToString()));
                CMD.AppendInParameter("KeyFormat",typeof(int  ),Convert.ToInt32(r["KeyFormat"].ToString()));
                CMD.AppendInParameter("KeyShortCuts",typeof(string),r["KeyShortCuts"].ToString());
                CMD.AppendInParameter("DefaultSearchPossible",typeof(bool   ),Convert.ToBoolean(r["DefaultSearchPossible"].ToString()));
                CMD.AppendInParameter("ForeignTable",typeof(string),r["ForeignTable"].ToString());
                CMD.AppendInParameter("ForeignTableJoin",typeof(string),r["ForeignTableJoin"].ToString());
                CMD.AppendInParameter("ForeignTableClause",typeof(string),r["ForeignTableClause"].ToString());
                CMD.AppendInParameter("ForeignTable2",typeof(string),r["ForeignTable2"].ToString());
                CMD.AppendInParameter("ForeignTableJoin2",typeof(string),r["ForeignTableJoin2"].ToString());
                CMD.AppendInParameter("ForeignTableClause2",typeof(string),r["ForeignTableClause2"].ToString());
                CMD.AppendInParameter("RowSourceColumns",typeof(string),r["RowSourceColumns"].ToString());
                CMD.AppendInParameter("RowSourceOrder",typeof(string),r["RowSourceOrder"].ToString());
                CMD.AppendInParameter("ColumnWidths",typeof(string),r["ColumnWidths"].ToString());
                CMD.AppendInParameter("ColumnFormats",typeof(string),r["ColumnFormats"].ToString());
                CMD.AppendInParameter("ColumnHeads",typeof(string),r["ColumnHeads"].ToString());
                CMD.AppendInParameter("ColumnCount",typeof(int  ),Convert.ToInt32(r["ColumnCount"].ToString()));
                CMD.AppendInParameter("BoundColumn",typeof(int  ),Convert.ToInt32(r["BoundColumn"].ToString()));
                CMD.AppendInParameter("LookupColumn",typeof(int  ),Convert.ToInt32(r["LookupColumn"].ToString()));
                CMD.AppendInParameter("WhereClause",typeof(string),r["WhereClause"].ToString());
                CMD.ExecuteNonQuery();
            }
        }
        #endregion -----------------------------------------------------
        #region -----------------------------------------------------
        // E R G E B N I S _ L Ö S C H E N 
        #region -----------------------------------------------------
        private static void DelSysClassIndex(Mandant mandant,DataRow r)
        {
            // Removes the entry with the row's class name and index. Only those two columns are
            // read, so a delete row needs no other field filled, and a key that is not present
            // affects no rows.
            var DelCMD = "Delete from USysClassIndex where [Class]=@Class and [Index]=@Index";
            var CMD = ((GenericConnection)((GenericDevice)mandant.ApplicationDevice).ConnectionAdoCom).CreateSqlStringCommand(DelCMD);
            CMD.AppendInParameter("Class",typeof(string),r["ClassName"].ToString());
            CMD.AppendInParameter("Index",typeof(int),Convert.ToInt32(r["Index"].ToString()));
            CMD.ExecuteNonQuery();
        }
        #endregion -----------------------------------------------------
        #region -----------------------------------------------------
        // E X P O R T F U N K T I O N E N 
        #region -----------------------------------------------------
        public static void Execute(Mandant mandant,DataTable table)
        {
            // A null or empty table returns at once without touching the database.
            if (table == null || table.Rows.Count == 0) { return; }
            // Rows run in table order, each with its own statements. If one row throws on a bad
            // value, the rows before it stay written, because nothing here wraps the loop in a
            // transaction.
            foreach (DataRow row in table.Rows)
            {
                string Mode = row["Mode"].ToString();
                string IntMode = "";
                // Reading a column the table does not have throws ArgumentException; the empty
                // catch turns that into an empty IntMode, so tables without an IntMode column work
                // with Mode alone.
                try
                {
                    IntMode = row["IntMode"]?.ToString();
                }
                catch {}
                // A DEL in IntMode overrides an ADD in Mode, so that row is deleted instead of
                // written. Example: Mode "ADD" with IntMode "" upserts; Mode "ADD" with IntMode
                // "DEL" only deletes.
                if (Mode == "ADD" && IntMode != "DEL") { AddSysClassIndex(mandant,row); }
                // Mode values other than "ADD" and "DEL", including lower case, do nothing unless
                // IntMode is "DEL". The two conditions exclude each other, so a row never gets
                // both an upsert and a delete.
                if (Mode == "DEL" || IntMode == "DEL") { DelSysClassIndex(mandant,row); }
            }
        }
        #endregion -----------------------------------------------------
        #endregion -----------------------------------------------------
        #endregion -----------------------------------------------------
        #endregion -----------------------------------------------------
        #endregion -----------------------------------------------------
    }
}
