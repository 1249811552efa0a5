/*
 * Starts the back end: it initializes the factory, then opens three REST-style WCF hosts, each
 * under its own path below a configured base address, and then blocks forever so they keep
 * serving. Open gives every host the same setup: a WebHttpBinding endpoint at the path itself,
 * wrapped request bodies, JSON responses, and a CErrorHandler that logs any exception an operation
 * throws.
 */
using System;
using System.Collections.ObjectModel;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Threading;
using TWS_Logger;

namespace ValnoVia
{
    /// <summary>
    /// Hosts the three services on the base address of the BaseAddress app setting until stopped.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Runs before any host opens, so whatever it sets up is in place before the first
            // request can arrive.
            TWS_Factory.CFactory.Init();
            string baseAddress = ConfigurationManager.AppSettings["BaseAddress"] ?? "http://localhost:8080/";
            Open(typeof(ValnoVia), typeof(ISocialCollaborationWebSvc), baseAddress + "ValnoVia/");
            Open(typeof(TWS_CCollaborationWebSvc), typeof(ICollaborationWebSvc), baseAddress + "Collaboration/");
            Open(typeof(CSmsNotifications), typeof(ISmsNotifications), baseAddress + "SmsNotifications/");
            CLogger.Info("Services started at {0}", baseAddress);
            // The hosts are never closed; sleeping forever keeps the process, and so all three
            // listeners, alive until it is killed.
            Thread.Sleep(Timeout.Infinite);
        }

        public static WebServiceHost Open(Type service, Type contract, string address)
        {
            WebServiceHost host = new WebServiceHost(service, new Uri(address));
            // An empty relative address puts the endpoint at the host's base address itself.
            ServiceEndpoint endpoint = host.AddServiceEndpoint(contract, new WebHttpBinding(), "");
            WebHttpBehavior behavior = new WebHttpBehavior();
            // With wrapped requests, a body carries the operation's parameters as named members of
            // one object rather than as a single bare value; responses stay unwrapped.
            behavior.DefaultBodyStyle = WebMessageBodyStyle.WrappedRequest;
            behavior.DefaultOutgoingResponseFormat = WebMessageFormat.Json;
            endpoint.Behaviors.Add(behavior);
            // Must be added before Open: the runtime applies service behaviors while opening, and
            // that is when ApplyDispatchBehavior hooks the handler in.
            host.Description.Behaviors.Add(new CErrorHandler());
            host.Open();
            return host;
        }
    }

    /// <summary>
    /// Logs what an operation throws and keeps the service answering.
    /// </summary>
    public class CErrorHandler : IErrorHandler, IServiceBehavior
    {
        public bool HandleError(Exception error)
        {
            CLogger.Error(error);
            // Returning true tells WCF the error is handled, so the session and instance context
            // are not aborted and later calls keep working.
            return true;
        }

        /// <summary>
        /// Leaves the fault untouched, so the client gets whatever reply the runtime built for the
        /// exception.
        /// </summary>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
            {
                // Covers every listener of the host; a handler added to only one dispatcher would
                // miss errors raised on the others.
                dispatcher.ErrorHandlers.Add(this);
            }
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }
}
