using Sagede.OfficeLine.Data;
using Sagede.OfficeLine.Engine;
using System;
using System.Data.SqlClient;
using System.Reflection;
using garsavan.Basics.Sage.Helpers;

namespace garsavan.Basics.Sage.Extensions
{
    public static class MandantExtensions
    {
        /// <summary>
        /// Gibt die Periode für den übergebenen Mandanten zurück
        /// </summary>
        /// <returns>Periode als Integer</returns>
        public static short GetCurrentPeriode(this Mandant mandant)
        {
            return PeriodenHelper.GetCurrentPeriode(mandant);
        }

        /// <summary>
        /// Gibt die Periode für ein übergebenes Datum von einem angegebenem Mandanten zurück
        /// </summary>
        /// <returns>Periode als Integer</returns>
        public static short GetPeriode(this Mandant mandant, DateTime datum)
        {
            return PeriodenHelper.GetDateTimePeriode(mandant, datum);
        }

        /// <summary>
        /// Gibt die SQLConnection mit der momentanen Datenbankverbindung des Mandanten zurück.
        /// Diese sollte nur zum Zusammenbauen von Abfragestrings verwendet werden, da die Connection 
        /// von Sage auch selbstständig weiterverwendet wird und somit offen gehalten werden sollte.
        /// Demnach sollte bei eigenen Abfragen über diesem SQLConnection der State auf geöffnet überprüft werden,
        /// falls geschlossen, muss diese vor der Verwendung von conn.Open() wieder geöffnet werden.
        /// </summary>
        /// <param name="mandant"></param>
        /// <returns>SqlConnection</returns>
        public static SqlConnection GetSageConnection(this Mandant mandant)
        {
            // Reads non-public SDK properties by reflection; throws if the property is not present
            // on the connection type.
            Type type = mandant.MainDevice.ConnectionAdoNet.GetType();
            PropertyInfo property = type.GetProperty("RealConnection", BindingFlags.NonPublic | BindingFlags.Instance);
            return property.GetValue(mandant.MainDevice.ConnectionAdoNet) as SqlConnection;
        }

        /// <summary>
        /// Gibt die SqlTransaction, falls vorhanden, von der momentanen Datenbankverbindung des Mandanten zurück
        /// </summary>
        /// <returns>SqlTransaction</returns>
        public static SqlTransaction GetSageTransaction(this Mandant mandant)
        {
            Type type = mandant.MainDevice.ConnectionAdoNet.GetType();
            PropertyInfo property = type.GetProperty("RealTransaction", BindingFlags.NonPublic | BindingFlags.Instance);
            // Returns null when no transaction is active. Own commands on the shared connection
            // must use this transaction while one is open.
            return property.GetValue(mandant.MainDevice.ConnectionAdoNet) as SqlTransaction;
        }

        public static bool IsErweiterteDruckersteuerungAktiv(this Mandant m)
        {
            // Always reports active regardless of client.
            return true;
        }
    }
}
