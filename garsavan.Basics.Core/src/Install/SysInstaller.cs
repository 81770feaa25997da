using System;
using System.Data.SqlClient;
using System.Linq;

namespace garsavan.Basics.Core.Install
{
    public static class SysInstaller
    {
        public enum FieldType
        {
            NVARCHAR,
            VARCHAR,
            BOOL,
            SMALLINT,
            INT,
            MONEY,
            DATETIME,
            // the spellings 020's SysInstaller uses
            NVarChar = NVARCHAR,
            VarChar = VARCHAR,
            SmallInt = SMALLINT,
            Int = INT,
            Money = MONEY,
            DateTime = DATETIME
        }

        public enum ComboboxMode
        {
            No = 0,
            Werteliste = 1,
            Gruppe = 2,
            // the spellings 020's SysInstaller uses
            None = No,
            Normal = Werteliste,
            LookupTable = Gruppe
        }

        /// <summary>
        /// Erzeugt ein benutzerdefiniertes Feld in den vorgegebenen Objekt-Klassen
        /// </summary>
        /// <param name="conn">SqlConnection</param>
        /// <param name="tran">SqlTransaction</param>
        /// <param name="fieldname">Der Feldname wird immer mit USER_ verlängert, z.B. USER_OEKundenNr. </param>
        /// <param name="fieldType">
        ///     0 = NVARCHAR
        ///     1 = VARCHAR
        ///     2 = BOOLEAN
        ///     3 = SMALLINT
        ///     4 = INT
        ///     5 = MONEY
        ///     6 = DATETIME
        /// </param>
        /// <param name="textsize">
        ///     Nur gültig bei Felder von fieldType 0 und 1, hiermit wird die Textsize des varchar angegeben.
        ///     Ist nicht angegeben, wird VARCHAR(MAX) erzeugt
        ///     Der Parameter bleibt null bei allen anderen fieldTypes
        /// </param>
        /// <param name="description">Wird in der USysClassFields angegeben um den Einsatzhzweck des USER-Feldes zu nennen.</param>
        /// <param name="comboboxMode">
        ///     Bestimmt die Betriebsart der Combobox zur Anzeige des Wertes in Dropdown-Oberflächen in .NETFramework.
        ///     No muss ebenfalls übergeben werden, dann steht ComboBoxSource auf null.
        /// </param>
        /// <param name="comboboxSource">
        ///     Eine Wetleliste ist entweder ein mit Semikoln getrennter Array von Anzeigewerten, welche keinen Eintrag im Wertebereich (fieldType) haben
        ///     oder ein group-Eintrag aus USysSetup (ComboBoxMode = Gruppe)
        /// </param>
        public static void FieldAdd(SqlConnection conn, SqlTransaction tran, string classname, string fieldname, FieldType fieldType, string description, int? textsize, bool readOnly, bool nullable, string defaultValue, ComboboxMode comboboxMode, string comboboxSource)
        {
            var DataType = "";
            int? Size = null;
            try
            {
                fieldname = String.Format("USER_{0}", fieldname);
                switch (fieldType)
                {
                    case FieldType.NVARCHAR:
                        DataType = !textsize.HasValue ? "nvarchar(max)" : String.Format("nvarchar({0})", textsize);
                        Size = 10;
                        break;
                    case FieldType.VARCHAR:
                        DataType = !textsize.HasValue ? "varchar(max)" : String.Format("varchar({0})", textsize);
                        Size = 10;
                        break;
                    case FieldType.BOOL:
                        DataType = "KHKBoolean";
                        Size = 1;
                        break;
                    case FieldType.SMALLINT:
                        DataType = "smallint";
                        Size = 3;
                        break;
                    case FieldType.INT:
                        DataType = "int";
                        Size = 4;
                        break;
                    case FieldType.MONEY:
                        DataType = "money";
                        Size = 5;
                        break;
                    case FieldType.DATETIME:
                        DataType = "datetime";
                        Size = 8;
                        break;
                }

                var sql = "Select Property from USysSetup where Tree='UserFields' and Token=@token";
                string classParents = null;
                using (var cmd = new SqlCommand(sql, conn, tran))
                {
                    cmd.Parameters.AddWithValue("@token", classname ?? string.Empty);
                    classParents = (string)cmd.ExecuteScalar();    
                }

                var sDefault = "";
                var modifiedClasses = classParents.Split(';').ToList();
                foreach (var cl in modifiedClasses)
                {
                    var sNullOrNot = "";
                    if (defaultValue != null && defaultValue.ToLower() != "null")
                    {
                        sNullOrNot = "not null";
                        sDefault = "default " + defaultValue;
                    }
                    else
                    {
                        sNullOrNot = "null";
                        sDefault = "";
                    }
                    sql = String.Format("\r\nif not exists \r\n(select c.name from sysobjects o inner join syscolumns c on o.[id]=c.[id] \r\n where o.type='U' and o.name=@table and c.name=@field) \r\nbegin\r\n alter table {0}\r\n add {1} {2} {3} {4}\r\nend \r\n", cl, fieldname, DataType, sNullOrNot, sDefault);

                    using (var cmd = new SqlCommand(sql, conn, tran))
                    {
                        cmd.CommandTimeout = 0;
                        cmd.Parameters.AddWithValue("@table", cl);
                        cmd.Parameters.AddWithValue("@field", fieldname);
                        cmd.ExecuteNonQuery();
                    }

                    if (nullable && sNullOrNot == "not null")
                    {
                        sql = string.Format("alter table {0} alter column {1} {2} null", cl, fieldname, DataType);
                        using (var cmd = new SqlCommand(sql, conn, tran))
                        {
                            cmd.CommandTimeout = 0;
                            cmd.ExecuteNonQuery();
                        }
                    }
                }

                var sql3 = string.Format(@"
if not exists
(select class, field from USysClassFields where Class=@class and Field=@field)
begin
 insert into USysClassFields (Class,Field,Description,Type,Size,ReadOnly,Nullable,DefaultValue,ComboBoxMode,ComboBoxLimitToList,ComboBoxSource)
 values (@class,@field,@description,{0},
    {1},
    {2},
    {3},
    {4},
    {5},
    {6},
    {7})
end
", Size, textsize ?? (Size == 10 ? 8000 : 0), readOnly ? -1 : 0, nullable ? -1 : 0, defaultValue ?? "null", comboboxMode == ComboboxMode.Gruppe ? 2 : comboboxMode == ComboboxMode.Werteliste ? 1 : 0, comboboxMode == ComboboxMode.No ? 0 : -1, comboboxMode == ComboboxMode.No ? "null" : "@comboboxSource");

                using (var cmd3 = new SqlCommand(sql3, conn, tran))
                {
                    cmd3.Parameters.AddWithValue("@class", classname ?? string.Empty);
                    cmd3.Parameters.AddWithValue("@field", fieldname);
                    cmd3.Parameters.AddWithValue("@description", description ?? string.Empty);
                    if (comboboxMode != ComboboxMode.No)
                        cmd3.Parameters.AddWithValue("@comboboxSource", comboboxSource ?? string.Empty);
                    cmd3.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
