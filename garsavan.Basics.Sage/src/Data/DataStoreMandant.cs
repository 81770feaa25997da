/*
 * Connects the DataStore base to a Sage Mandant by passing the mandant, its user's name and its id
 * to the base constructor. Form settings are kept as user preferences of the mandant under the
 * fixed path "Abf", "Form", form, key. Both database methods build their command through
 * PrepareCommand on the mandant's ADO.NET connection, adding every parameter as an input
 * parameter, and then run it. ExecuteNonQuery returns the command's result directly, while
 * ExecuteReader wraps the returned reader in GarsavanDataReaderIGenericReader.
 */
using Sagede.OfficeLine.Engine;
using Sagede.OfficeLine.Data;
using System;
using System.Data;
using garsavan.Basics.Core.Data;
using garsavan.Logging;

namespace garsavan.Basics.Sage.Data

{
    public class DataStoreMandant : DataStore
    {
        public DataStoreMandant(Mandant mandant) : base(mandant, mandant.Benutzer.Name, mandant.Id) { }

        #region prefence settings

        ///<summary>
        ///Loads form related settings
        ///</summary>
        public override string LoadFormSettings(string form, string key)
        {
            // DbConnector is read as a Mandant; if it is not one, the null-conditional makes the
            // result null.
            var value = (DbConnector as Mandant)?.Benutzer.GetPreference("Abf", "Form", form, key, null);

            return value;
        }
        /// <summary>
        /// Writes under the same path LoadFormSettings reads, so a value stored here is read back
        /// with the same form and key; it does nothing when DbConnector is not a Mandant.
        /// </summary>
        public override void StoreFormSettings(string form, string key, string value)
        {
            (DbConnector as Mandant)?.Benutzer.SetPreference("Abf", "Form", form, key, value);
        }
        #endregion

        #region helper methods
        /// <summary>
        /// Unlisted types fall back to String; for example, DbType.String and DbType.Guid both give
        /// typeof(String).
        /// </summary>
        public Type GetDataType(DbType dbDataType)
        {
            if (dbDataType == DbType.AnsiString) return typeof(String);
            if (dbDataType == DbType.Date) return typeof(DateTime);
            if (dbDataType == DbType.Currency) return typeof(Decimal);
            if (dbDataType == DbType.Double) return typeof(Double);
            if (dbDataType == DbType.Single) return typeof(Single);
            if (dbDataType == DbType.Int16) return typeof(Int16);
            if (dbDataType == DbType.Int32) return typeof(Int32);
            if (dbDataType == DbType.Int64) return typeof(Int64);
            if (dbDataType == DbType.Boolean) return typeof(Boolean);
            if (dbDataType == DbType.Byte) return typeof(Byte);
            if (dbDataType == DbType.Binary) return typeof(Byte[]);
            return typeof(String);
        }

        private IGenericCommand PrepareCommand(string sqlcommand, CommandParameterCollection commandParameters)
        {
            try
            {
                var cmd = (DbConnector as Mandant)?.MainDevice.ConnectionAdoNet.CreateSqlStringCommand();
                cmd.CommandText = sqlcommand;
                foreach (CommandParameter par in commandParameters)
                {
                    // Replace removes every "@" from the name, so "@Id" is appended as "Id"; size
                    // and value are passed unchanged.
                    cmd.AppendInParameter(par.Name.Replace("@", ""), GetDataType(par.Type), par.Size, par.Value);
                }
                return cmd;
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace after the error is logged.
                Log.Error("Fehler in PrepareCommand", ex);
                throw;
            }
        }

        #endregion

        #region Database methods

        public override int ExecuteNonQuery(string sqlcommand, CommandParameterCollection commandParameters)
        {
            var cmd = PrepareCommand(sqlcommand, commandParameters);
            return cmd.ExecuteNonQuery();
        }

        public override GarsavanDataReader ExecuteReader(string sqlcommand, CommandParameterCollection commandParameters)
        {
            var cmd = PrepareCommand(sqlcommand, commandParameters);

            return new GarsavanDataReaderIGenericReader(cmd.ExecuteReader());
        }
        #endregion
    }
}
