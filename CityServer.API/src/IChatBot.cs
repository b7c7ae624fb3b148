/*
 * Declares the bots' WCF REST contract. Each operation is a POST to the fixed path in its
 * UriTemplate and takes the JSON body itself as its one parameter (bare, not wrapped in a member
 * named after it). It returns a Stream that the operation fills with its JSON answer, so
 * ResponseFormat does not shape the reply. Before any operation runs, Application_BeginRequest
 * refuses other methods and JSON bodies that don't parse. Under MonoWebServiceHostFactory, a body
 * that can't be bound is answered 400, and an exception in the operation becomes a 500 with an
 * ErrorDetail.
 */
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using CityServer.API.Services.Requests;
using CityServer.API.Services.Response;

namespace CityServer.API
{
    /// <summary>
    /// The messenger bots' back end: each operation takes a JSON body, answers JSON, and reads the header "Token".
    /// </summary>
    [ServiceContract]
    public interface IChatBot
    {
        /// <summary>
        /// Bots call the path, not the method name: renaming GetToken keeps /GetToken, while
        /// editing the UriTemplate changes the address.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetToken")]
        Stream GetToken(BotTokenRequest request);

        /// <summary>
        /// CheckEmail and SendCode both take BotEmailRequest, so a change to that type changes the
        /// body each of them expects.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/CheckEmail")]
        Stream CheckEmail(BotEmailRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/SendCode")]
        Stream SendCode(BotEmailRequest request);

        /// <summary>
        /// BotGetUserRequest is shared by GetUserParams, ClearCredentials and GetKps.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetUserParams")]
        Stream GetUserParams(BotGetUserRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/UpdateUserParams")]
        Stream UpdateUserParams(BotUpdateUserParams request);

        /// <summary>
        /// With bare bodies, the JSON's top-level members bind straight to BotSearchCitiesRequest's
        /// members; a body wrapped in an outer object would leave them unset.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/SearchCities")]
        Stream SearchCities(BotSearchCitiesRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/VerifyAddress")]
        Stream VerifyAddress(BotVerifyAddressRequest request);

        /// <summary>
        /// A POST with an empty body or no usable Content-Type reaches WCF as a raw body, and an
        /// operation like this one, which takes a body, then answers 400.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/Register")]
        Stream Register(BotRegisterRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/ValidateNumber")]
        Stream ValidateNumber(BotValidatePhoneRequest request);

        /// <summary>
        /// GetProblems and GetRegions share BotGetRequest.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetProblems")]
        Stream GetProblems(BotGetRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetReasons")]
        Stream GetReasons(BotGetReasonsRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/SaveImage")]
        Stream SaveImage(BotSaveImageRequest request);

        /// <summary>
        /// Under JsonErrorBehavior, an empty seekable Stream returned by any operation here is sent
        /// with no body at all.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/RateRequest")]
        Stream RateRequest(BotRateRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/CreateRequest")]
        Stream CreateRequest(BotCreateRequest request);

        /// <summary>
        /// ValidatePassword reads the same BotTokenRequest body as GetToken.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/ValidatePassword")]
        Stream ValidatePassword(BotTokenRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/AddReview")]
        Stream AddReview(BotAddReviewRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/AddressByGeo")]
        Stream AddressByGeo(BotGeoLocationRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/ValidateHouseNumber")]
        Stream ValidateHouseNumber(BotValidateHouseNumberRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/ValidateName")]
        Stream ValidateName(BotValidateNameRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/ClearCredentials")]
        Stream ClearCredentials(BotGetUserRequest request);

        /// <summary>
        /// Every operation here, this one included, is declared for POST only, so a GET to its path
        /// matches no operation.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/SetApiKey")]
        Stream SetApiKey(BotApiKeyRequest request);

        /// <summary>
        /// An operation added here needs OperationContract to be exposed at all; its WebInvoke sets
        /// the path and the bare JSON body the bots send.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetRegions")]
        Stream GetRegions(BotGetRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/CitiesByRegion")]
        Stream CitiesByRegion(BotCitiesByRegionRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/ReportIssue")]
        Stream ReportIssue(BotTechIssueRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetInformations")]
        Stream GetInformations(BotGetInfoRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetKps")]
        Stream GetKps(BotGetUserRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/SaveKpRate")]
        Stream SaveKpRate(BotGetUserKPRequest request);

        /// <summary>
        /// GetDistrictsByCity and GetStreetsByDistrict take request types without the Bot prefix,
        /// but are bound the same way as the others.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetDistrictsByCity")]
        Stream GetDistrictsByCity(RequestDistrictsByCity request);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare, UriTemplate = "/GetStreetsByDistrict")]
        Stream GetStreetsByDistrict(RequestStreetsByDistrict request);
    }
}
