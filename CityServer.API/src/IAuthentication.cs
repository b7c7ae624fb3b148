/*
 * Declares the HTTP contract for account access: credential checks, sign-up, profile reads and
 * updates, and password and email changes. WCF's web binding maps each operation to a JSON route,
 * and the SwaggerWcf attributes only describe that route in the generated API docs. Clients start
 * with a login or sign-up call, which the docs say returns a token and an API-KEY. Later profile,
 * password and email calls send that token in the Authorization header and the key in API-KEY.
 * Each operation returns a raw Stream, so the implementing class writes the response body itself.
 */
using CityServer.API.Core;
using CityServer.API.Services;
using CityServer.API.Services.Requests;
using CityServer.DAL;
using System.IO;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using SwaggerWcf.Attributes;

namespace CityServer.API
{
    /// <summary>
    /// WCF contract for the service. WebInvoke sets the verb and the URI template, while the
    /// Swagger attributes are read only by the doc generator. Changing a UriTemplate or Method
    /// changes the live route, but changing a Swagger attribute changes only the docs.
    /// </summary>
    [ServiceContract]
    public interface IAuthentication
    {
        /// <summary>
        /// Login with user and password in a Basic Authorization header. It uses GET with no body,
        /// so all input arrives in headers. The docs mark CLIENT-APP and CLIENT-DEVICE as optional
        /// on this and most other calls. The return type is Stream, so the RawUserProfile named in
        /// the docs is what the implementation is expected to serialize; WCF does not check this.
        /// </summary>
        [SwaggerWcfPath("Authorization", "Get the Token and the API-KEY by sending the login-password values in the header")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(user+':'+password)", "BASIC dXNlcjpwYXNzd29yZA==")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(RawUserProfile))]
        [SwaggerWcfReturnType(typeof(RawUserProfile))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/json/verifycredentials", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Stream VerifyCredentialsJson();

        /// <summary>
        /// Same flow as the password login, but the Basic header carries the FB account URL in
        /// place of user and password. The method name is part of the contract, so renaming it
        /// changes the operation name that WCF exposes.
        /// </summary>
        [SwaggerWcfPath("FBAuthorization", "Get the Token and the API-KEY by sending the facebook url values in the header")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64('facebook account url')", "BASIC dXNlcjpwYXNzd29yZA==")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(RawUserProfile))]
        [SwaggerWcfReturnType(typeof(RawUserProfile))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/json/verifyfbcredentials", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Stream VerfyFBCredentials();

        /// <summary>
        /// Sign-up with a JSON body. Bare body style means the request JSON is deserialized
        /// straight into RegisterModel with no wrapper object. The docs list no Authorization
        /// header, because the caller has no token yet.
        /// </summary>
        [SwaggerWcfPath("Sign Up", "Create a new user and get the Token and the API-KEY by sending information about the user in the body of the request")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(RawUserProfile))]
        [SwaggerWcfReturnType(typeof(RawUserProfile))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/json/signup", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream SignUpJson(RegisterModel signUpRequest);

        /// <summary>
        /// FB sign-up reuses RegisterModel, but the docs mark a FACEBOOK header holding the account
        /// URL as required. This is the only operation documented with that header, so the
        /// implementation has to read it from the request itself.
        /// </summary>
        [SwaggerWcfPath("FB Sign Up", "Create a new user using fb credentials and get the Token and the API-KEY by sending information about the user in the body of the request")]
        [SwaggerWcfHeader("FACEBOOK", true, "facebook account url", "https://www.facebook.com/app_scoped_user_id/X3X3X3X3/")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(RawUserProfile))]
        [SwaggerWcfReturnType(typeof(RawUserProfile))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/json/fbsignup", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream SignUpFB(RegisterModel signUpRequest);

        /// <summary>
        /// First of the token-authenticated calls. Authorization is Basic over the token followed
        /// by a colon, which means an empty password. The API-KEY header is documented as required
        /// too. The successful response is documented as ProfileResponse, not RawUserProfile.
        /// </summary>
        [SwaggerWcfPath("GetMyProfile", "Get the Profile by sending the token and apikey values in the header")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(ProfileResponse))]
        [SwaggerWcfReturnType(typeof(ProfileResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/json/getmyprofile", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Stream GetMyProfileJson();

        /// <summary>
        /// Profile update sent as a POST with a ProfileRequest body, using the same token and
        /// API-KEY headers as the profile read. Unlike the other POST operations, this attribute
        /// sets no RequestFormat.
        /// </summary>
        [SwaggerWcfPath("UpdateMyProfile", "Update the Profile by sending the token and apikey values in the header")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(ProfileResponse))]
        [SwaggerWcfReturnType(typeof(ProfileResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/json/updatemyprofile", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json)]
        Stream UpdateMyProfileJson(ProfileRequest profile);

        /// <summary>
        /// Password change for an authenticated user. The new password comes in the JSON body and
        /// the user is identified by the token header. The docs say it answers with a
        /// RawUserProfile.
        /// </summary>
        [SwaggerWcfPath("ChangePassword", "Create a new user password")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(RawUserProfile))]
        [SwaggerWcfReturnType(typeof(RawUserProfile))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/json/changepassword", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream ChangePasswordJson(ChangePasswordRequest newPasswordRequest);

        /// <summary>
        /// Password reset request. The docs list no headers, so an anonymous caller can reach this
        /// route. The reply is documented as a MessageResponse, not a profile.
        /// </summary>
        [SwaggerWcfPath("ForgotPassword", "Forgot password")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/json/forgotpassword", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream ForgotPasswordJson(ForgotPasswordRequest forgotPasswordRequest);

        /// <summary>
        /// Anonymous check of whether an email is already in use, for example before sign-up. It
        /// needs no token or API-KEY and answers with a MessageResponse.
        /// </summary>
        [SwaggerWcfPath("CheckEmail", "Check Email if use")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/json/checkemail", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream CheckEmailJson(CheckEmailRequest checkEmailRequest);

        /// <summary>
        /// The phone-number counterpart of the email check, with the same anonymous access and
        /// MessageResponse reply.
        /// </summary>
        [SwaggerWcfPath("CheckPhone", "Check Phone if use")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(MessageResponse))]
        [SwaggerWcfReturnType(typeof(MessageResponse))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/json/checkphone", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream CheckPhoneJson(CheckPhoneRequest checkPhoneRequest);

        /// <summary>
        /// Email change for an authenticated user, using the same token and API-KEY headers as the
        /// password change. Like that call, it is documented to return a RawUserProfile.
        /// </summary>
        [SwaggerWcfPath("ChangeEmail", "Change user email")]
        [SwaggerWcfHeader("Authorization", true, "BASIC+' '+Base64(token+':')", "BASIC dG9rZW46")]
        [SwaggerWcfHeader("API-KEY", true, "Key to interact with the API", "0123456789ADFBCE")]
        [SwaggerWcfHeader("CLIENT-APP", false, "Client Application info", "App.Version.Language.OS")]
        [SwaggerWcfHeader("CLIENT-DEVICE", false, "For another features", "Model.ID")]
        [SwaggerWcfResponse(HttpStatusCode.OK, "Success", false, new string[] { }, typeof(RawUserProfile))]
        [SwaggerWcfReturnType(typeof(RawUserProfile))]
        [SwaggerWcfResponse(HttpStatusCode.BadRequest, "Bad request", false, new string[] { }, typeof(ErrorDetail))]
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "/json/changeemail", BodyStyle = WebMessageBodyStyle.Bare, RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        Stream ChangeEmailJson(ChangeEmailRequest newEmailRequest);
    }
}
