/*
 * Declares the WCF REST contract for the alert service, where each operation is an HTTP endpoint
 * that answers in JSON and is described for Swagger through the SwaggerWcf attributes. Input
 * arrives either as a bare request body (SimpleSearch or AlertRequest) or as URI template
 * segments, which WCF binds by name to the string parameters. Every operation returns a Stream
 * instead of a typed object, so the implementation writes the response bytes itself. The Swagger
 * response types only document the JSON shape clients should expect, including ErrorDetail on a
 * 400. AddAlert is the only operation that documents the Authorization and API-KEY headers as
 * required.
 */
using CityServer.API.Core;
using CityServer.API.Services;
using CityServer.API.Services.Requests;
using SwaggerWcf.Attributes;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace CityServer.API
{
    /// <summary>
    /// WCF dispatches a request to a method when the HTTP verb and the path relative to the service
    /// base address match that method's WebInvoke settings. Changing a UriTemplate or Method
    /// therefore breaks existing clients, even if the C# signature stays the same.
    /// </summary>
    [ServiceContract]
    public interface IAlert
    {
        /// <summary>
        /// The three count operations share SimpleSearch as input and document Count as output.
        /// They differ only in route and in which alerts the Swagger text says are counted.
        /// BodyStyle Bare means the JSON body is the SimpleSearch object itself, with no wrapper
        /// element.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetCountAllAlerts", "To Get a count of the all alerts")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(Count))]
        [SwaggerWcfReturnType(typeof(Count))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getcountallalerts")]
        Stream GetCountAllAlerts(SimpleSearch request);

        /// <summary>
        /// Documented as counting only alarm alerts. Its route is the sibling of getcountallalerts,
        /// and it uses the same SimpleSearch input and Count response.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetCountAlarmAlerts", "To Get a count of the alarm alerts")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(Count))]
        [SwaggerWcfReturnType(typeof(Count))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getcountalarmalerts")]
        Stream GetCountAlarmAlerts(SimpleSearch request);

        /// <summary>
        /// The route segment is getcountsimplealerts, not a name derived from the method. Clients
        /// call the path, so renaming the method leaves the endpoint unchanged, while editing the
        /// template moves it.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetCountNotAlarmAlerts", "To Get a count of the simple alerts")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(Count))]
        [SwaggerWcfReturnType(typeof(Count))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getcountsimplealerts")]
        Stream GetCountNotAlarmAlerts(SimpleSearch request);

        /// <summary>
        /// Documented as a pageable list returned as AlertsResponse. Whatever paging and filtering
        /// is applied comes from the SimpleSearch body, since the route has no variables.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetListOfAllAlerts", "To Get a pageable list of the all alerts")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(AlertsResponse))]
        [SwaggerWcfReturnType(typeof(AlertsResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getlistallalerts")]
        Stream GetListOfAllAlerts(SimpleSearch request);

        /// <summary>
        /// The alarm-only counterpart of the full list. It mirrors GetCountAlarmAlerts in input but
        /// documents AlertsResponse instead of Count.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetListOfAlarmAlerts", "To Get a pageable list of the alarm alerts")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(AlertsResponse))]
        [SwaggerWcfReturnType(typeof(AlertsResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getlistalarmalerts")]
        Stream GetListOfAlarmAlerts(SimpleSearch request);

        /// <summary>
        /// The Swagger path name GetListOfNoAlarmAlerts differs from the method name
        /// GetListOfNotAlarmAlerts, and the route uses getlistsimplealerts. Generated documentation
        /// shows the attribute's name, not the method's.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetListOfNoAlarmAlerts", "To Get a pageable list of the simple alerts")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(AlertsResponse))]
        [SwaggerWcfReturnType(typeof(AlertsResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getlistsimplealerts")]
        Stream GetListOfNotAlarmAlerts(SimpleSearch request);

        /// <summary>
        /// Reuses SimpleSearch as the body, although the result documented is SimpleResponse rather
        /// than an alert list.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetListOfTypeAlerts", "To Get a list of the types of alerts")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(SimpleResponse))]
        [SwaggerWcfReturnType(typeof(SimpleResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getlisttypealerts")]
        Stream GetListOfTypeAlerts(SimpleSearch request);

        /// <summary>
        /// This is a POST whose only parameter comes from the {culture} path segment. No body
        /// parameter is declared, so any body a client sends is not bound to a parameter here.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetMiscInfo", "To Get a list of the misc information")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MiscResponse))]
        [SwaggerWcfReturnType(typeof(MiscResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getmiscinfo/{culture}")]
        Stream GetMiscInfo(string culture);

        /// <summary>
        /// Both {id} and {culture} are path variables, which is why they are typed string:
        /// UriTemplate path segments bind to strings. The C# default of null only affects direct
        /// callers of the interface, because the route template still lists culture as a segment.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetMiscInfoById", "To Get a page of the misc information")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(InfoLine))]
        [SwaggerWcfReturnType(typeof(InfoLine))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getmiscinfobyid/{id}/{culture}")]
        Stream GetMiscInfoById(string id, string culture = null);

        /// <summary>
        /// SwaggerWcfHeader only documents the Authorization and API-KEY headers and marks them
        /// required in the generated spec. Nothing on this declaration enforces them, so any
        /// checking has to happen in the implementation. A successful call documents a LongId
        /// response.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("AddAlert", "To Add a new notification/alert")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LongId))]
        [SwaggerWcfReturnType(typeof(LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("Authorization", isRequired: true, Description = "BASIC+' '+Base64(token+':')", Example = "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", isRequired: true, Description = "Key to interact with the API", Example = "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/addalert")]
        Stream AddAlert(AlertRequest request);

        /// <summary>
        /// This is the only GET in the contract, so it takes no body and reads culture solely from
        /// the path. Its response is documented as Str.
        /// </summary>
        [OperationContract]
        [SwaggerWcfPath("GetContacts", "Get contact information (phone numbers)")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(Str))]
        [SwaggerWcfReturnType(typeof(Str))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [SwaggerWcfHeader("CLIENT-APP", Description = "Client Application info", Example = "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", Description = "For another features", Example = "Model.ID")]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getcontacts/{culture}")]
        Stream GetContacts(string culture = null);
    }
}
