/*
 * Exposes the account endpoints of a WCF service: sign-up by email or Facebook, credential checks,
 * email and password changes, password reset, email and phone availability checks, and profile
 * read and update. Each public operation validates its request or headers, then passes the work to
 * UserHelper, ApiSessHelper or AppConfigHelper over the shared unitOfWork. The operation turns the
 * outcome into a Success, BadRequest, NotFound or Unauthorized stream. Successful logins and
 * sign-ups go through GetApiUser, which reuses or creates an API session and returns its token and
 * apikey. Sign-up and email change both send a confirmation email built from the tbody template
 * and a link derived from the current request URL.
 */
using System;
using System.IdentityModel.Tokens;
using System.IO;
using System.Net;
using System.Security.Claims;
using System.Security.Cryptography;
using System.ServiceModel.Web;
using System.Text;
using System.Text.RegularExpressions;
using AutoMapper;
using CityServer.API.Core;
using CityServer.API.Services.Requests;
using CityServer.BLL;
using CityServer.BLL.Core;
using CityServer.DAL;
using CityServer.DAL.Code;
using CityServer.DAL.Entity;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using SwaggerWcf.Attributes;
using clients = CityServer.DAL.Entity.clients;
using not_confirmed_clients = CityServer.DAL.Entity.not_confirmed_clients;

namespace CityServer.API.Services
{
    /// <summary>
    /// Members such as unitOfWork, requestnumber, authorized, uacode, uamess, CurrentLoggedUser,
    /// SessionExpiration and the response builders are not declared here and come from BaseService.
    /// </summary>
    [SwaggerWcfAttribute("/Services/Authentication")]
    public class Authentication : BaseService, IAuthentication
    {

        public Authentication()
        {

        }

        #region SignUp
        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream SignUpXml(SignUpRequest signUpRequest)
        {
            // The Xml and Json entry points share one implementation and differ only in the
            // response format passed down.
            return SignUp(signUpRequest, ResponseType.Xml);
        }

        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream SignUpJson(RegisterModel signUpRequest)
        {
            return SignUp(signUpRequest, ResponseType.Json);
        }

        /// <summary>
        /// Checks run in order and the first failure returns, so a request missing both surname and
        /// email reports only the surname.
        /// </summary>
        private System.IO.Stream SignUp(RegisterModel signUpRequest, ResponseType responseType)
        {
            if (signUpRequest == null)
            {
                return BadRequest(ErrorCode.InvalidParameters, "Request Empty");
            }
            // Trace logging sits in an empty catch so a serialization or logging failure can never
            // stop the sign-up itself.
            try
            {
                // The request is masked before logging so the plain password never reaches the
                // trace log.
                var requestjson = MaskPassword(JsonConvert.SerializeObject(signUpRequest));
                BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": SignUp(request)");
                BLL.Core.Logger.TraceLogST(requestjson);
            }
            catch { }

            if (string.IsNullOrEmpty(signUpRequest.surname))
            {
                return BadRequest(ErrorCode.InvalidParameters, "Surname is null or empty");
            }

            if (string.IsNullOrEmpty(signUpRequest.Email))
            {
                return BadRequest(ErrorCode.InvalidParameters, "Email can not be empty");
            }

            if (string.IsNullOrEmpty(signUpRequest.Email)) return BadRequest(ErrorCode.InvalidParameters, "Email Address is empty");
            if (string.IsNullOrEmpty(signUpRequest.Password)) return BadRequest(ErrorCode.InvalidParameters, "Desired Password");
            // The minimum length of six characters matches the rule used for new passwords in
            // ChangePasswordJson.
            if (signUpRequest.Password.Length < 6) return BadRequest(ErrorCode.InvalidParameters, "Desired Password (Less Than 6 Characters)");

            var userHelper = new UserHelper(this.unitOfWork);

            string code;
            // PreSignup returns the confirmation code through the out parameter, and that code
            // becomes the last segment of the emailed link.
            var signUpResp = userHelper.PreSignup(signUpRequest, out code);
            switch (signUpResp.Status)
            {
                case SignUpStatus.Success:
                    var user = signUpResp.User;

                    var profile = GetApiUser(user);

                    // The link root is the request URL with its local path cut out, so the link
                    // points at the same scheme, host and port the client called.
                    var uri = System.Web.HttpContext.Current.Request.Url;
                    var urlapp = uri.LocalPath;
                    bool IsEmailSendGood = false;
                    string messerr = "";
                    string path = "/Web/Profile/EmailConfirm/" + code;
                    string urlroot = uri.ToString().Replace(urlapp, "");
                    // When the local path is just "/", Replace would strip every slash from the
                    // URL, so the full URL, which already ends in "/", is used as the root and the
                    // path is appended without a leading slash.
                    if (urlapp == "/")
                    {
                        path = "Web/Contacts/EmailConfirm/" + code;
                        urlroot = uri.ToString();
                    }
                    urlroot = urlroot + path;

                    var app_config = new AppConfigHelper(this.unitOfWork);
                    var config = app_config.getname("ua");
                    // Fills the template placeholders: {0} name, {1} surname, {2} the "ua" config
                    // value, {3} and {4} the same link, {5} the confirmation date as hours:minutes
                    // day.month.year.
                    var tb = string.Format(tbody, user.name, user.surname, config, urlroot,
                    urlroot, user.email_confirmation_date.Value.ToString("HH:mm dd.MM.yyyy"));

                    SendEmail.Send("Пiдтвердження адреси. "+config, tb, user.email, true, ref IsEmailSendGood, ref messerr);

                    // The response depends on whether the email was sent, and when sending fails
                    // the caller receives the mail error text with OperationFailed.
                    if (IsEmailSendGood)
                        return Success(profile, responseType);

                    return BadRequest(ErrorCode.OperationFailed, messerr);

                case SignUpStatus.EmailExists: return BadRequest(ErrorCode.ElementNotFound, "Email вже зареєстровано");
                case SignUpStatus.UsernameExists: return BadRequest(ErrorCode.ElementNotFound, "Такий користувач вже зареєстрований");
                case SignUpStatus.Failed: return BadRequest(ErrorCode.ElementNotFound, "Помилка реєстрації");
                case SignUpStatus.SurnameIsNull: return BadRequest(ErrorCode.InvalidParameters, "Не вказано прізвище");
                default:
                    return BadRequest(ErrorCode.InvalidParameters, "Невірний логін чи пароль");
            }

        }

        /// <summary>
        /// Facebook sign-up is keyed by the FACEBOOK header value, which identifies the social
        /// account and is stored or looked up by UserHelper.
        /// </summary>
        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream SignUpFB(RegisterModel signUpRequest)
        {
          var request =   WebOperationContext.Current.IncomingRequest;
          var headers = request.Headers;
          var facebook = headers["FACEBOOK"];
          if (string.IsNullOrEmpty(facebook)) return BadRequest(ErrorCode.HeaderNotProvided, "Facebook Header Not Provided");
            // The header is tested again after trimming so a value made only of spaces is rejected
            // as missing.
            facebook = facebook.Trim();
            if (string.IsNullOrEmpty(facebook)) return BadRequest(ErrorCode.HeaderNotProvided, "Facebook Header Not Provided");

            try
            {
                var requestjson = MaskPassword(JsonConvert.SerializeObject(signUpRequest));
                BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": SignUpFB(request)\r\n"+requestjson+"\r\nFACEBOOK: "+facebook);
            }
            catch { }

            // Surname is optional here and gets a default, unlike the email sign-up where it is
            // required.
            if (string.IsNullOrEmpty(signUpRequest.surname)) signUpRequest.surname = "FaceBook User";
            // Email is optional for Facebook users, but when given it must pass the format check.
            if (!string.IsNullOrEmpty(signUpRequest.Email) && !Utils.IsValidEmail(signUpRequest.Email))
                return BadRequest(ErrorCode.InvalidParameters, "Invalid Email Address");

            var userHelper = new UserHelper(this.unitOfWork);

            // An account already linked to this Facebook value is signed in, not created again, so
            // repeating the call returns the same session.
            var existsuser = userHelper.getbysocial(facebook);
            if (existsuser!=null)
            {
                var profilexist = GetApiUser(existsuser);
                return Success(profilexist, ResponseType.Json);
            }

            var signUpResp = userHelper.SignUp(signUpRequest, facebook);
            switch (signUpResp.Status)
            {
                case SignUpStatus.Success:
                    var user = signUpResp.User;

                    var profile = GetApiUser(user);

                    return Success(profile, ResponseType.Json);

                case SignUpStatus.EmailExists: return BadRequest(ErrorCode.ElementNotFound, "Email вже зареєстровано");
                case SignUpStatus.UsernameExists: return BadRequest(ErrorCode.ElementNotFound, "Такий користувач вже зареєстрований");
                case SignUpStatus.Failed: return BadRequest(ErrorCode.ElementNotFound, "Помилка реєстрації");
                case SignUpStatus.SurnameIsNull: return BadRequest(ErrorCode.InvalidParameters, "Не вказано прізвище");
                default:
                    return BadRequest(ErrorCode.InvalidParameters, "Невірний логін чи пароль");
            }
        }

        /// <summary>
        /// Replaces the value of any "Password" property, matched case-insensitively and including
        /// escaped quotes, with three asterisks; for example {"Email":"a","Password":"x\"y"}
        /// becomes {"Email":"a","Password":"***"}.
        /// </summary>
        private static string MaskPassword(string json)
        {
            return Regex.Replace(json, "\"Password\"\\s*:\\s*\"(?:[^\"\\\\]|\\\\.)*\"", "\"Password\":\"***\"", RegexOptions.IgnoreCase);
        }
        #endregion

        #region Authentication And Authorization
        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream VerifyCredentialsXml()
        {
            return VerifyCredentials(ResponseType.Xml);
        }

        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream VerifyCredentialsJson()
        {
            return VerifyCredentials(ResponseType.Json);
        }

        /// <summary>
        /// A user already resolved by the base class is answered from the database, and only
        /// otherwise are Basic credentials read from the Authorization header.
        /// </summary>
        private System.IO.Stream VerifyCredentials(ResponseType responseType)
        {
            System.IO.Stream response = null;

            if (CurrentLoggedUser.UserId.HasValue)
            {
                var user = unitOfWork.clientsRepository.Get(CurrentLoggedUser.UserId.Value);
                // Accounts created through SMS that are not yet SMS-verified are reported as not
                // found, as if they did not exist.
                if (user == null || user.from_sms==1 && user.is_sms_verified==0)
                {
                    response = NotFound(ErrorCode.ElementNotFound, "User Not Found");
                }
                else
                {
                    var profile = GetApiUser(user);
                    response = Success(profile, responseType);
                }
            }
            else
            {
                var request = WebOperationContext.Current.IncomingRequest;
                var headers = request.Headers;
                var authorizationHeader = headers["Authorization"];

                if (string.IsNullOrWhiteSpace(authorizationHeader))
                {
                    response = BadRequest(ErrorCode.HeaderNotProvided, "Authorization Header Not Provided");
                }
                else
                {
                    // The scheme is matched case-insensitively, so "basic " is accepted, and
                    // Substring(6) then drops exactly that prefix.
                    if (!authorizationHeader.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                        return BadRequest(ErrorCode.HeaderValueError, "Invalid Authorization Header Format");

                    var credentials = authorizationHeader.Substring(6).Trim();
                    string credentialsdecoded = null;
                    try
                    {
                        credentialsdecoded = Encoding.UTF8.GetString(Convert.FromBase64String(credentials));
                    }
                    catch (Exception)
                    {
                        return BadRequest(ErrorCode.HeaderValueError, "Authorization Header Base64 Error");
                    }


                    // Splits on the first colon only, so a decoded value "user:p:ss" gives the
                    // username "user" and the password "p:ss".
                    var parts = credentialsdecoded.Split(new[] { ':' }, 2);
                    if (parts.Length != 2) return BadRequest(ErrorCode.HeaderValueError, "Authorization Header Format Error");

                    var username = parts[0];
                    var password = parts[1];

                    if (string.IsNullOrWhiteSpace(username) || string.IsNullOrWhiteSpace(password)) response = BadRequest(ErrorCode.HeaderValueError, "User Or Password Not Provided");
                    else response = Authenticate(username, password, responseType);


                }
            }

            return response;
        }
        [SwaggerWcfTag("Authentication")]
       public Stream VerfyFBCredentials()
{
    var request = WebOperationContext.Current.IncomingRequest;
    var headers = request.Headers;
    Stream response = null;
    var authorizationHeader = headers["Authorization"];

    if (string.IsNullOrWhiteSpace(authorizationHeader))
    {
        response = BadRequest(ErrorCode.HeaderNotProvided, "Authorization Header Not Provided");
    }
    else
    {
        string facebook = null;
        try
        {
            // The first six characters are dropped without checking them. A header shorter than
            // six characters throws inside this try, and the caller receives the same Base64
            // error.
            facebook = Encoding.ASCII.GetString(Convert.FromBase64String(authorizationHeader.Substring(6)));
        }
        catch (Exception)
        {
            return BadRequest(ErrorCode.HeaderValueError, "Authorization Header Base64 Error");
        }

        if (string.IsNullOrWhiteSpace(facebook)) response = BadRequest(ErrorCode.HeaderValueError, "Facebook credentials Not Provided");
        else response = Authenticate(facebook);

    }



    return response;
}

        /// <summary>
        /// Maps each AuthStatus from UserHelper to a response, and on success stores the user id in
        /// CurrentLoggedUser for the rest of the request.
        /// </summary>
        public Stream Authenticate(string username, string password,
            ResponseType responseType)
        {
            Stream response;

            var userHelper = new UserHelper(this.unitOfWork);

            var authResp = userHelper.Authenticate(username, password, false, false);

            switch (authResp.Status)
            {
                case AuthStatus.NoPassword:
                    response = Unauthorized(ErrorCode.AuthenticationFailed, "No Password");
                    break;
                case AuthStatus.WrongPassword:
                    response = Unauthorized(ErrorCode.AuthenticationFailed, "Wrong Password");
                    break;

                case AuthStatus.DoesNotExist:
                    response = Unauthorized(ErrorCode.AuthenticationFailed, "User Does Not Exist");
                    break;
                // NotValidated falls through to the success branch, so an account that is not
                // validated still receives a session.
                case AuthStatus.Success:
                case AuthStatus.NotValidated:
                    if (authResp.User == null)
                    {
                        response = Unauthorized(ErrorCode.AuthenticationFailed, "User Could Not Retrived");
                        break;
                    }
                    CurrentLoggedUser.UserId = authResp.User.id;

                    var user = authResp.User;
                    var profile = GetApiUser(user);

                    response = Success(profile, responseType);
                    break;
                default:
                    // Any status not listed above throws instead of returning a response.
                    throw new ArgumentOutOfRangeException();
            }
            return response;
        }

        /// <summary>
        /// Works like the username and password overload but looks the user up by the Facebook
        /// value and always answers in JSON.
        /// </summary>
        public Stream Authenticate(string facebook)
        {
            Stream response;

            var userHelper = new UserHelper(this.unitOfWork);

            var authResp = userHelper.Authenticate(facebook, false, false);

            switch (authResp.Status)
            {
                case AuthStatus.NoPassword:
                    response = Unauthorized(ErrorCode.AuthenticationFailed, "No Password");
                    break;
                case AuthStatus.WrongPassword:
                    response = Unauthorized(ErrorCode.AuthenticationFailed, "Wrong Password");
                    break;

                case AuthStatus.DoesNotExist:
                    response = Unauthorized(ErrorCode.AuthenticationFailed, "User Does Not Exist");
                    break;
                case AuthStatus.Success:
                case AuthStatus.NotValidated:
                    if (authResp.User == null)
                    {
                        response = Unauthorized(ErrorCode.AuthenticationFailed, "User Could Not Retrived");
                        break;
                    }
                    CurrentLoggedUser.UserId = authResp.User.id;

                    var user = authResp.User;
                    var profile = GetApiUser(user);

                    response = Success(profile, ResponseType.Json);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return response;
        }

        /// <summary>
        /// Returns the user's current API session if one exists and creates one only when none is
        /// found, so repeated logins share one token until it expires by SessionExpiration.
        /// </summary>
        RawUserProfile GetApiUser(clients user)
        {
            var apiSesHelper = new ApiSessHelper(this.unitOfWork);

            var apiSess = apiSesHelper.GetApiSess(user, SessionExpiration);
            if (apiSess == null)
            {
                apiSess = apiSesHelper.SetApiSess(user, SessionExpiration); 
            }
            RawUserProfile retUser = new RawUserProfile()
            {
                Id = apiSess.userid,
                token = apiSess.token,
                apikey = apiSess.apikey,
                user = user.email,
                verify = apiSess.type_of
            };

            return retUser;
        }
        /// <summary>
        /// No session is created for an unconfirmed account, so token holds a notice text, apikey
        /// is empty and verify is "email".
        /// </summary>
        RawUserProfile GetApiUser(not_confirmed_clients user)
        {
            RawUserProfile retUser = new RawUserProfile()
            {
                Id = user.id,
                token = "I sent a confirmation email to "+user.email,
                apikey = "",
                user = user.email,
                verify = "email"
            };

            return retUser;
        }
        #endregion

        #region Change Email/Password
        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream ChangeEmailJson(ChangeEmailRequest newEmailRequest)
        {
            // The authorization check comes first, so CurrentLoggedUser.UserId.Value below is only
            // read for an authorized request.
            if (!authorized) return Unauthorized(uacode, uamess);
            if (newEmailRequest == null)
            {
                return BadRequest(ErrorCode.InvalidParameters, "Request Empty");
            }

            try
            {
                var requestjson = JsonConvert.SerializeObject(newEmailRequest);
                BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": ChangeEmail(request) \r\n" + requestjson);
            }
            catch { }

            if (string.IsNullOrEmpty(newEmailRequest.email)) return BadRequest(ErrorCode.InvalidParameters, "Email Can Not Be Empty");

            if (!Utils.IsValidEmail(newEmailRequest.email)) return BadRequest(ErrorCode.InvalidParameters, "Invalid Email Address");

            var userHelper = new UserHelper(this.unitOfWork);

            var createdobj = new ChangeEmailModel()
            {
                id = CurrentLoggedUser.UserId.Value,
                Email = newEmailRequest.email
            };
            BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": ChangeEmail(request) - 1 \r\n");

            // PreChangeEmail returns a user whose email_confirmation_guid becomes the last segment
            // of the confirmation link.
            var signUpResp = userHelper.PreChangeEmail(createdobj);

            BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": ChangeEmail(request) - 2 \r\n");
            switch (signUpResp.Status)
            {
                case SignUpStatus.Success:
                    var user = signUpResp.User;

                    var profile = GetApiUser(user);

                    // Builds the link the same way as SignUp, with the same special case for a
                    // local path of "/".
                    var uri = System.Web.HttpContext.Current.Request.Url;
                    var urlapp = uri.LocalPath;
                    string path = "/Web/Profile/EmailConfirm/" + user.email_confirmation_guid;
                    string urlroot = uri.ToString().Replace(urlapp, "");
                    if (urlapp == "/") { 
                        path = "Web/Contacts/EmailConfirm/" + user.email_confirmation_guid;
                        urlroot = uri.ToString();
                    }
                    urlroot = urlroot + path;
                    bool IsEmailSendGood = false;
                    string messerr = "";
                    var app_config = new AppConfigHelper(this.unitOfWork);
                    var config = app_config.getname("ua");
                    var tb = string.Format(tbody, user.name, user.surname, config, urlroot,
                    urlroot, user.email_confirmation_date.Value.ToString("HH:mm dd.MM.yyyy"));

                    //send email
                    BLL.Core.Logger.TraceLogST("Request " + requestnumber + ": ChangeEmail(request) - 3 \r\n");
                    // The response again depends on the send result, and the mail error text is
                    // returned when sending fails.
                    SendEmail.Send("Пiдтвердження адреси. " + config, tb, user.email, true, ref IsEmailSendGood, ref messerr);

                    if (IsEmailSendGood)
                        return Success(profile, ResponseType.Json);

                    return BadRequest(ErrorCode.OperationFailed, messerr);

                case SignUpStatus.EmailExists: return BadRequest(ErrorCode.ElementNotFound, "Email вже зареєстровано");
                case SignUpStatus.UsernameExists: return BadRequest(ErrorCode.ElementNotFound, "Такий користувач вже зареєстрований");
                case SignUpStatus.Failed: return BadRequest(ErrorCode.ElementNotFound, "Помилка реєстрації");
                case SignUpStatus.SurnameIsNull: return BadRequest(ErrorCode.InvalidParameters, "Не вказано прізвище");
                default:
                    return BadRequest(ErrorCode.InvalidParameters, "Невірний логін чи пароль");
            }
        }

        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream ChangePasswordJson(ChangePasswordRequest newPasswordRequest)
        {

            if (!authorized) return Unauthorized(uacode, uamess);

            var user = CurrentLoggedUser.GetLoggedUser();

            if (user != null)
            {
                // A city or street id of -1 is turned back into null before the user is saved with
                // the new password.
                user.city_id = user.city_id == -1 ? null : user.city_id;
                user.street_id = user.street_id == -1 ? null : user.street_id;
                if (string.IsNullOrEmpty(newPasswordRequest.oldpassword)) return BadRequest(ErrorCode.InvalidParameters, "Desired Old Password");
                var oldpassword = user.password;
                // Only the old password is trimmed before it is compared with the stored hash,
                // while the new password is used as typed.
                newPasswordRequest.oldpassword = newPasswordRequest.oldpassword.Trim();
                if (!new BLL.Core.Password(newPasswordRequest.oldpassword).Matches(user.password)) return BadRequest(ErrorCode.InvalidParameters, "Invalid Old Password");

                if (string.IsNullOrEmpty(newPasswordRequest.newpassword)) return BadRequest(ErrorCode.InvalidParameters, "Desired Password");
                if (newPasswordRequest.newpassword.Length < 6) return BadRequest(ErrorCode.InvalidParameters, "Desired Password (Less Than 6 Characters)");

                // Success is detected by comparing the stored password before and after
                // SetNewPassword, and an unchanged value is reported as a failed operation.
                user = CurrentLoggedUser.SetNewPassword(user, newPasswordRequest.newpassword);
                if (user.password == oldpassword) return BadRequest(ErrorCode.OperationFailed, "Password not changed, operation failed");

                var profile = GetApiUser(user);

                return Success(profile, ResponseType.Json);
            }
            else
            {
                return BadRequest(ErrorCode.InvalidParameters, "Not Logged In");
            }
        }
        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream ForgotPasswordJson(ForgotPasswordRequest forgotPasswordRequest)
        {
            if (string.IsNullOrEmpty(forgotPasswordRequest.Email)) return BadRequest(ErrorCode.InvalidParameters, "Desired Email");
            if (!Utils.IsValidEmail(forgotPasswordRequest.Email)) return BadRequest(ErrorCode.InvalidParameters, "Invalid Email Address");

            var userHelper = new UserHelper(this.unitOfWork);

            var user = userHelper.GetUserByEmail(forgotPasswordRequest.Email);

            if (user == null) return BadRequest(ErrorCode.ElementNotFound, "Email not found");

            // The new password is a nine-digit number, drawn from 100000000 up to but not
            // including 999999999.
            var newpass = NextSecureNumber(100000000, 999999999).ToString();

            AppConfigHelper app_config = new AppConfigHelper(this.unitOfWork);
            var salt = app_config.getsalt();

            BLL.Core.Password pass = new BLL.Core.Password(newpass);

            // Both the hash and the sid are replaced, and the sid is derived from the email, the
            // plain new password and the configured salt.
            user.password = pass.Hash;
            user.sid = pass.getsid(user.email, newpass, salt);

            this.unitOfWork.clientsRepository.Update(user,false);
            // The change is committed before the email is sent, so the new password stays in force
            // even if delivery fails.
            this.unitOfWork.Commit();

            bool good = false;
            string messerr = "";
            SendEmail.Send("Відновлення паролю", "Новий пароль - " + newpass, user.email, false, ref good, ref messerr);

            var resmess = "Пароль змінено";
            int coderes = 200;
            // A failed send still returns Success, but with code 300 and the mail error appended
            // to the message.
            if (!good)
            {
                resmess = resmess + ", но "+ messerr;
                coderes = 300;
            }
            var messages = new MessageResponse()
            {
                code = coderes,
                message = resmess
            };

            return Success(messages, ResponseType.Json);
        }

        /// <summary>
        /// Draws four random bytes as an unsigned integer and reduces it modulo the range. For
        /// example, 1000000000 % 899999999 = 100000001, which gives 200000001 when the minimum is
        /// 100000000, so maxValue itself is never returned.
        /// </summary>
        private static int NextSecureNumber(int minValue, int maxValue)
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                rng.GetBytes(bytes);
                var range = (uint)(maxValue - minValue);
                return minValue + (int)(BitConverter.ToUInt32(bytes, 0) % range);
            }
        }
        #endregion

        #region Check Email/Phone

        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream CheckEmailJson(CheckEmailRequest checkEmailRequest)
        {
            if (string.IsNullOrEmpty(checkEmailRequest.email)) return BadRequest(ErrorCode.InvalidParameters, "Desired Email");
            if (!Utils.IsValidEmail(checkEmailRequest.email)) return BadRequest(ErrorCode.InvalidParameters, "Invalid Email Address");

            var userHelper = new UserHelper(this.unitOfWork);

            var user = userHelper.GetUserByEmail(checkEmailRequest.email);

            // Both outcomes return code 200, and only the message text says whether the email is
            // taken.
            if (user == null)
            {
                var messages = new MessageResponse()
                {
                    code = 200,
                    message = "Email not found"
                };
                return Success(messages, ResponseType.Json);
            }
            else
            {
                var messages = new MessageResponse()
                {
                    code = 200,
                    message = "Email in use"
                };
                return Success(messages, ResponseType.Json);
            }
        }

        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream CheckPhoneJson(CheckPhoneRequest checkPhoneRequest)
        {
            BLL.Core.Logger.TraceLogST("start check phone");
            if (string.IsNullOrEmpty(checkPhoneRequest.phone)) return BadRequest(ErrorCode.InvalidParameters, "Desired Phone");

            BLL.Core.Logger.TraceLogST("start check phone - "+ checkPhoneRequest?.phone);
            var userHelper = new UserHelper(this.unitOfWork);
            var app_config = new AppConfigHelper(this.unitOfWork);
            var config = app_config.getappconfig();
            var user = userHelper.GetUserByPhone(checkPhoneRequest.phone);
            
            var curru = CurrentLoggedUser.GetLoggedUser();
            // Id 0 is used when nobody is logged in, so the match against the caller's own account
            // only excludes a real logged-in user.
            int notthisphone = curru!=null ? curru.id : 0;
            BLL.Core.Logger.TraceLogST("continue check phone");
            // A phone counts as in use only when a user has it, login by phone is enabled in the
            // app config, and that user is not the caller.
            if (user != null && config.login_by_phone.GetValueOrDefault() > 0 && user.id!= notthisphone)
            {
                var messages = new MessageResponse()
                {
                    code = 200,
                    message = "Phone in use"
                };
                return Success(messages, ResponseType.Json);
            }
            else
            {
                var messages = new MessageResponse()
                {
                    code = 200,
                    message = "Phone not found"
                };
                return Success(messages, ResponseType.Json);
            }

        }
        #endregion

        #region Profile

        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream GetMyProfileJson()
        {

            if (!authorized) return Unauthorized(uacode, uamess);

            // AutoMapper builds the response from the logged-in user.
            var profileResponse = Mapper.Map<ProfileResponse>(CurrentLoggedUser.GetLoggedUser());
            return Success(profileResponse, ResponseType.Json);

        }

        [SwaggerWcfTag("Authentication")]
        public System.IO.Stream UpdateMyProfileJson(ProfileRequest profile)
        {
            if (!authorized) return Unauthorized(uacode, uamess);
            // Applies a partial update, copying only the fields the request sets to non-null
            // values.
            var userModel = CurrentLoggedUser.GetLoggedUser();

            BLL.Core.Logger.TraceLogST("step - 1");
            if (profile.surname != null)
                userModel.surname = profile.surname;

            if (profile.name != null)
                userModel.name= profile.name;

            if (profile.city_id != null)
                userModel.city_id = profile.city_id;

            if (profile.tel != null)
                userModel.tel = profile.tel;

            if (profile.mobtel != null)
            {
                userModel.mobtel = profile.mobtel;

                // A number starting with "380" loses its first two characters, so "380XXXXXXXXX"
                // is stored as "0XXXXXXXXX".
                if (userModel.mobtel.Trim().StartsWith("380"))
                    userModel.mobtel = userModel.mobtel.Remove(0, 2);

            }

            if (profile.type != null)
                userModel.type = profile.type;

            if (profile.address != null)
                userModel.address = profile.address;

            if (profile.street_id != null)
                userModel.street_id = profile.street_id;

            if (profile.gender != null)
                userModel.gender = profile.gender;

            if (profile.house != null)
                userModel.house = profile.house;

            if (profile.flat != null)
                userModel.flat = profile.flat;

            if (profile.gmlat != null)
                userModel.gmlat = profile.gmlat;

            if (profile.gmlng != null)
                userModel.gmlng = profile.gmlng;

            if (profile.birthday != null)
            {
                // Convert.ToDateTime parses with the current culture. If parsing fails, the error
                // is logged and the stored birthday is left unchanged.
                try
                {
                    userModel.birthday = Convert.ToDateTime(profile.birthday);
                }
                catch (Exception err)
                {
                    BLL.Core.Logger.TraceLogST(profile.birthday);
                    BLL.Core.Logger.TraceLogST(err.ToString());
                    profile.birthday = null;
                }
            }

            if (profile.type_id != null)
                userModel.type_id = profile.type_id;

            if (profile.category_id != null)
                userModel.category_id = profile.category_id;

            if (profile.door_code != null)
                userModel.door_code = profile.door_code;

            if (profile.entrance != null)
                userModel.entrance = profile.entrance;

            if (profile.block != null)
                userModel.block = profile.block;

            // Negative ids clear the stored city or street, and these checks run after the copy
            // above, so a value of -1 ends up as null.
            if (profile.city_id < 0) userModel.city_id = null;

            if (profile.street_id < 0) userModel.street_id = null;

            // When both ids are negative, the address is assigned from the request even when it is
            // null, unlike the guarded copy above.
            if (profile.city_id < 0 && profile.street_id < 0)
                userModel.address = profile.address;

            BLL.Core.Logger.TraceLogST("step - 2");
            CurrentLoggedUser.UpdateProfile(userModel);

            var profileResponse = Mapper.Map<ProfileResponse>(userModel);
            // The email is set on the response explicitly after mapping.
            profileResponse.email = userModel.email;

            BLL.Core.Logger.TraceLogST("step - 3");
            return Success(profileResponse, ResponseType.Json);
        }

        #endregion
        /// <summary>
        /// HTML body of the confirmation email, filled by string.Format in SignUp and
        /// ChangeEmailJson with placeholders {0} to {5}.
        /// </summary>
        private static string tbody = @"
<table border=""0"" width=""100%"" cellpadding=""0"" cellspacing=""0"" bgcolor=""E3E7EB"">
    <tbody>
        <tr><td height=""1"" bgcolor=""CDD0D4""></td></tr>
        <tr>
            <td align=""center"">
                {0} {1}
            </td>
        </tr>
        <tr><td height=""2""></td></tr>
        <tr>
            <td align=""center"">
                Вам необхiдно пiдтвердити облiковий запис в системi {2}
            </td>
        </tr>
        <tr><td height=""2""></td></tr>
        <tr>
            <td align=""center"">
                Для цього перейдiть до <a href=""{3}"">посилання</a>
            </td>
        </tr>
        <tr><td height=""2""></td></tr>
        <tr>
            <td align=""center"">
                або скопiюйте у адресну строку браузера наступне:
            </td>
        </tr>
        <tr><td height=""2""></td></tr>
        <tr>
            <td align=""center"">
                {4}
            </td>
        </tr>
        <tr><td height=""2""></td></tr>
        <tr>
            <td align=""center"">
                та перейдiть на сторiнку пiдтвердження.
            </td>
        </tr>
        <tr><td height=""2""></td></tr>
        <tr><td height=""2""></td></tr>
        <tr><td height=""2""></td></tr>
        <tr>
            <td align=""center"">
                <h3>Пiдтвердження буде вiдкрито до {5}.</h3>
            </td>
        </tr>
        <tr><td height=""40""></td></tr>
    </tbody>
</table>
";
    }
}
