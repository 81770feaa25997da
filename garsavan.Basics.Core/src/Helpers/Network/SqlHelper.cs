/*
 * Reports whether a host looks reachable by checking local network availability and then pinging
 * the given ip, logging and returning false if the ping throws.
 */
namespace garsavan.Basics.Core.Helpers.Network
{
    public static class SqlHelper
    {

        /// <summary>
        /// Only ip is used; the result is true only when a network is up and the ping reply status
        /// is Success.
        /// </summary>
        public static bool CheckSqlServer(string ip, string port, string instanz)
        {
            if (TcpHelper.IsNetworkAvailable())
            {
                try
                {
                    return TcpHelper.PingTcpip(ip).Status == System.Net.NetworkInformation.IPStatus.Success;
                }
                catch (System.Exception ex)
                {
                    garsavan.Logging.Log.Error("Fehler in SqlHelper.CheckSqlServer", ex);
                    return false;
                }
            }
            return false;
        }

    }
}
