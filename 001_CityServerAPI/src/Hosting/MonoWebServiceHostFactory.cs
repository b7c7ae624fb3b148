using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Web;
using CityServer.API.Core;
using CityServer.BLL.Core;

namespace CityServer.API.Hosting
{
    /// <summary>
    /// The .svc files' factory: a WebServiceHost as under IIS, with what Mono's WCF needs for these
    /// services to run the same way. Mono's .svc handler calls CreateServiceHost(string, Uri[]),
    /// which it leaves unimplemented; one service instance serves one call (the constructors read the
    /// request's headers); HttpContext.Current is set again on the thread that runs the operation;
    /// an exception is answered as a JSON error instead of a fault, which would end the host.
    /// </summary>
    public class MonoWebServiceHostFactory : WebServiceHostFactory
    {
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(constructorString, false))
                .FirstOrDefault(t => t != null);
            if (type == null)
                throw new InvalidOperationException("Service type not found: " + constructorString);
            return CreateServiceHost(type, baseAddresses);
        }

        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            var host = base.CreateServiceHost(serviceType, baseAddresses);
            var behavior = host.Description.Behaviors.Find<ServiceBehaviorAttribute>();
            behavior.InstanceContextMode = InstanceContextMode.PerCall;
            behavior.IncludeExceptionDetailInFaults = false;
            host.Description.Behaviors.Add(new RequestContextBehavior());
            return host;
        }
    }

    internal class RequestContextBehavior : IServiceBehavior
    {
        public void AddBindingParameters(ServiceDescription description, ServiceHostBase host,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters)
        {
        }

        public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
        {
            foreach (ChannelDispatcher channel in host.ChannelDispatchers)
            {
                channel.ErrorHandlers.Add(new JsonErrorHandler());
                foreach (var endpoint in channel.Endpoints)
                    endpoint.DispatchRuntime.MessageInspectors.Add(new HttpContextInspector());
            }
        }

        public void Validate(ServiceDescription description, ServiceHostBase host)
        {
        }
    }

    /// <summary>
    /// Mono runs the operation on another thread than the ASP.NET request: the inspector, which runs
    /// on the operation's thread, puts the request's HttpContext back.
    /// </summary>
    internal class HttpContextInspector : IDispatchMessageInspector
    {
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            if (HttpContext.Current == null)
                HttpContext.Current = Member(Member(OperationContext.Current?.RequestContext, "Context"), "Source") as HttpContext;
            return null;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

        /// <summary>
        /// Mono's request context (internal) holds its HttpContextInfo in Context, whose Source is the
        /// HttpContext.
        /// </summary>
        private static object Member(object target, string name)
        {
            return target?.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(target);
        }
    }

    /// <summary>
    /// An exception in an operation (or a body that can't be read) is answered with status 500 (400
    /// for an unreadable body) and an ErrorDetail, built by hand: no WebOperationContext exists here.
    /// </summary>
    internal class JsonErrorHandler : IErrorHandler
    {
        public bool HandleError(Exception error)
        {
            Logger.TraceLogST("Unhandled: " + error);
            return false;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            try
            {
                var badBody = error is System.Runtime.Serialization.SerializationException || error is System.Xml.XmlException
                    || error is CommunicationException;
                var detail = new ErrorDetail(badBody ? ErrorCode.InvalidParameters : ErrorCode.OperationFailed, error.Message);
                fault = Message.CreateMessage(version, "", detail, new DataContractJsonSerializer(typeof(ErrorDetail)));
                fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
                var http = new HttpResponseMessageProperty
                {
                    StatusCode = badBody ? HttpStatusCode.BadRequest : HttpStatusCode.InternalServerError
                };
                http.Headers[HttpResponseHeader.ContentType] = "application/json";
                fault.Properties.Add(HttpResponseMessageProperty.Name, http);
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("ProvideFault: " + ex);
            }
        }
    }
}
