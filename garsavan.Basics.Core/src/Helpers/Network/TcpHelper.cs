/*
 * Thin wrappers over System.Net.NetworkInformation: an ICMP ping to a host and a check for any
 * usable network interface.
 */
using System.Net.NetworkInformation;

namespace garsavan.Basics.Core.Helpers.Network
{
    public static class TcpHelper
    {

        public static PingReply PingTcpip(string ip)
        {
            var pinger = new Ping();
            // Ping.Send uses the default timeout and can throw, for example on an unresolvable
            // host; callers catch this.
            return pinger.Send(ip);
        }

        public static bool IsNetworkAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
