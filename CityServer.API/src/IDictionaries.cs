/*
 * Declares the reference-data lookup service as a WCF contract. Each operation accepts one request
 * object posted as a JSON body to its own "/json/..." route and returns a raw Stream. The Swagger
 * attributes only describe routes and schemas for generated documentation. The implementing class
 * decides which records go into each stream and how they are encoded. The operations are
 * independent: none relies on another having been called, and no state is shared through the
 * contract.
 */
using CityServer.API.Core;
using SwaggerWcf.Attributes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;
namespace CityServer.API
{
    /// <summary>
    /// Hosting depends on this attribute. Each method below is exposed only because it also carries
    /// OperationContract, so a new lookup needs both that and a WebInvoke route, or it will not be
    /// reachable over HTTP.
    /// </summary>
    [ServiceContract]
    public interface IDictionaries
    {
        #region To Get the List of Cities

        /// <summary>
        /// Because the operation returns a Stream, WCF does not serialize a result object. The
        /// bytes the implementation writes are sent unchanged, so ResponseFormat does not shape
        /// them, and the implementation must produce the JSON text and its content type. The Bare
        /// body style means the POST body is the request object itself, not wrapped in an element
        /// named after the parameter. Using POST is what lets that object arrive as a body at all.
        /// </summary>
        [SwaggerWcfPath("GetCities", "To Get the List of Cities")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.Cities))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.Cities))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
             UriTemplate = "/json/getcities", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetCities(Services.DictionaryRequest request);

        #endregion To Get the List of Cities

        #region To Get the List of Areas

        /// <summary>
        /// This shares the request type with GetCities and GetAreaByCity. Any change to
        /// DictionaryRequest's fields changes what all of these routes accept.
        /// </summary>
        [SwaggerWcfPath("GetAreas", "To Get the List of Areas")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.Areas))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.Areas))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getareas", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetAreas(Services.DictionaryRequest request);

        #endregion To Get the List of Areas

        #region To Get the List of Areas by cityId

        /// <summary>
        /// The request type here is the same DictionaryRequest as GetAreas. Only the route tells
        /// the two operations apart, so whatever selects the city must be read from a field of that
        /// shared type.
        /// </summary>
        [SwaggerWcfPath("GetAreaByCity", "To Get the List of Areas by cityId")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.Areas))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.Areas))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
             UriTemplate = "/json/getareasbycity", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetAreaByCity(Services.DictionaryRequest request);

        #endregion To Get the List of Areas by cityId

        #region To Get the List of Districts

        /// <summary>
        /// The Swagger types on this operation only document a schema for clients. They do not
        /// check or convert what the implementation actually writes to the returned stream.
        /// </summary>
        [SwaggerWcfPath("GetDistricts", "To Get the List of Districts")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.Cities))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.Cities))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getdistricts", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetDistricts(Services.DictionaryRequest request);

        #endregion To Get the List of Districts

        #region To Get the List of Streets

        /// <summary>
        /// Note that the documented success type and the declared return type here name different
        /// classes. Generated documentation may show either one depending on how the Swagger
        /// generator reads these attributes.
        /// </summary>
        [SwaggerWcfPath("GetStreets", "To Get the List of Streets")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.Streets))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.Cities))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getstreets", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetStreets(Services.DictionaryRequest request);

        #endregion To Get the List of Streets

        #region To Get the Street by Id

        /// <summary>
        /// This is the one operation that takes a StreetRequest rather than the shared dictionary
        /// request. Any lookup key it needs lives in that type alone, so StreetRequest can change
        /// without touching the other routes.
        /// </summary>
        [SwaggerWcfPath("GetStreetById", "To Get the Street by Id")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.Streets))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.Cities))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getstreetbyid", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetStreetById(Services.StreetRequest request);

        #endregion To Get the Street by Id

        #region To Get the List of Client Categories

        /// <summary>
        /// This is another DictionaryRequest-based lookup on its own route. Adding a route like it
        /// means choosing a UriTemplate that no other operation in this contract already uses.
        /// </summary>
        [SwaggerWcfPath("GetClientCategories", "To Get the List of Client Categories")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.Cities))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.Cities))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getclientcategories", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetClientCategories(Services.DictionaryRequest request);

        #endregion To Get the List of Client Categories

        #region To Get the List of Client Statuses

        /// <summary>
        /// Same shape as the client categories operation. Only the route and the implementation
        /// behind it differ, so callers pick the list by URL, not by anything in the body.
        /// </summary>
        [SwaggerWcfPath("GetClientStatuses", "To Get the List of Client Statuses")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.Cities))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.Cities))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getclientstatuses", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetClientStatuses(Services.DictionaryRequest request);

        #endregion To Get the List of Client Statuses

        #region To Get the List of Causes by problemid as parentid

        /// <summary>
        /// Causes, problems, contact sources, utilities and contact types all take SimpleRequest.
        /// The parent identifier the region describes must therefore travel in a field of that
        /// shared type, and changes to it affect all five routes.
        /// </summary>
        [SwaggerWcfPath("GetCauses", "To Get the List of Causes by problemid as parentid")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.SimpleResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.SimpleResponse))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getcauses", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetCauses(Services.SimpleRequest request);

        #endregion To Get the List of Causes by problemid as parentid

        #region To Get the List of Problems

        /// <summary>
        /// The 200 response and the return type name different response classes here. Both
        /// attributes are documentation metadata only and do not alter the streamed output.
        /// </summary>
        [SwaggerWcfPath("GetProblemList", "To Get the List of Problems")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.PSimpleResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.SimpleResponse))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getproblemlist", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetProblemList(Services.SimpleRequest request);

        #endregion To Get the List of Problems

        #region To Get the List of sources of problem

        /// <summary>
        /// This is a SimpleRequest-based lookup documented with SimpleResponse for both the success
        /// body and the return type.
        /// </summary>
        [SwaggerWcfPath("GetCCFrom", "To Get the List of sources of problem")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.SimpleResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.SimpleResponse))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getccfrom", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetCCFrom(Services.SimpleRequest request);

        #endregion To Get the List of sources of problem

        #region To Get the List of public utilities

        /// <summary>
        /// This follows the same SimpleRequest-in, stream-out pattern as the neighbouring lookups.
        /// Only its route and the list the implementation returns differ.
        /// </summary>
        [SwaggerWcfPath("GetKPList", "To Get the List of public utilities")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.SimpleResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.SimpleResponse))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getkplist", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetKPList(Services.SimpleRequest request);

        #endregion To Get the List of public utilities

        #region To Get the List of types contacts

        /// <summary>
        /// This is the last of the SimpleRequest-based lookups. Like the others, a bad request is
        /// documented as returning an ErrorDetail body with status 400.
        /// </summary>
        [SwaggerWcfPath("GetCCTypeList", "To Get the List of types contacts")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.SimpleResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.SimpleResponse))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
            UriTemplate = "/json/getcctypelist", BodyStyle = WebMessageBodyStyle.Bare)]
        Stream GetCCTypeList(Services.SimpleRequest request);

        #endregion To Get the List of types contacts

        #region To-Get the list of geo-coded addresses


        /// <summary>
        /// Unlike the other lookups, this one takes its own GEORequest type. Its success schema,
        /// GeoAddressResponse, covers geometry as well as address data. The blank line before the
        /// method does not matter, because the attributes still bind to the next member
        /// declaration.
        /// </summary>
        [SwaggerWcfPath("GetGeoList", "Returns an array of information on the geocoded addresses and geometrical data.")]
        [SwaggerWcfResponse(200, "Success", false, new string[] { }, typeof(Services.GeoAddressResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [SwaggerWcfReturnType(typeof(Services.GeoAddressResponse))]
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json,
                  UriTemplate = "/json/getgeolist", BodyStyle = WebMessageBodyStyle.Bare)]

        Stream GetGeoList(Services.GEORequest request);
        #endregion To-Get the list of geo-coded addresses

    }
}
