using System;
using System.ServiceModel;
using System.Threading;
using SelsaRen.Backup.Communication;
using SelsaRen.Backup.Communication.Utils;
using SelsaRen.Backup.Shared;
using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.UI
{
    /// <summary>
    /// The console's IUI service: agents call it back at net.tcp://{console}:8087/SelsaRenBackupUI
    /// (the console's address is kept in the central repository), and each call is handed on to
    /// the subscribers of the matching event.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class UIServiceHandler : IUI
    {
        private static readonly Lazy<UIServiceHandler> s_instance = new Lazy<UIServiceHandler>(() => new UIServiceHandler());
        private ServiceHost m_serviceHost;
        private SynchronizationContext m_context;

        public static UIServiceHandler Instance => s_instance.Value;

        public event Action<int, JobStatus> OnUpdateJobStatus;

        public event Action<Guid, OperationStatus> OnNotifyCommandExecuted;

        public static string GetUri(string machineAddress)
        {
            return string.Format("net.tcp://{0}:{1}/{2}", machineAddress, ServiceUtils.UI_SERVER_PORT, ServiceUtils.UI_SERVER_ADDRESS);
        }

        /// <summary>
        /// Opens the listener on this machine's name, as agents address the console. Opened on the window's thread,
        /// the calls reach the subscribers there (the lists and the task window refresh their grids in them).
        /// </summary>
        public void Start()
        {
            Stop();
            m_context = SynchronizationContext.Current;
            var uri = GetUri(Environment.MachineName);
            m_serviceHost = new ServiceHost(this, new Uri(uri));
            m_serviceHost.AddServiceEndpoint(typeof(IUI), AgentServer.GetTcpBinding(), uri);
            m_serviceHost.Description.Behaviors.Add(new ErrorHandler());
            m_serviceHost.Faulted += (sender, e) => Logger.Fatal("Console communication has faulted");
            m_serviceHost.Open();
            Logger.Info("SelsaRen Backup console listener opened");
        }

        public void Stop()
        {
            if (m_serviceHost != null)
            {
                m_serviceHost.Close();
                m_serviceHost = null;
            }
        }

        public bool Ping()
        {
            return true;
        }

        public void UpdateJobStatus(int jobId, JobStatus status)
        {
            Raise(() => OnUpdateJobStatus?.Invoke(jobId, status));
        }

        public void NotifyCommandExecuted(Guid jobId, OperationStatus status)
        {
            Raise(() => OnNotifyCommandExecuted?.Invoke(jobId, status));
        }

        /// <summary>
        /// Hands the call to the subscribers on the thread the listener was opened on (where it has a message loop);
        /// what they throw there is logged, as the host's error handler logs it.
        /// </summary>
        private void Raise(Action call)
        {
            if (m_context == null)
            {
                call();
                return;
            }
            m_context.Post(state =>
            {
                try
                {
                    call();
                }
                catch (Exception exception)
                {
                    Logger.Exception(exception);
                }
            }, null);
        }
    }
}
