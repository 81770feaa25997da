using System;
using System.Linq;
using System.ServiceProcess;

namespace garsavan.Components.Installer
{
    /// <summary>
    /// Hilfsmethoden für den AppServer-Dienst der Office Line.
    /// </summary>
    internal static class ServiceHelper
    {
        private static string appServer = "SagedeApplicationServerService81";     //Service-Name des AppServer
        private static ServiceController stoppedService;                          //vom Installer beendeter AppServer-Dienst

        /// <summary>
        /// Beendet den AppServer-Dienst, sofern er läuft.
        /// </summary>
        /// <param name="sendMessage">Nachrichtenmethode</param>
        public static void StopAppServer(Action<MsgTyp, string> sendMessage)
        {
            ServiceController service = ServiceController.GetServices().FirstOrDefault(x => x.ServiceName == appServer);
            if (service != null && service.Status == ServiceControllerStatus.Running)
            {
                Control(sendMessage, service.Stop, service, ServiceControllerStatus.Stopped, "beendet");
                stoppedService = service;
            }
        }

        /// <summary>
        /// Startet den AppServer-Dienst wieder, sofern StopAppServer ihn beendet hat.
        /// </summary>
        /// <param name="sendMessage">Nachrichtenmethode</param>
        public static void StartAppServer(Action<MsgTyp, string> sendMessage)
        {
            if (stoppedService != null)
            {
                Control(sendMessage, stoppedService.Start, stoppedService, ServiceControllerStatus.Running, "gestartet");
                stoppedService = null;
            }
        }

        /// <summary>
        /// Führt einen Befehl am Dienst aus und wartet, bis er den erwarteten Status hat.
        /// </summary>
        private static void Control(Action<MsgTyp, string> sendMessage, Action command, ServiceController service, ServiceControllerStatus status, string done)
        {
            sendMessage(MsgTyp.msgLevel1, string.Format("Dienst {0} wird {1}.", appServer, done));
            command();
            service.WaitForStatus(status, TimeSpan.FromMinutes(2));
            sendMessage(MsgTyp.msgLevel2, string.Format("Dienst {0} {1}.", appServer, done));
        }
    }
}
