/*
 * Wires logging into a WCF service host. When the host applies this behaviour, the same instance
 * is registered as an error handler on each of the host's channel dispatchers. WCF then hands each
 * unhandled operation exception to HandleError, which logs it. ProvideFault leaves the fault
 * message as WCF built it.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using SelsaRen.Common.Logging;

namespace SelsaRen.Backup.Communication
{
    /// <summary>
    /// Service behaviour that logs every exception a service operation throws.
    /// </summary>
    public class ErrorHandler : IErrorHandler, IServiceBehavior
    {
        #region IErrorHandler Members

        public bool HandleError(Exception error)
        {
            // Logging happens here, off the caller's reply path, so a logging delay doesn't hold
            // up the fault sent back.
            Logger.Exception(error);
            // Returning false tells WCF the error was not handled, so its default handling of the
            // failed session goes on.
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
        }

        #endregion

        #region IServiceBehavior Members

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            // The handler is added once per dispatcher, so every endpoint of the host is covered.
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                dispatcher.ErrorHandlers.Add(this);
            }
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        #endregion
    }
}
