using System;
using System.ServiceModel;
using System.Threading;
using SelsaRen.Backup.Communication.AgentServiceReference;
using SelsaRen.Backup.Communication.UIServiceReference;

namespace SelsaRen.Backup.Communication.Utils
{
    public class ServiceUtils
    {
        #region Fields
        public const string UI_SERVER_ADDRESS = "SelsaRenBackupUI";
        public const string UI_SERVER_PORT = "8087";
        #endregion Fields

        #region Methods
        public static AgentClient GetAgentClient(string machineAddress)
        {
            System.ServiceModel.EndpointAddress serverAddress = new System.ServiceModel.EndpointAddress(AgentServer.GetUri(machineAddress));
            return Opened(() => new AgentClient(AgentServer.GetTcpBinding(), serverAddress));
        }

        public static UIClient GetUIClient(string consoleAddress)
        {
            System.ServiceModel.EndpointAddress serverAddress = new System.ServiceModel.EndpointAddress(string.Format("net.tcp://{0}:{1}/{2}", consoleAddress, UI_SERVER_PORT, UI_SERVER_ADDRESS));
            return Opened(() => new UIClient(AgentServer.GetTcpBinding(), serverAddress));
        }

        /// <summary>
        /// A client whose session is open. Mono's net.tcp service now and then takes a new connection and never
        /// answers its session's preamble (the client sends nothing else before that answer), so an open that has no
        /// answer within seconds is ended and made again on a new connection, the third time without a limit. It is
        /// opened on the caller's thread, where it would have been opened by the first call. Where the service
        /// can't be reached, the client is handed on unopened: its first call fails as before.
        /// </summary>
        static T Opened<T>(Func<T> create) where T : ICommunicationObject
        {
            for (int attempt = 1; ; attempt++)
            {
                T client = create();
                int state = 0; // 1 open, 2 ended by the timer
                using (new Timer(_ => { if (Interlocked.CompareExchange(ref state, 2, 0) == 0) client.Abort(); }, null, attempt < 3 ? 10000 : Timeout.Infinite, Timeout.Infinite))
                {
                    try
                    {
                        client.Open();
                    }
                    catch (Exception) when (Volatile.Read(ref state) != 2)
                    {
                        return create();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                if (Interlocked.CompareExchange(ref state, 1, 0) == 0)
                    return client;
            }
        }
        #endregion Methods
    }
}
