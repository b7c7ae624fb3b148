/*
 * Declares the WCF contract for a JSON-over-HTTP service: each operation is bound to POST and
 * returns a raw Stream, so the implementing class writes the response body bytes itself. The
 * SwaggerWcf attributes feed the generated API documentation and tag every operation with an OK
 * and a BadRequest response, the latter documented as an ErrorDetail. Apart from GetToken, each
 * route is fixed by an explicit UriTemplate and uses Bare body style. The Swagger text for
 * GetToken advertises a JWT that expires after one day.
 */
using SwaggerWcf.Attributes;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using CityServer.API.Core;
using CityServer.API.Services;
using CityServer.API.Services.Response;
using System.Net;
using System;
using CityServer.API.Services.Requests;

namespace CityServer.API
{
    /// <summary>
    /// WCF builds one endpoint operation for each member marked OperationContract; a method added
    /// here without that attribute is not exposed.
    /// </summary>
    [ServiceContract]
    public interface IDorlaTroLink
    {
        /// <summary>
        /// With no UriTemplate, WCF uses the method name as the path, so this is served at
        /// /GetToken. BodyStyle is also unset, and WebInvoke defaults to Bare, so it behaves like
        /// the other routes. Because the return type is Stream, Swagger cannot infer the payload;
        /// SwaggerWcfReturnType is what documents ServiceTokenResponse as the success body.
        /// </summary>
        [SwaggerWcfPath("GetToken", "To get your JWT token which expires in 1 day.")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfReturnType(typeof(ServiceTokenResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json)]
        Stream GetToken(DorlaTroServiceTokenRequest request);

        /// <summary>
        /// Bare body style means the posted JSON object is deserialized directly into
        /// DorlaTroGetClientRequest, not wrapped in an outer property named after the parameter.
        /// GetUsers takes the same type, so a change to it affects both routes.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetUser")]
        Stream GetUser(DorlaTroGetClientRequest request);

        /// <summary>
        /// The UriTemplate, not the parameter type, decides which operation handles a call. A body
        /// sent to /GetFullRequestInfo is dispatched here even though GetRequestHistory and
        /// GetRequestById accept the same shape.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetFullRequestInfo")]
        Stream GetFullRequestInfo(DorlaTroGetRequest request);

        /// <summary>
        /// GetFullRequestInfo, GetRequestHistory and GetRequestById all share
        /// DorlaTroGetRequest. A change to that type affects all three routes.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetRequestHistory")]
        Stream GetRequestHistory(DorlaTroGetRequest request);

        /// <summary>
        /// Same request type as GetUser. Any field that one route needs is therefore also visible
        /// to the other's callers.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetUsers")]
        Stream GetUsers(DorlaTroGetClientRequest request);

        /// <summary>
        /// The creation payload has its own type, separate from the lookup type
        /// DorlaTroGetClientRequest, so fields can be added for creation without changing the
        /// GetUser and GetUsers bodies.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/CreateUser")]
        Stream CreateUser(DorlaTroCreateClientRequest request);

        /// <summary>
        /// Creating and updating a request use distinct types, DorlaTroAddRequest and
        /// DorlaTroUpdateRequest, so each can be changed without touching the other.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/CreateRequest")]
        Stream CreateRequest(DorlaTroAddRequest request);

        /// <summary>
        /// Like the other operations, this only returns a Stream. The status code and error body
        /// reported to the caller depend on what the implementation writes, not on this
        /// declaration.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/UpdateRequest")]
        Stream UpdateRequest(DorlaTroUpdateRequest request);

        /// <summary>
        /// The operation takes no parameter yet is bound to POST. Clients must still POST to
        /// /GetReglaments, and WCF rejects a GET to it with a method-not-allowed response.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetReglaments")]
        Stream GetReglaments();

        /// <summary>
        /// Parameterless POST, like GetReglaments; any request body sent is not bound to an
        /// argument.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetTopics")]
        Stream GetTopics();

        /// <summary>
        /// Parameterless POST. The list returned is whatever the implementation produces, since no
        /// filter reaches it from the caller.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetPerformers")]
        Stream GetPerformers();

        /// <summary>
        /// The third route sharing DorlaTroGetRequest. The implementation decides which fields of
        /// that shared type it reads for a single-item lookup.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetRequestById")]
        Stream GetRequestById(DorlaTroGetRequest request);

        /// <summary>
        /// The listing filter type is separate from the statistics filter below. A field added to
        /// one type is not automatically accepted by the other route.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetRequestsByFilters")]
        Stream GetRequestsByFilters(DorlaTroGetRequestsByFilter request);

        /// <summary>
        /// This takes its own filter type, separate from DorlaTroGetRequestsByFilter. Filter
        /// changes for listing and for statistics must be made in both types.
        /// </summary>
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetRequestsStatisticByFilters")]
        Stream GetRequestsStatisticByFilters(DorlaTroGetRequestsStatisticByFilter request);

        /// <summary>
        /// The Bot-prefixed request types below come from CityServer.API.Services.Requests,
        /// alongside the DorlaTro types used above.
        /// </summary>
        [SwaggerWcfPath("GetReasons", "To get all reasons")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetReasons")]
        Stream GetReasons(BotGetReasonsRequest request);

        /// <summary>
        /// GetProblems, GetProblemsPerformers and GetRegions all take BotGetRequest, so a change to
        /// that type reaches all three routes.
        /// </summary>
        [SwaggerWcfPath("GetProblems", "To get all problems")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetProblems")]
        Stream GetProblems(BotGetRequest request);

        /// <summary>
        /// The Swagger summary matches the one on GetProblems. The two operations are still told
        /// apart only by their UriTemplate, /GetProblemsPerformers here.
        /// </summary>
        [SwaggerWcfPath("GetProblemsPerformers", "To get all problems")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetProblemsPerformers")]
        Stream GetProblemsPerformers(BotGetRequest request);

        /// <summary>
        /// Shares BotGetRequest with the two problem routes above, even though it returns regions.
        /// </summary>
        [SwaggerWcfPath("GetRegions", "To get all regions")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetRegions")]
        Stream GetRegions(BotGetRequest request);

        /// <summary>
        /// The quoted path in the Swagger text is only documentation; nothing in this contract
        /// calls or depends on that page.
        /// </summary>
        [SwaggerWcfPath("GetInformations", "To get reference information as on this page 'ccAdmin/Information/List'")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetInformations")]
        Stream GetInformations(BotGetInfoRequest request);

        /// <summary>
        /// The region to look up arrives inside BotCitiesByRegionRequest in the JSON body, not in
        /// the URI, because the template has no path variables.
        /// </summary>
        [SwaggerWcfPath("GetCitiesByRegion", "To get cities by region")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetCitiesByRegion")]
        Stream GetCitiesByRegion(BotCitiesByRegionRequest request);

        /// <summary>
        /// As with every other operation here, the search input travels in the Bare JSON body,
        /// deserialized into BotSearchStreetsRequest, and the results come back as a JSON Stream.
        /// </summary>
        [SwaggerWcfPath("SearchStreets", "To get cities by region")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success")]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/SearchStreets")]
        Stream SearchStreets(BotSearchStreetsRequest request);
    }
}
