/*
 * Stores plugin definitions in a SQL Server table whose name is chosen per instance. The
 * constructor checks the open connection and the table name, then creates the table in the dbo
 * schema if it is missing. SafePluginDefinitionToStore inserts one definition, and
 * GetPluginDefinitionsFromStore reads back the usable rows. Each query is a template holding the
 * placeholder #Param, and the table name is spliced in as text only after it passes
 * IsValidTablename. No method throws: failures are logged and reported as false or as an empty
 * list.
 */
using garsavan.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace garsavan.Basics.Core.Modules.PluginSystem
{
    public class DataBasePluginStore
    {
        protected string Tablename { get; set; }

        /// <summary>
        /// #Param appears in the existence check, the table name and the key name, so table
        /// "Plugins" yields [dbo].[Plugins] with constraint PK_Plugins.
        /// </summary>
        private readonly string _tableCreateQry = 
            @"if not exists(select * from INFORMATION_SCHEMA.TABLES where TABLE_NAME = '#Param' and TABLE_SCHEMA = 'dbo')
			CREATE TABLE [dbo].[#Param](
				[Id] [int] IDENTITY(1,1) NOT NULL,
				[Name] [varchar](max) NOT NULL,
				[Priority] [int] NOT NULL,
				[TypeName] [varchar](max) NOT NULL,
				[Description] [varchar](max) NOT NULL,
				[AssemblyIdentifier] [varchar](max) NOT NULL,
				[IsEnabled] [bit] NOT NULL,
			 CONSTRAINT [PK_#Param] PRIMARY KEY CLUSTERED 
			(
				[Id] ASC
			)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
			) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
			";

        private string _getItemsQry = @"select Name,Priority,TypeName,Description,AssemblyIdentifier,IsEnabled from #Param";
        private string _insertItemsQry = 
            @"INSERT INTO [dbo].[#Param]
		   ([Name]
		   ,[Priority]
		   ,[TypeName]
		   ,[Description]
		   ,[AssemblyIdentifier]
		   ,[IsEnabled])
	 VALUES
		   (@Name
		   ,@Priority
		   ,@TypeName
		   ,@Description
		   ,@AssemblyIdentifier
		   ,@IsEnabled)";

        /// <summary>
        /// An invalid connection or name is logged and the constructor returns without creating the
        /// table; later calls repeat both checks.
        /// </summary>
        public DataBasePluginStore(string tablename, SqlConnection conn)
        {
            Log.Verbose("DataBasePluginStore Initialisierung");
            Tablename = tablename;
            if (conn == null || conn.State != ConnectionState.Open)
            {
                Log.Warning("DataBasePluginStore SqlConnection war in einem Ungültigen Zustand. Abbruch");
                return;
            }
            if (!IsValidTablename(Tablename))
            {
                Log.Warning("DataBasePluginStore Ungültiger Tabellenname. Abbruch");
                return;
            }
            try
            {
                Log.Verbose("DataBasePluginStore Basistabelle wird erstellt, wenn noch nicht vorhanden");
                // Replace overwrites the field, so after the first use the placeholder is gone and
                // the name substituted then stays for the instance's lifetime.
                _tableCreateQry = _tableCreateQry.Replace("#Param", Tablename ?? "");
                SqlCommand cmd = new SqlCommand(_tableCreateQry, conn);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Error("DataBasePluginStore Fehler beim erstellen der Basistabelle", ex);
            }
        }

        /// <summary>
        /// Only letters, digits and underscore pass, e.g. "Plugin_Store1" is accepted while
        /// "my-table" or "dbo.Plugins" is rejected; because the name is concatenated into SQL text,
        /// this check limits what reaches it.
        /// </summary>
        private static bool IsValidTablename(string tablename)
        {
            return !string.IsNullOrEmpty(tablename) && Regex.IsMatch(tablename, @"^[A-Za-z0-9_]+$");
        }

        /// <summary>
        /// Returns false when the connection is not open, the name is invalid or the insert throws;
        /// true only after ExecuteNonQuery completes.
        /// </summary>
        public bool SafePluginDefinitionToStore(SqlConnection conn, PluginDefinition def)
        {
            if (conn == null || conn.State != ConnectionState.Open)
            {
                Log.Warning("DataBasePluginStore.SafePluginDefinitionToStore SqlConnection war in einem Ungültigen Zustand. Abbruch");
                return false;
            }
            if (!IsValidTablename(Tablename))
            {
                Log.Warning("DataBasePluginStore.SafePluginDefinitionToStore Ungültiger Tabellenname. Abbruch");
                return false;
            }
            try
            {
                Log.Verbose("DataBasePluginStore.SafePluginDefinitionToStore Insert in Datenbank");
                // As in the constructor, the template field itself is rewritten on first use.
                _insertItemsQry = _insertItemsQry.Replace("#Param", Tablename ?? "");
                SqlCommand cmd = new SqlCommand(_insertItemsQry, conn);
                // Values are bound as command parameters, so only the table name enters the SQL
                // text.
                cmd.Parameters.Add(new SqlParameter("Name", SqlDbType.VarChar){SqlValue = def.Name});
                cmd.Parameters.Add(new SqlParameter("Priority", SqlDbType.VarChar) { SqlValue = def.Priority });
                cmd.Parameters.Add(new SqlParameter("TypeName", SqlDbType.VarChar) { SqlValue = def.TypeName });
                cmd.Parameters.Add(new SqlParameter("Description", SqlDbType.VarChar) { SqlValue = def.Description });
                cmd.Parameters.Add(new SqlParameter("AssemblyIdentifier", SqlDbType.VarChar) { SqlValue = def.AssemblyIdentifier });
                cmd.Parameters.Add(new SqlParameter("IsEnabled", SqlDbType.VarChar) { SqlValue = def.IsEnabled });
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Log.Error("DataBasePluginStore.SafePluginDefinitionToStore Fehler bim Insert in die Datenbank",ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns only rows usable for registration; on an exception the rows collected so far are
        /// still returned.
        /// </summary>
        public List<PluginDefinition> GetPluginDefinitionsFromStore(SqlConnection conn)
        {
            var ret = new List<PluginDefinition>();
            if (conn == null || conn.State != ConnectionState.Open)
            {
                Log.Warning("DataBasePluginStore.GetPluginDefinitionsFromStore SqlConnection war in einem Ungültigen Zustand. Abbruch");
                return ret;
            }
            try
            {
                // An invalid name returns the empty list without a warning, unlike the other
                // methods.
                if (IsValidTablename(Tablename))
                {
                    Log.Verbose("DataBasePluginStore.GetPluginDefinitionsFromStore Lese aus Datenbank");
                    _getItemsQry = _getItemsQry.Replace("#Param", Tablename ?? "");
                    SqlCommand cmd = new SqlCommand(_getItemsQry, conn);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var tmpName = reader.GetString(reader.GetOrdinal("Name"));
                            var tmpPrio = reader.GetInt32(reader.GetOrdinal("Priority"));
                            var tmpTname = reader.GetString(reader.GetOrdinal("TypeName"));
                            var tmpDesc = reader.GetString(reader.GetOrdinal("Description"));
                            var tmpAssembly = reader.GetString(reader.GetOrdinal("AssemblyIdentifier"));
                            var tmpActive = reader.GetBoolean(reader.GetOrdinal("IsEnabled"));

                            // A row missing name, type name or assembly, with priority 0, or
                            // disabled is skipped silently; Description may be empty. So the
                            // IsEnabled copied below is always true.
                            if (!string.IsNullOrEmpty(tmpName) && tmpPrio!=0 && !string.IsNullOrEmpty(tmpTname)
                                && !string.IsNullOrEmpty(tmpAssembly) && tmpActive == true)
                            {
                                var tmp = new PluginDefinition
                                {
                                    Name = tmpName,
                                    Priority = tmpPrio,
                                    TypeName = tmpTname,
                                    Description = tmpDesc,
                                    AssemblyIdentifier = tmpAssembly,
                                    IsEnabled = tmpActive
                                };
                                Log.Verbose("DataBasePluginStore.GetPluginDefinitionsFromStore neue Plugindefinition gelesen: " 
                                    + tmp.Name + " - " + (tmp.IsEnabled ? "Aktiv" : "Inaktiv"));
                                ret.Add(tmp);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("DataBasePluginStore.SafePluginDefinitionToStore Fehler bim Lese aus Datenbank", ex);
            }
            return ret;
        }
    }
}
