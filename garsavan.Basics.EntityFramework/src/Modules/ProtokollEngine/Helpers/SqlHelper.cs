/*
 * Supplies the SQL Server parts of the logging module: a connection built from settings, and
 * scripts that empty or create the isdProtokollStore table. The connection is either the caller's
 * existing one or a new SqlConnection built from server, database, login and password. Any
 * exception while building it is logged and turned into null, so callers must check the result.
 */
using garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Logic;
using garsavan.Basics.EntityFramework.Wrappers;
using garsavan.Logging;
using System;
using System.Data.Common;
using System.Data.SqlClient;

namespace garsavan.Basics.EntityFramework.Modules.ProtokollEngine.Helpers
{
    public static class SqlHelper
    {
        /// <summary>
        /// Only the truncate script uses this constant. The create script repeats the table name as
        /// literal text, so both must change together.
        /// </summary>
        private const string TargetTable = "isdProtokollStore";

        public static DbConnection GetConnectionFromSettings(SqlProtokollSettings settings)
        {
            try
            {
                // An existing connection takes precedence, and the server, database and login
                // settings are then ignored. A new SqlConnection is returned unopened.
                return settings.ExistingConnection != null
                    ? settings.ExistingConnection
                    : new SqlConnection(GetSqlConnectionStringFromSettings(settings));
            }
            catch (Exception ex)
            {
                Log.Error("GetConnectionFromSettings Fehler", ex);
                return null;
            }
        }

        private static string GetSqlConnectionStringFromSettings(SqlProtokollSettings settings)
        {
            SqlConnectionData connectionStringWrapper =
                new SqlConnectionData(settings.SqlServer, settings.InitialDb, settings.SqlLogin, settings.SqlPassword, "System.Data.SqlClient");

            return connectionStringWrapper.GetSqlConnectionstring();
        }

        #region TableScripts
        /// <summary>
        /// liefert ein Sqlscript zum Leeren der Originaltabelle
        /// </summary>
        public static string GetTruncateTableScript()
        {
            // TRUNCATE removes every row and resets the identity seed, so new IDs start again at
            // 1.
            return "Truncate Table " + TargetTable;
        }



        /// <summary>
        /// erstellt ein Script zum Erstellen einer Tabelle für diese Modul
        /// </summary>
        public static string GetTableCreateScript()
        {
            // The sysobjects check for a user table (xtype U) of this name makes the script do
            // nothing when the table already exists, so it can run repeatedly. SQL Server fills
            // the timestamp-typed TimeStamp column itself, and the entity has no property for it.
            // Defaults cover GroupingTan, Mandant and IsDeletable.
            var retStr = @"if not exists (select * from sysobjects where name='isdProtokollStore' and xtype='U') 
			Begin
				CREATE TABLE [dbo].[isdProtokollStore](
					[ID] [int] IDENTITY(1,1) NOT NULL,
					[CoherenceID] [int] NOT NULL,
					[Category] [varchar](max) NOT NULL,
					[GroupingTan] [int] NOT NULL,
					[Mandant] [smallint] NOT NULL,
					[State] [int] NOT NULL,
					[StateText] [varchar](max) NOT NULL,
					[Message] [varchar](max) NOT NULL,
					[TimeStamp] [timestamp] NOT NULL,
					[Zeitstempel] [datetime] NOT NULL,
					[Data1] [varchar](max) NULL,
					[Data2] [varchar](max) NULL,
					[Data3] [varchar](max) NULL,
					[Data4] [varchar](max) NULL,
					[NavigationKey] [varchar](max) NULL,
					[IsDeletable] [bit] NOT NULL,
				 CONSTRAINT [PK_isdProtokollStore] PRIMARY KEY CLUSTERED 
				(
					[ID] ASC
				)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
				) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]

				ALTER TABLE [dbo].[isdProtokollStore] ADD  CONSTRAINT [DF_isdProtokollStore_GroupingTan]  DEFAULT ((0)) FOR [GroupingTan]
				ALTER TABLE [dbo].[isdProtokollStore] ADD  CONSTRAINT [DF_isdProtokollStore_Mandant]  DEFAULT ((0)) FOR [Mandant]
				ALTER TABLE [dbo].[isdProtokollStore] ADD  CONSTRAINT [DF_isdProtokollStore_IsDeletable]  DEFAULT ((1)) FOR [IsDeletable]
			end";
            return retStr;
        }
        #endregion
    }
}
