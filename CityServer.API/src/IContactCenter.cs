/*
 * Declares the HTTP and JSON service contract for the contact center: contact counts and feedback,
 * the SMS registration, verification and password operations, reading and writing contacts and
 * their images, the answer, score, comment and review operations, and the statistics queries. Each
 * member pairs an HTTP method and a /json/ URI template with a C# method. POST members receive one
 * request object as a bare JSON body, and GET members receive route segments as strings. Every
 * member returns a Stream, so the implementing class writes the response bytes itself. The
 * SwaggerWcf attributes only describe headers, success models and ErrorDetail failures in the
 * generated docs.
 */
namespace CityServer.API
{
    using CityServer.API.Core;
    using CityServer.API.Models;
    using CityServer.API.Services;
    using CityServer.DAL;
    using SwaggerWcf.Attributes;
    using System;
    using System.IO;
    using System.ServiceModel;
    using System.ServiceModel.Web;
    using System.Net;
    using CityServer.API.Services.Requests;

    /// <summary>
    /// ServiceContract lets WCF expose each OperationContract member below, and each WebInvoke
    /// binds that member to one HTTP method and URI template. A method added without
    /// OperationContract does not become a route. Because WCF dispatches on the pair of HTTP method
    /// and template, two members must never share the same pair.
    /// </summary>
    [ServiceContract]
    public interface IContactCenter
    {
        #region Count / SendFeedback

        /// <summary>
        /// GET with no route segment and no body, so any difference between callers can come only
        /// from the request context or from server state. In each SwaggerWcfHeader, the bool
        /// argument is the required flag shown in the docs: Authorization and API-KEY are marked
        /// required here, while CLIENT-APP and CLIENT-DEVICE are optional. The last argument is the
        /// default value shown in the docs. These attributes by themselves do not make WCF reject a
        /// request that lacks the headers. Count is declared through SwaggerWcfReturnType because
        /// the Stream return type hides the real body shape from the docs.
        /// </summary>
        [SwaggerWcfPath("GetCountOfContacts", "Get the Count of Contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(Count))]
        [SwaggerWcfReturnType(typeof(Count))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                ResponseFormat = WebMessageFormat.Json,
                BodyStyle = WebMessageBodyStyle.Bare,
                UriTemplate = "/json/getcountofcontacts")]
        Stream GetCountOfContacts();

        /// <summary>
        /// With WebMessageBodyStyle.Bare, the posted JSON is deserialized directly as
        /// SendFeedbackRequest. The body carries the request's own fields at the top level, not an
        /// object like {"request": {...}} wrapped under the parameter name. This member declares no
        /// SwaggerWcfHeader attributes, so its generated docs list no Authorization or API-KEY
        /// header.
        /// </summary>
        [SwaggerWcfPath("SendFeedback", "SendFeedback")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/sendfeedback")]
        Stream SendFeedback(SendFeedbackRequest request);
        #endregion

        #region SMS

        /// <summary>
        /// This member and the three after it all take ChangeSmsPasswordRequest. Adding, renaming
        /// or removing a field in that class changes the accepted body of all four routes at once.
        /// The URL clients call is /json/smsconfirmchangepassword, and it comes from the
        /// UriTemplate, not from the method name.
        /// </summary>
        [SwaggerWcfPath("SmsConfirmChangePasswordJson", "SmsConfirmChangePasswordJson")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/smsconfirmchangepassword")]
        Stream SmsConfirmChangePasswordJson(ChangeSmsPasswordRequest request);

        /// <summary>
        /// The route /json/smschangepassword does not contain the word "request" from the method
        /// name. Renaming this method leaves the URL unchanged, while editing the UriTemplate
        /// breaks clients that post to the old path. Like the other SMS members, it documents
        /// MessageResponse on success and ErrorDetail on a bad request.
        /// </summary>
        [SwaggerWcfPath("SmsRequestChangePasswordJson", "SmsRequestChangePasswordJson")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/smschangepassword")]
        Stream SmsRequestChangePasswordJson(ChangeSmsPasswordRequest request);

        /// <summary>
        /// The route shortens the method name to /json/smsresetpwd. The attribute set is identical
        /// to the neighbouring password members, so only the HTTP method and template pair keeps
        /// WCF dispatch unambiguous between them.
        /// </summary>
        [SwaggerWcfPath("SmsRequestResetPasswordJson", "SmsRequestResetPasswordJson")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/smsresetpwd")]
        Stream SmsRequestResetPasswordJson(ChangeSmsPasswordRequest request);

        /// <summary>
        /// The route is /json/smsconfirmresetpwd, while the Swagger path repeats the method name.
        /// Docs and URL therefore use different text for the same operation, and searching logs by
        /// method name will not match the path.
        /// </summary>
        [SwaggerWcfPath("SmsRequestConfirmResetPasswordJson", "SmsRequestConfirmResetPasswordJson")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/smsconfirmresetpwd")]
        Stream SmsRequestConfirmResetPasswordJson(ChangeSmsPasswordRequest request);

        /// <summary>
        /// This member, VerifySms and VerifyCredentials all take SmsUserRequest as a bare body. A
        /// change to that class alters what all three routes accept, and all three document
        /// MessageResponse as their success body.
        /// </summary>
        [SwaggerWcfPath("SmsRegister", "SmsRegister")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/smsregister")]
        Stream SmsRegister(SmsUserRequest request);

        /// <summary>
        /// This member has the same request type, attributes and response model as SmsRegister.
        /// Only the template /json/verifysms and the method bound to it differ.
        /// </summary>
        [SwaggerWcfPath("VerifySms", "VerifySms")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/verifysms")]
        Stream VerifySms(SmsUserRequest request);

        /// <summary>
        /// This is the third member taking SmsUserRequest. It posts to /json/verifycredentials and
        /// declares no header attributes, so the docs show no Authorization or API-KEY for it.
        /// </summary>
        [SwaggerWcfPath("VerifyCredentials", "VerifyCredentials")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/verifycredentials")]
        Stream VerifyCredentials(SmsUserRequest request);

        /// <summary>
        /// The lookup is a POST with a GetUserRequest body, not a GET with a route segment. The
        /// value searched for therefore travels in the request body, not in the URL. The documented
        /// success body is MessageResponse, the same model as the SMS members, not a contact or
        /// user model.
        /// </summary>
        [SwaggerWcfPath("GetUserByPhone", "GetUserByPhone")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getuserbyphone")]
        Stream GetUserByPhone(GetUserRequest request);

        #endregion

        #region Contact

        /// <summary>
        /// This GET returns the whole list with no paging input. It documents the same ListContact
        /// model as GetContactsPaged, so a client can parse both responses with one type.
        /// </summary>
        [SwaggerWcfPath("GetContacts", "Get the List of Contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(ListContact))]
        [SwaggerWcfReturnType(typeof(ListContact))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                    ResponseFormat = WebMessageFormat.Json,
                    BodyStyle = WebMessageBodyStyle.Bare,
                    UriTemplate = "/json/getcontacts")]
        Stream GetContacts();

        /// <summary>
        /// The {page} and {size} segments bind by name to the string parameters. For example,
        /// /json/getcontactspaged/2/20 gives page "2" and size "20". Because both parameters are
        /// strings, a path like /json/getcontactspaged/x/y still matches and reaches the method, so
        /// any conversion or rejection of bad values happens after dispatch. A path with only one
        /// segment, such as /json/getcontactspaged/2, does not match this template.
        /// </summary>
        [SwaggerWcfPath("GetContactsPaged", "Get the List of Contact in the form of a page with the number '$page' and the number of elements of '$size'")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(ListContact))]
        [SwaggerWcfReturnType(typeof(ListContact))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                    ResponseFormat = WebMessageFormat.Json,
                    BodyStyle = WebMessageBodyStyle.Bare,
                    UriTemplate = "/json/getcontactspaged/{page}/{size}")]
        Stream GetContactsPaged(String page, String size);

        /// <summary>
        /// The Swagger path is GetContactById, but the route is /json/getcontact/{id}. The id
        /// arrives as raw path text; for example, /json/getcontact/15 gives id "15". The documented
        /// success body is the same Contact model that SetNewContact accepts.
        /// </summary>
        [SwaggerWcfPath("GetContactById", "Get the Contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(Contact))]
        [SwaggerWcfReturnType(typeof(Contact))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                    ResponseFormat = WebMessageFormat.Json,
                    BodyStyle = WebMessageBodyStyle.Bare,
                    UriTemplate = "/json/getcontact/{id}")]
        Stream GetContactById(String id);

        /// <summary>
        /// Contact is used both as this member's bare POST body and as GetContactById's documented
        /// response. A property added to Contact therefore appears in both the accepted input and
        /// the documented output. Success is documented as LongId.
        /// </summary>
        [SwaggerWcfPath("SetNewContact", "Insert the Contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LongId))]
        [SwaggerWcfReturnType(typeof(LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                    ResponseFormat = WebMessageFormat.Json,
                    BodyStyle = WebMessageBodyStyle.Bare,
                    UriTemplate = "/json/setnewcontact")]
        Stream SetNewContact(Contact source);

        /// <summary>
        /// The contact id comes only from the {id} path segment, and the method has no body
        /// parameter. The verb is POST, so a GET or DELETE request to /json/deletecontact/{id} does
        /// not match this operation. Success is documented as LongId, like the other write members.
        /// </summary>
        [SwaggerWcfPath("DeleteContactById", "Delete the Contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LongId))]
        [SwaggerWcfReturnType(typeof(LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                    ResponseFormat = WebMessageFormat.Json,
                    BodyStyle = WebMessageBodyStyle.Bare,
                    UriTemplate = "/json/deletecontact/{id}")]
        Stream DeleteContactById(String id);

        /// <summary>
        /// The image reaches the method inside the deserialized RawImageRequest, not as a raw
        /// Stream parameter. The whole request body is therefore read and turned into that object
        /// before the method runs.
        /// </summary>
        [SwaggerWcfPath("SetNewImage", "Insert the New Image")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LongId))]
        [SwaggerWcfReturnType(typeof(LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                    ResponseFormat = WebMessageFormat.Json,
                    BodyStyle = WebMessageBodyStyle.Bare,
                    UriTemplate = "/json/setnewimage")]
        Stream SetNewImage(RawImageRequest source);


        /// <summary>
        /// POST with a StatisticsRequest body, returning StatisticModel. This member and
        /// GetStatisticsDS share both the request type and the response model. Here the
        /// Authorization and API-KEY headers are documented with required set to false, unlike the
        /// contact members above, so the docs present these headers as optional.
        /// </summary>
        [SwaggerWcfPath("GetStatistics", "To Get a Statistics(counts) of the contacts (of a causes per problems)")]
        [SwaggerWcfHeader("Authorization", false, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", false, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(StatisticModel))]
        [SwaggerWcfReturnType(typeof(StatisticModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getstatistics")]
        Stream GetStatistics(StatisticsRequest request);

        /// <summary>
        /// The Swagger description states that {id} is a contact ID. The list comes back documented
        /// as RawImagesList, the image counterpart to what SetNewImage accepts for a single image.
        /// </summary>
        [SwaggerWcfPath("GetImagesById", "To Get a list of Images on a Contact ID")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(RawImagesList))]
        [SwaggerWcfReturnType(typeof(RawImagesList))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                    ResponseFormat = WebMessageFormat.Json,
                    BodyStyle = WebMessageBodyStyle.Bare,
                    UriTemplate = "/json/getimagesbyid/{id}")]
        Stream GetImagesById(String id);

        /// <summary>
        /// The method name, the Swagger path GetCCResult and the route /json/getccresult/{id}
        /// differ, so each must be updated separately when renaming. The documented LLine model is
        /// also what GetCCReview returns.
        /// </summary>
        [SwaggerWcfPath("GetCCResult", "To Get the answer to the contact by ContactID")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LLine))]
        [SwaggerWcfReturnType(typeof(LLine))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getccresult/{id}")]
        Stream GetCCResultById(String id);

        /// <summary>
        /// POST with a bare ScoreRequest body, documenting LongId on success. The target of the
        /// score is identified inside the body, since the template has no {id} segment.
        /// </summary>
        [SwaggerWcfPath("SetCCResultScore", "To Get the score to the amswer on contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LongId))]
        [SwaggerWcfReturnType(typeof(LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/setccresultscore")]
        Stream SetCCResultScore(ScoreRequest request);

        /// <summary>
        /// This follows the same pattern as SetCCResultScore, with a CommentRequest body and LongId
        /// on success. The template has no path segment, so everything the method receives comes
        /// from the body.
        /// </summary>
        [SwaggerWcfPath("SetCCResultComment", "To Set the comment to the answer on contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LongId))]
        [SwaggerWcfReturnType(typeof(LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/setccresultcomment")]
        Stream SetCCResultComment(CommentRequest request);

        /// <summary>
        /// SetCCReview and SetCCResultReview both take ReviewRequest, return LongId and carry the
        /// same description text. Only the paths /json/setccreview and /json/setccresultreview tell
        /// them apart in the docs.
        /// </summary>
        [SwaggerWcfPath("SetCCReview", "To Set the review of the result of contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LongId))]
        [SwaggerWcfReturnType(typeof(LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/setccreview")]
        Stream SetCCReview(ReviewRequest request);

        /// <summary>
        /// This is the second member taking ReviewRequest. Changing that class changes the body
        /// accepted by both review routes.
        /// </summary>
        [SwaggerWcfPath("SetCCResultReview", "To Set the review of the result of contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LongId))]
        [SwaggerWcfReturnType(typeof(LongId))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/setccresultreview")]
        Stream SetCCResultReview(ReviewRequest request);

        /// <summary>
        /// GET with the id as a path string, documenting CSResponse. This is the only member that
        /// returns that model, so changes to CSResponse affect just this route.
        /// </summary>
        [SwaggerWcfPath("GetCCCommentAndScore", "To Get the comment and score to the answer to the contact by ContactID")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(CSResponse))]
        [SwaggerWcfReturnType(typeof(CSResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getcccommentandscore/{id}")]
        Stream GetCCCommentAndScore(String id);

        /// <summary>
        /// The documented response is LLine, the same model as GetCCResultById. Both members read
        /// by a string {id} from the path.
        /// </summary>
        [SwaggerWcfPath("GetCCReview", "To Get the review of the result of contact")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(LLine))]
        [SwaggerWcfReturnType(typeof(LLine))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getccreview/{id}")]
        Stream GetCCReview(String id);

        /// <summary>
        /// POST with a StatisticsCPDRequest body, documenting StatisticCPDModel. The Authorization
        /// and API-KEY headers are marked as not required. GetStatisticsCPDS uses the same request
        /// and response types.
        /// </summary>
        [SwaggerWcfPath("GetStatisticsCPD", "To Get a Statistics(counts per day) of the contacts")]
        [SwaggerWcfHeader("Authorization", false, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", false, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(StatisticCPDModel))]
        [SwaggerWcfReturnType(typeof(StatisticCPDModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getstatisticscpd")]
        Stream GetStatisticsCPD(StatisticsCPDRequest request);

        /// <summary>
        /// This member shares StatisticsCPDRequest and StatisticCPDModel with GetStatisticsCPD, so
        /// a change to either class alters both routes. Only the template /json/getstatisticscpdds
        /// separates them.
        /// </summary>
        [SwaggerWcfPath("GetStatisticsCPDDS", "To Get a Statistics(counts of districts per day) of the contacts")]
        [SwaggerWcfHeader("Authorization", false, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", false, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(StatisticCPDModel))]
        [SwaggerWcfReturnType(typeof(StatisticCPDModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getstatisticscpdds")]
        Stream GetStatisticsCPDDS(StatisticsCPDRequest request);

        /// <summary>
        /// POST with a StatisticsPCRequest body, documenting StatisticPCModel. GetStatisticsPDS
        /// uses the same pair of types, and both mark every header as optional in the docs.
        /// </summary>
        [SwaggerWcfPath("GetStatisticsPC", "To Get a Statistics(counts per city) of the contacts")]
        [SwaggerWcfHeader("Authorization", false, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", false, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(StatisticPCModel))]
        [SwaggerWcfReturnType(typeof(StatisticPCModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getstatisticspc")]
        Stream GetStatisticsPC(StatisticsPCRequest request);

        /// <summary>
        /// This is the second member using StatisticsPCRequest and StatisticPCModel. It is reached
        /// at /json/getstatisticspds.
        /// </summary>
        [SwaggerWcfPath("GetStatisticsPDS", "To Get a Statistics(counts per district of city) of the contacts")]
        [SwaggerWcfHeader("Authorization", false, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", false, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(StatisticPCModel))]
        [SwaggerWcfReturnType(typeof(StatisticPCModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getstatisticspds")]
        Stream GetStatisticsPDS(StatisticsPCRequest request);

        /// <summary>
        /// This member has the same request type, response model and description text as
        /// GetStatistics. Only the route /json/getstatisticsds tells the two apart in the generated
        /// docs.
        /// </summary>
        [SwaggerWcfPath("GetStatisticsDS", "To Get a Statistics(counts) of the contacts (of a causes per problems)")]
        [SwaggerWcfHeader("Authorization", false, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", false, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(StatisticModel))]
        [SwaggerWcfReturnType(typeof(StatisticModel))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST",
                   ResponseFormat = WebMessageFormat.Json,
                   BodyStyle = WebMessageBodyStyle.Bare,
                   UriTemplate = "/json/getstatisticsds")]
        Stream GetStatisticsDS(StatisticsRequest request);

        /// <summary>
        /// GET with no route or body input, documenting string as its success type rather than a
        /// model class. The template is written in mixed case, /json/GetMessengersNumber, unlike
        /// every other route here.
        /// </summary>
        [SwaggerWcfPath("GetMessengersNumber", "To Get a Messengers Number")]
        [SwaggerWcfHeader("Authorization", false, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", false, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", Type = typeof(string))]
        [SwaggerWcfReturnType(typeof(string))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", Type = typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET",
                    ResponseFormat = WebMessageFormat.Json,
                    BodyStyle = WebMessageBodyStyle.Bare,
                    UriTemplate = "/json/GetMessengersNumber")]
        Stream GetMessengersNumber();
        #endregion
    }

}
