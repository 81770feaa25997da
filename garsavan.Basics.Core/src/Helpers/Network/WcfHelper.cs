/*
 * Checks a WCF service in stages: network available, host answers a ping, then an HTTP GET to the
 * service URL returns a response. CheckWcfServiceAvailable performs only the HTTP step and returns
 * a WcfServiceStatus; CheckOverallWcfState runs all stages in order, stops at the first failure
 * and records how far it got in OverallWcfServiceStatus, whose StatusMessage turns the first
 * failed stage into text.
 */
using System;
using System.Net;
using garsavan.Logging;

namespace garsavan.Basics.Core.Helpers.Network
{
    public static class WcfHelper
    {
        /// <summary>
        /// Überprüft, ob der WCF Service angesprochen werden kann und die Mex Daten zurückliefert. Kein "Real" Service Test. Der Mex Endpoint braucht keine Zugangsdaten
        /// Metadata Exchange (MEX) endpoints, standardmäßig deaktiviert. Müssen Manuel in der WCF Service Config aktiviert werden. 
        /// </summary>
        /// <param name="targetIp">Ip des Servers. IP ODER DNS !</param>
        /// <param name="targetPort">Http Port des Dienstes</param>
        /// <param name="serviceName">Name des Dienstes</param>
        /// <param name="timeout">Timeout des Requsts</param>
        /// <returns>Status des Service Call</returns>
        public static WcfServiceStatus CheckWcfServiceAvailable(string targetIp, string targetPort, string serviceName, int timeout = 6000)
        {
            Log.Verbose("Beginn WcfHelper.CheckWcfServiceAvailable. Bereite HttpWebRequest vor.");

            var webReq = (HttpWebRequest)WebRequest.Create($"http://{targetIp}:{targetPort}/{serviceName}");
            // HttpWebRequest.Timeout is in milliseconds, so the default 6000 waits six seconds.
            webReq.Timeout = timeout;
            var wcfstate = new WcfServiceStatus();

            try
            {
                // GetResponse throws a WebException for error status codes as well as for
                // connection failures, so those cases land in the catch with StatusCode left at
                // its default 0.
                using (var x = (HttpWebResponse)webReq.GetResponse())
                {
                    wcfstate.StatusCode = x.StatusCode;
                    wcfstate.Successfull = true;
                    Log.Verbose("WcfHelper.CheckWcfServiceAvailable. HttpWebRequest erfolgreich.");
                }
            }
            catch (Exception ex)
            {
                Log.Error("Fehler in WcfHelper.CheckWcfServiceAvailable", ex);
                wcfstate.Successfull = false;
                wcfstate.Exception = ex;
            }

            return wcfstate;
        }

        /// <summary>
        /// Each stage sets its flag only after passing, so an early return leaves all later flags
        /// false and Status null unless the HTTP stage ran.
        /// </summary>
        public static OverallWcfServiceStatus CheckOverallWcfState(string targetIp, string targetHttpPort, string serviceName, int timeout = 6000)
        {
            var output = new OverallWcfServiceStatus { };

            //Check Network
            if (!TcpHelper.IsNetworkAvailable())
                return output;
            output.NetworkOk = true;

            //Check Server Available
            bool pingOk;
            try
            {
                pingOk = TcpHelper.PingTcpip(targetIp).Status == System.Net.NetworkInformation.IPStatus.Success;
            }
            catch (Exception ex)
            {
                Log.Error("Fehler in WcfHelper.CheckOverallWcfState", ex);
                pingOk = false;
            }
            if (!pingOk)
                return output; ;
            output.Reachable = true;

            //Check WCF
            var resp = WcfHelper.CheckWcfServiceAvailable(targetIp, targetHttpPort, serviceName, timeout);
            output.Status = resp;
            if (!resp.Successfull)
                return output;
            // Successfull and CommunicationOk are set together, only when the HTTP request
            // returned a response.
            output.Successfull = true;
            output.CommunicationOk = true;

            return output;
        }




        #region Types
        public class WcfServiceStatus
        {
            public bool Successfull { get; set; }
            public HttpStatusCode StatusCode { get; set; }
            public Exception Exception { get; set; }
        }

        public class OverallWcfServiceStatus
        {
            public bool NetworkOk { get; set; }
            public bool Reachable { get; set; }
            public bool CommunicationOk { get; set; }
            public bool Successfull { get; set; }

            public WcfServiceStatus Status { get; set; }

            /// <summary>
            /// Checks flags in stage order and reports the first one that is false. For a failed
            /// HTTP stage it shows the status code when it is non-zero, otherwise the exception
            /// message.
            /// </summary>
            public string StatusMessage
            {
                get
                {
                    if (!NetworkOk)
                        return "Es ist keine Netzwerkverbindung verfügbar";
                    if (!Reachable)
                        return "Die Ziel-Adresse ist nicht erreichbar";
                    if (!CommunicationOk)
                        return (Status.StatusCode != 0) ? Status.StatusCode.ToString() : Status.Exception.Message;
                    return "Successfull";
                }
            }

        }
        #endregion

    }
}
