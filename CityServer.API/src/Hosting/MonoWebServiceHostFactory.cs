using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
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
                foreach (var endpoint in channel.Endpoints)
                    endpoint.DispatchRuntime.MessageInspectors.Add(new HttpContextInspector());
            }
        }

        public void Validate(ServiceDescription description, ServiceHostBase host)
        {
            foreach (var endpoint in description.Endpoints)
                foreach (var operation in endpoint.Contract.Operations)
                    if (operation.Behaviors.Find<JsonErrorBehavior>() == null)
                        operation.Behaviors.Add(new JsonErrorBehavior());
        }
    }

    /// <summary>
    /// Mono never asks an IErrorHandler for the fault, so errors are answered here, around the
    /// operation: a body that can't be read gets 400 and an exception 500, each with an ErrorDetail.
    /// </summary>
    internal class JsonErrorBehavior : IOperationBehavior, IDispatchMessageFormatter, IOperationInvoker
    {
        private IDispatchMessageFormatter formatter;
        private IOperationInvoker invoker;
        [ThreadStatic] private static Exception badRequest;

        public void AddBindingParameters(OperationDescription operation, BindingParameterCollection parameters) { }
        public void ApplyClientBehavior(OperationDescription operation, ClientOperation client) { }
        public void Validate(OperationDescription operation) { }

        public void ApplyDispatchBehavior(OperationDescription operation, DispatchOperation dispatch)
        {
            var wrapper = new JsonErrorBehavior { formatter = dispatch.Formatter, invoker = dispatch.Invoker };
            dispatch.Formatter = wrapper;
            dispatch.Invoker = wrapper;
        }

        public void DeserializeRequest(Message message, object[] parameters)
        {
            badRequest = null;
            try
            {
                formatter.DeserializeRequest(message, parameters);
            }
            catch (Exception ex)
            {
                badRequest = ex;
            }
        }

        public Message SerializeReply(MessageVersion version, object[] parameters, object result)
        {
            return formatter.SerializeReply(version, parameters, result);
        }

        public object[] AllocateInputs()
        {
            return invoker.AllocateInputs();
        }

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            outputs = new object[0];
            if (badRequest != null)
                return Error(HttpStatusCode.BadRequest, ErrorCode.InvalidParameters, badRequest);
            try
            {
                var result = invoker.Invoke(instance, inputs, out outputs);
                // Mono can't write an empty body (its reply ends the host): the answer goes without one.
                var stream = result as Stream;
                if (stream != null && stream.CanSeek && stream.Length == 0)
                    WebOperationContext.Current.OutgoingResponse.SuppressEntityBody = true;
                return result;
            }
            catch (Exception ex)
            {
                return Error(HttpStatusCode.InternalServerError, ErrorCode.OperationFailed, ex);
            }
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            return invoker.InvokeBegin(instance, inputs, callback, state);
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
        {
            return invoker.InvokeEnd(instance, out outputs, result);
        }

        public bool IsSynchronous
        {
            get { return invoker.IsSynchronous; }
        }

        private static Stream Error(HttpStatusCode status, ErrorCode code, Exception ex)
        {
            var error = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
            Logger.TraceLogST("Error answer " + (int)status + ": " + error);
            var response = WebOperationContext.Current.OutgoingResponse;
            response.StatusCode = status;
            response.ContentType = "application/json";
            return Newtonsoft.Json.JsonConvert.SerializeObject(new ErrorDetail(code, error.Message)).ToStream();
        }
    }

    /// <summary>
    /// Mono runs the operation on another thread than the ASP.NET request: the inspector, which runs
    /// on the operation's thread, puts the request's HttpContext back (always: the thread may carry
    /// an earlier request's).
    /// </summary>
    internal class HttpContextInspector : IDispatchMessageInspector
    {
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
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
}
