/*
 * Sets the contract for a per-user data store: a connector, user and mandant fixed at
 * construction, form-setting storage by form and key, and running parameterized SQL through the
 * provider-neutral CommandParameterCollection.
 */
using garsavan.Basics.Core.Data;

namespace garsavan.Basics.Core
{
    public abstract class DataStore
    {
        /// <summary>
        /// Typed as object so each subclass can keep its own connection type and cast it back when
        /// needed.
        /// </summary>
        public object DbConnector { get; private set; }
        public string Benutzer { get; private set; }
        public short MandantID { get; private set; }

        public DataStore(object dbConnector, string benutzer, short mandantID)
        {
            DbConnector = dbConnector;
            Benutzer = benutzer;
            MandantID = mandantID;
        }

        public abstract void StoreFormSettings(string form, string key, string value);
        public abstract string LoadFormSettings(string form, string key);
        public abstract int ExecuteNonQuery(string sqlcommand, CommandParameterCollection commandParameters);
        public abstract GarsavanDataReader ExecuteReader(string sqlcommand, CommandParameterCollection commandParameters);
    }
}
