/*
 * Holds one column definition and renders it as a column clause for a CREATE TABLE statement,
 * adding a primary key constraint when flagged.
 */
namespace garsavan.Basics.Core.Helpers.MsSql
{
    public class SqlColumnData
    {
        public SqlColumnData(string columnName, string columnType, bool isNullable)
        {
            ColumnName = columnName;
            ColumnType = columnType;
            IsNullable = isNullable;
        }
        /// <summary>
        /// Only the name is set here: ColumnType stays null and IsNullable false, so the rendered
        /// clause says NOT NULL.
        /// </summary>
        public SqlColumnData(string columnName)
        {
            ColumnName = columnName;
        }

        public string DefaultConstraint { get; set; }

        public string ColumnName { get; set; }
        public bool IsNullable { get; set; }
        public bool IsPrimaryKey { get; set; }
        public string ColumnType { get; set; }
        public bool IndentityIncrement { get; set; }

        /// <summary>
        /// Joins the parts with single spaces and inserts them as given, so empty parts leave
        /// double spaces. Example: Id, int, not nullable, identity, primary key, table Orders gives
        /// "Id int NOT NULL  IDENTITY ,Constraint PK_Orders_Id PRIMARY KEY CLUSTERED (Id)".
        /// </summary>
        public string BuildColumnCreateString(string sourcetable)
        {
            string nullable = IsNullable ? "NULL" : "NOT NULL";
            string defaultConstraint = string.IsNullOrEmpty(DefaultConstraint) ? "" : "DEFAULT " + DefaultConstraint;
            string identitiy = (IndentityIncrement ? "IDENTITY" : "");
            string pk = "";
            if (IsPrimaryKey)
            {
                pk = ",Constraint PK_" + sourcetable + "_" + ColumnName + " PRIMARY KEY CLUSTERED (" + ColumnName + ")";
            }

            return ColumnName + " " + ColumnType + " " + nullable + " " + defaultConstraint + " " + identitiy + " " + pk;
        }
    }
}
