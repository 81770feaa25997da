/*
 * Takes the connection as an object, casting it to SqlConnection and, when it is a boxed int,
 * unboxing it as a server number.
 */
using System.Data.SqlClient;

namespace garsavan.Basics.Core.License2
{
    public class LicenseCheck
    {
        public static void Init(object connection, string lizenz, int major, int minor)
        {
            var sqlConnection = connection as SqlConnection;
            int server;
            if (connection is int)
            {
                server = (int)connection;
            }
        }
    }
}
