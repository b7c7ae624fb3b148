/*
 * Base for the WCF web services. Each instance opens a unit of work, tags the request with a
 * random eight-digit number for logging, logs which auth headers arrived, and authenticates from
 * the Authorization and API-KEY headers. Authenticate calls AuthenticationNeeded, which exempts
 * some endpoints by URL path and HTTP method and sets authorized for them. Otherwise this class
 * sets authorized only when a token resolves to a user, and it stores the failure reason in uacode
 * and uamess. The Success and error helpers serialize a body to a stream, set the status and
 * content type on the outgoing response, and write a trace log line.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.ServiceModel.Web;
using System.Xml;
using System.Xml.Serialization;
using RestSharp;
using CityServer.API.Core;
using CityServer.DAL;
using CityServer.DAL.Contracts;
using CityServer.DAL.Core;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using Newtonsoft.Json;
using System.Security.Claims;
using CityServer.BLL.Core;

namespace CityServer.API
{
    public class BaseService
    {
        /// <summary>
        /// Set by Authenticate. After either header-reading constructor it is never null, because
        /// it falls back to an empty LoggedUser when authentication fails.
        /// </summary>
        protected LoggedUser CurrentLoggedUser { get; set; }
        /// <summary>
        /// True when the request hits an endpoint exempt from authentication, or when the token
        /// resolves to a user with an id.
        /// </summary>
        protected bool authorized = false;
        /// <summary>
        /// uacode and uamess receive a failure reason only when authentication was needed and no
        /// user resolved; otherwise they keep these defaults.
        /// </summary>
        protected ErrorCode uacode = ErrorCode.AuthenticationFailed;
        protected string uamess = "";

        protected CityServer.DAL.Contracts.IUnitOfWork unitOfWork;
        /// <summary>
        /// Static and shared by all instances, so every request number comes from one generator.
        /// </summary>
        protected static CityServer.BLL.Core.Randomizer requestNumberRandomizer = new CityServer.BLL.Core.Randomizer();
        /// <summary>
        /// Stays "NA" under the IUnitOfWork constructor, which draws no number, so its log lines
        /// read "Request NA".
        /// </summary>
        protected string requestnumber = "NA";
        protected DateTime dts = DateTime.Now;

        /// <summary>
        /// Passed to LoggedUser as its expiration argument when a token is checked.
        /// </summary>
        protected const long SessionExpiration = 86400000;

        public IUnitOfWork GetUnitOfWork()
        {
            return unitOfWork;
        }
        #region Constructors

        /// <summary>
        /// Needs a current WCF web operation context and HTTP context, because it reads the request
        /// headers and LogMsg reads the request URL.
        /// </summary>
        public BaseService()
        {
            unitOfWork = new UnitOfWork();
            WebHeaderCollection headers = WebOperationContext.Current.IncomingRequest.Headers;

            // Drawn before the first LogMsg call, so every log line for this request carries the
            // number.
            requestnumber = requestNumberRandomizer.Next(10000000, 99999999).ToString();

            string authHeader = headers["Authorization"];
            string apiKeyHeader = headers["API-KEY"];

            // Lists which headers are present without their values. If both are present the text
            // is "Authorization - (provided)\r\nAPI-KEY - (provided)"; if neither is present it is
            // "None".
            string js = string.Empty;

            if (authHeader != null)
                js += "Authorization - (provided)";

            if (apiKeyHeader != null)
            {
                if (js != "") js += "\r\n";
                js += "API-KEY - (provided)";
            }
            if (js == "") js = "None";


            LogMsg(js);

            Authenticate(authHeader, apiKeyHeader);
        }

        /// <summary>
        /// Skips header reading and authentication entirely, which leaves CurrentLoggedUser null
        /// and authorized false.
        /// </summary>
        public BaseService(bool withoutRequest)
        {
            unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// Behaves like the default constructor, but uses the supplied unit of work and assigns no
        /// request number.
        /// </summary>
        public BaseService(IUnitOfWork _unitOfWork)
        {
            unitOfWork = _unitOfWork;
            WebHeaderCollection headers = WebOperationContext.Current.IncomingRequest.Headers;

            string authHeader = headers["Authorization"];
            string apiKeyHeader = headers["API-KEY"];

            string js = string.Empty;
            if (authHeader != null)
                js += "Authorization - (provided)";

            if (apiKeyHeader != null)
            {
                if (js != "") js += "\r\n";
                js += "API-KEY - (provided)";
            }
            if (js == "") js = "None";


            LogMsg(js);
            Authenticate(authHeader, apiKeyHeader);
        }
        #endregion

        /// <summary>
        /// A null object yields an empty stream and leaves the content type unchanged. A JSON body
        /// longer than 1024 characters is logged as its first 1024 characters plus "...". An XML
        /// body is not logged.
        /// </summary>
        private Stream GetResponse(object obj, ResponseType type)
        {
            Stream res = "".ToStream();
            if (obj != null)
            {
                WebOperationContext ctx = WebOperationContext.Current;
                switch (type)
                {
                    case ResponseType.Json:
                        {
                            ctx.OutgoingResponse.ContentType = "application/json";
                            string json = JsonConvert.SerializeObject(obj);
                            if (json.Length > 1024)
                                LogMsgELTENIA(json.Substring(0, 1024) + "...");
                            else LogMsgELTENIA(json);
                            res = json.ToStream();
                            break;
                        }
                    case ResponseType.Xml:
                        {
                            XmlSerializer serializer = new XmlSerializer(obj.GetType());
                            StringBuilder sb = new StringBuilder();
                            StringWriter writer = new StringWriter(sb);
                            serializer.Serialize(writer, obj);
                            ctx.OutgoingResponse.ContentType = "application/xml";
                            res = sb.ToString().ToStream();
                            break;
                        }
                    default:
                        // Reached only for a ResponseType value that has no case here.
                        throw new ArgumentOutOfRangeException("type", type, null);
                }
            }

            return res;
        }
        protected Stream Success(object obj, ResponseType responseType = ResponseType.Json)
        {
            return GetResponse(obj, responseType);
        }
        /// <summary>
        /// Returns an empty body, because GetResponse receives null.
        /// </summary>
        protected Stream Success(ResponseType responseType)
        {
            return GetResponse(null, responseType);
        }
        #region Authentication Methods
        /// <summary>
        /// Returns false for endpoints that are open without credentials, and sets authorized to
        /// true for them as a side effect. Authenticate relies on this call to open those
        /// endpoints.
        /// </summary>
        private bool AuthenticationNeeded()
        {
            bool res = true;
            HttpRequest request = HttpContext.Current.Request;
            Uri urlRequest = request.Url;

            // Uri.Segments keeps the trailing slash on each part. For
            // "/app/general.svc/v1/test_status" the segments are "/", "app/", "general.svc/",
            // "v1/" and "test_status", so after the slashes are stripped, index 2 is the service
            // and index 4 is the method. Matching is case-insensitive, and paths with fewer than
            // four parts always need authentication.
            if (urlRequest.Segments.Length > 4)
            {
                string requestPointName = urlRequest.Segments[2].Replace("/", "").ToLower();
                string requestMethodName = urlRequest.Segments[4].Replace("/", "").ToLower();
                string requestType = request.HttpMethod.ToLower();

                // Branches are tested in order, and the first matching service name wins. The
                // check for a POST to alert addalert must stay ahead of the general alert branch,
                // which opens every other alert method.
                if (requestPointName == "general.svc")
                {
                    if (requestMethodName == "test_status" && requestType == "get")
                        res = false;
                }
                else if (requestPointName == "authentication.svc")
                {
                    if ((requestMethodName == "verifycredentials" && requestType == "get")
                        || (requestMethodName == "verifycredentials" && requestType == "post")
                        || (requestMethodName == "verifyfbcredentials" && requestType == "get")
                        || (requestMethodName == "verifyfbcredentials" && requestType == "post")
                        || (requestMethodName == "signup" && requestType == "post")
                        || (requestMethodName == "signup" && requestType == "put")
                        || (requestMethodName == "fbsignup" && requestType == "post")
                        || (requestMethodName == "fbsignup" && requestType == "put")
                        || (requestMethodName == "forgotpassword" && requestType == "post")
                        || (requestMethodName == "checkemail" && requestType == "post")
                        )
                        res = false;
                }
                else if (requestPointName == "authentication")
                {
                    if ((requestMethodName == "verifycredentials" && requestType == "get")
                        || (requestMethodName == "verifycredentials" && requestType == "post")
                        || (requestMethodName == "verifyfbcredentials" && requestType == "get")
                        || (requestMethodName == "verifyfbcredentials" && requestType == "post")
                        || (requestMethodName == "signup" && requestType == "post")
                        || (requestMethodName == "signup" && requestType == "put")
                        || (requestMethodName == "fbsignup" && requestType == "post")
                        || (requestMethodName == "fbsignup" && requestType == "put")
                        || (requestMethodName == "forgotpassword" && requestType == "post")
                        || (requestMethodName == "checkemail" && requestType == "post")
                        )
                        res = false;
                }
                else if (requestPointName == "dictionary")
                {
                    // Every dictionary method is open, whatever the method name or HTTP verb.
                    res = false;
                }
                else if ((requestPointName == "alert" && requestMethodName == "addalert" && requestType == "post")
                    )
                {
                    res = true;
                }
                else if (requestPointName == "alert")
                    res = false;
                else if (requestPointName == "contactcenter")
                {
                    if ((requestMethodName == "getstatistics" && requestType == "post")
                       || (requestMethodName == "getstatisticscpd" && requestType == "post")
                       || (requestMethodName == "getstatisticspc" && requestType == "post")
                        )
                        res = false;
                }
                else if (requestPointName == "users.svc")
                {
                    if ((requestMethodName == "reactivateaccount" && requestType == "post")
                        )
                    {
                        res = false;
                    }
                }
                else if (requestPointName == "survey.svc")
                {
                    if ((requestMethodName == "getsurveystat" && requestType == "get")
                        )
                    {
                        res = false;
                    }
                }
            }

            if (!res)
                authorized = true;
            return res;
        }
        /// <summary>
        /// The default code HeaderNotProvided applies when either header is missing or blank. Once
        /// the decoded value splits into two parts, the code and message switch to HeaderValueError
        /// and are refined from there.
        /// </summary>
        private void Authenticate(string authHeader, string apiKeyHeader)
        {
            string resMess = "Unauthorized. Authorization header or api key header not provided";
            ErrorCode code = ErrorCode.HeaderNotProvided;

            try
            {
                if (!string.IsNullOrWhiteSpace(authHeader) && !string.IsNullOrWhiteSpace(apiKeyHeader))
                {
                    // Skips the first six characters, the "Basic " scheme prefix, then decodes
                    // Base64 and splits on ':'. For example, "Basic " plus the Base64 of "abc:key"
                    // gives the parts "abc" and "key". A header shorter than six characters, or
                    // invalid Base64, throws and lands in the catch.
                    var authenticationValue = authHeader.Substring(6);
                    string[] authenticationParts = Encoding.UTF8.GetString(Convert.FromBase64String(authenticationValue)).Split(new char[] { ':' });

                    // A decoded value with a second ':' yields three parts and fails here, while
                    // "abc:" still yields two parts, the second one empty.
                    if (authenticationParts.Length == 2)
                    {
                        code = ErrorCode.HeaderValueError;
                        resMess = "Unauthorized. Authorizarion header value could not be properly converted from base 64. Remember to use the value format BASIC token: where token is in base 64";
                        string tokenId = authenticationParts[0];
                        string encryptionKey = authenticationParts[1];

                        if (!string.IsNullOrWhiteSpace(tokenId))
                        {
                            // The token id and the API-KEY header go to LoggedUser. A result
                            // without a UserId is treated as an expired token and discarded.
                            CurrentLoggedUser = new LoggedUser(tokenId, apiKeyHeader, SessionExpiration);

                            if (CurrentLoggedUser != null && !CurrentLoggedUser.UserId.HasValue)
                            {
                                code = ErrorCode.TokenExpired;
                                resMess = "Unauthorized. Token expired";
                                CurrentLoggedUser = null;
                            }
                            else if (CurrentLoggedUser != null && CurrentLoggedUser.UserId.HasValue)
                            {
                                this.authorized = true;


                            }
                        }
                        else
                            resMess = "Unauthorized. Second part of authentication is not empty";
                    }
                    else
                        resMess = "Unauthorized. Authentication array length != 2";
                }
            }
            catch (Exception ex)
            {
                LogMsg(ex.ToString());
                code = ErrorCode.HeaderValueError;
                resMess = "Unauthorized. Authorizarion header value could not be properly converted from base 64. Remember to use the value format BASIC token: where token is in base 64";
            }
            // The received header values are appended to the message that may be stored in uamess.
            resMess += " - Authorization received: '" + authHeader + "' API-KEY received: '" + apiKeyHeader + "'";
            // Runs after the token check, so an exempt endpoint becomes authorized even when the
            // token failed, and no failure reason is stored for it.
            if (AuthenticationNeeded())
                if (CurrentLoggedUser == null)
                {
                    uacode = code;
                    uamess = resMess;
                }

            // Replaced with an empty LoggedUser, so derived code can read it without a null check;
            // authorized remains the success signal.
            if (CurrentLoggedUser == null)
                CurrentLoggedUser = new LoggedUser();
        }
        #endregion
        #region Responses Methods

        /// <summary>
        /// The status code is set before LogError because LogError reads it from the outgoing
        /// response. The body is an ErrorDetail serialized as JSON.
        /// </summary>
        protected Stream ServerError(ErrorCode code, string message)
        {
            WebOperationContext ctx = WebOperationContext.Current;
            ctx.OutgoingResponse.StatusCode = HttpStatusCode.InternalServerError;
            LogError(code, message);
            ctx.OutgoingResponse.ContentType = "application/json";
            string json = JsonConvert.SerializeObject(new ErrorDetail(code, message));
            return json.ToStream();
        }
        /// <summary>
        /// Uses the enum name as the message.
        /// </summary>
        protected Stream ServerError(ErrorCode code)
        {
            return ServerError(code, code.ToString());
        }
        protected Stream BadRequest(ErrorCode code)
        {
            return BadRequest(code, code.ToString());
        }
        protected Stream BadRequest(ErrorCode code, string message)
        {
            WebOperationContext ctx = WebOperationContext.Current;
            ctx.OutgoingResponse.StatusCode = HttpStatusCode.BadRequest;
            LogError(code, message);
            ctx.OutgoingResponse.ContentType = "application/json";
            string json = JsonConvert.SerializeObject(new ErrorDetail(code, message));
            return json.ToStream();
        }
        protected Stream NotFound(ErrorCode code, string message)
        {
            WebOperationContext ctx = WebOperationContext.Current;
            ctx.OutgoingResponse.StatusCode = HttpStatusCode.NotFound;
            LogError(code, message);
            ctx.OutgoingResponse.ContentType = "application/json";
            string json = JsonConvert.SerializeObject(new ErrorDetail(code, message));
            return json.ToStream();
        }
        protected Stream Forbidden(ErrorCode code, string message)
        {
            WebOperationContext ctx = WebOperationContext.Current;
            ctx.OutgoingResponse.StatusCode = HttpStatusCode.Forbidden;
            LogError(code, message);
            ctx.OutgoingResponse.ContentType = "application/json";
            string json = JsonConvert.SerializeObject(new ErrorDetail(code, message));
            return json.ToStream();
        }
        protected Stream Unauthorized(ErrorCode code, string message)
        {
            WebOperationContext ctx = WebOperationContext.Current;
            ctx.OutgoingResponse.StatusCode = HttpStatusCode.Unauthorized;
            LogError(code, message);
            ctx.OutgoingResponse.ContentType = "application/json";
            string json = JsonConvert.SerializeObject(new ErrorDetail(code, message));
            return json.ToStream();
        }

        #endregion

        /// <summary>
        /// Writes one trace line with the request number, the URL, the numeric response status and
        /// the numeric error code.
        /// </summary>
        private void LogError(ErrorCode code, string message)
        {
            HttpRequest request = HttpContext.Current.Request;

            WebOperationContext ctx = WebOperationContext.Current;
            CityServer.BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": " + request.Url.ToString() + ", "
                + string.Format("Response Status: {0}, ", (int)ctx.OutgoingResponse.StatusCode)
                + string.Format("ErrorCode: {0}, ", (int)code)
                + "ErrorMessage: " + message
                );
        }

        /// <summary>
        /// Unlike LogError and LogMsgELTENIA, it omits the response status; this is the variant the
        /// constructors call.
        /// </summary>
        protected void LogMsg(string message)
        {
            HttpRequest request = HttpContext.Current.Request;

            CityServer.BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": " + request.Url.ToString() + ", "
                + "Request type: " + request.HttpMethod + ", "
                + "Message: " + message
                );
        }
        /// <summary>
        /// Adds the response status as it stands at call time; within GetResponse no status has
        /// been set before this call.
        /// </summary>
        protected void LogMsgELTENIA(string message)
        {
            HttpRequest request = HttpContext.Current.Request;

            WebOperationContext ctx = WebOperationContext.Current;
            CityServer.BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": " + request.Url.ToString() + ", "
                + "Request type: " + request.HttpMethod + ", "
                + string.Format("Response Status: {0}, ", (int)ctx.OutgoingResponse.StatusCode)
                + "Message: " + message
                );
        }
        public enum ClientAppPlatform
        {
            iOS,
            Android,
        }
        public enum ResponseType
        {
            Json,
            Xml
        }
        /// <summary>
        /// Casts to the concrete UnitOfWork and throws InvalidCastException when a different
        /// IUnitOfWork implementation was passed to the constructor.
        /// </summary>
        public UnitOfWork _getUnitOfWork()
        {
            return (UnitOfWork)unitOfWork;
        }
    }
}
