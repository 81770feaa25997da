/*
 * Base class for job-service plugins: a subclass names itself, states its supported mode and does
 * its work in Execute. When built with a host service object, the plugin subscribes InformShutdown
 * to that object's InformShutdownRequest event, which raises the public ShutDown flag for running
 * code to check. Dispose removes that handler again, once only.
 */
using System;
using System.Reflection;

namespace garsavan.Basics.Core.JobService
{
    public abstract class ServicePlugin : IDisposable
    {
        public bool ShutDown;
        private bool _disposed;

        private readonly Action _informShutdownAction;
        private readonly EventInfo _informShutdownEvent;
        private readonly object _service;

        public abstract string GetName();
        public abstract string GetDescription();
        public abstract SupportedMode GetSupportedMode();
        public abstract PluginResult Execute(ConnectionDescriptor connector, ConnectionDescriptor partner, ParamList paramList);

        protected ServicePlugin()
        {
            ShutDown = false;
            _service = null;
        }

        protected ServicePlugin(object service)
        {
            ShutDown = false;
            _service = service;

            if (service == null) return;

            // The service must expose a public event of exactly this name whose handler type is
            // Action; otherwise GetEvent returns null or AddEventHandler throws.
            _informShutdownEvent = service.GetType().GetEvent("InformShutdownRequest");
            _informShutdownAction = InformShutdown;

            _informShutdownEvent.AddEventHandler(service, _informShutdownAction);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed) return;

            // Unsubscribing lets the service drop its delegate, which refers to this plugin.
            if (_service != null)
            {
                _informShutdownEvent.RemoveEventHandler(_service, _informShutdownAction);
            }

            _disposed = true;
        }

        public void InformShutdown()
        {
            ShutDown = true;
        }
    }
}
