/*
 * Describes one search-key entry for a class index as settable properties filled by a single
 * positional constructor. ClassIndexTable copies every property except Application into a column
 * of the same name.
 */
using System;

namespace garsavan.Basics.Sage.Install.ClassIndex
{
    public class AppClassIndexEntry
    {
        /// <summary>
        /// Compared with the session's application name in ClassIndexTable; entries for other
        /// applications are skipped there and never reach the table.
        /// </summary>
        public string Application { get; set; }

        /// <summary>
        /// InstallerFile, InstallIndex, Mode, ClassName and Index together identify a row in the
        /// ClassIndex table. Two entries that agree on all five are treated as the same row.
        /// </summary>
        public string InstallerFile { get; set; }

        public string InstallIndex { get; set; }

        public string Mode { get; set; }

        public string ClassName { get; set; }

        public int Index { get; set; }

        public string KeyName { get; set; }

        public string KeyForeignTable { get; set; }

        public string KeyDescription { get; set; }

        public int KeyType { get; set; }

        public int KeyFormat { get; set; }

        public string KeyShortCuts { get; set; }

        public bool DefaultSearchPossible { get; set; }

        public string ForeignTable { get; set; }

        public string ForeignTableJoin { get; set; }

        public string ForeignTableClause { get; set; }

        public string ForeignTable2 { get; set; }

        public string ForeignTableJoin2 { get; set; }

        public string ForeignTableClause2 { get; set; }

        public string RowSourceColumns { get; set; }

        public string RowSourceOrder { get; set; }

        public string ColumnWidths { get; set; }

        public string ColumnFormats { get; set; }

        public string ColumnHeads { get; set; }

        public int ColumnCount { get; set; }

        public int BoundColumn { get; set; }

        public int LookupColumn { get; set; }

        public string WhereClause { get; set; }

        /// <summary>
        /// All 28 arguments are positional, and many neighbouring parameters share a type, so
        /// swapping two strings still compiles. The parameter defaultPossibleSearch fills
        /// DefaultSearchPossible, and columnFormat fills ColumnFormats.
        /// </summary>
        public AppClassIndexEntry(string application, string installerfile, string installindex, string mode, string className, int index, string keyName, string keyForeignTable, string keyDescription, int keyType, int keyFormat, string keyShortCuts, bool defaultPossibleSearch, string foreignTable, string foreignTableJoin, string foreignTableClause, string foreignTable2, string foreignTableJoin2, string foreignTableClause2, string rowSourceColumns, string rowSourceOrder, string columnWidths, string columnFormat, string columnHeads, int columnCount, int boundColumn, int lookupColumn, string whereClause)
        {
            Application = application;
            InstallerFile = installerfile;
            InstallIndex = installindex;
            Mode = mode;
            ClassName = className;
            Index = index;
            KeyName = keyName;
            KeyForeignTable = keyForeignTable;
            KeyDescription = keyDescription;
            KeyType = keyType;
            KeyFormat = keyFormat;
            KeyShortCuts = keyShortCuts;
            DefaultSearchPossible = defaultPossibleSearch;
            ForeignTable = foreignTable;
            ForeignTableJoin = foreignTableJoin;
            ForeignTableClause = foreignTableClause;
            ForeignTable2 = foreignTable2;
            ForeignTableJoin2 = foreignTableJoin2;
            ForeignTableClause2 = foreignTableClause2;
            RowSourceColumns = rowSourceColumns;
            RowSourceOrder = rowSourceOrder;
            ColumnWidths = columnWidths;
            ColumnFormats = columnFormat;
            ColumnHeads = columnHeads;
            ColumnCount = columnCount;
            BoundColumn = boundColumn;
            LookupColumn = lookupColumn;
            WhereClause = whereClause;
        }


    }
}
