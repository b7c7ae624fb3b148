/*
 * Serves the contact-center endpoints: SMS-based registration, verification and password reset or
 * change; filing citizen appeals; reading a user's appeals, their images and results; scores,
 * comments and reviews; and aggregated statistics. Most endpoints check the inherited authorized
 * flag first. They then read or write either directly through unitOfWork repositories or through
 * Contact_centerHelper, which is built on that same unit of work. Entities are mapped to API
 * models with AutoMapper, and every outcome is wrapped by Success, BadRequest or Unauthorized into
 * a Stream. The SMS flows depend on call order: a request call stores a six-digit code on the
 * client row and texts it, and a later confirm call must present that code, which is then cleared.
 * Underscore-prefixed methods return plain values instead of a Stream.
 */
using AutoMapper;
using CityServer.API.Core;
using CityServer.API.Models;
using CityServer.API.Services.Requests;
using CityServer.BLL.Core;
using CityServer.DAL;
using CityServer.DAL.Code;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using CityServer.DAL.Helpers;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using SwaggerWcf.Attributes;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel.Channels;
using System.ServiceModel.Web;


namespace CityServer.API.Services
{
    [SwaggerWcf("/Services/ContactCenter")]
    public class ContactCenter : BaseService, IContactCenter
    {
        /// <summary>
        /// Appeal-level data access used by most endpoints. It is constructed with the same
        /// unitOfWork the service uses for its direct repository calls, so both paths work on one
        /// unit of work.
        /// </summary>
        private Contact_centerHelper cchelper;

        /// <summary>
        /// Base of the public image URLs that GetImagesById builds. The gallery path and file name
        /// are appended to it, as in base + "/images/gallery/{folder}/before/{name}".
        /// </summary>
        private const string api_base_domain = "https://api.cityportal.example";


        /// <summary>
        /// The base constructor runs first, so unitOfWork is already set when the helper is created
        /// from it.
        /// </summary>
        public ContactCenter() : base()
        {
            cchelper = new Contact_centerHelper(unitOfWork);


        }
        /// <summary>
        /// Passes withoutRequest through to the base constructor; the helper is wired exactly as in
        /// the default constructor.
        /// </summary>
        public ContactCenter(bool withoutRequest) : base(withoutRequest)
        {
            cchelper = new Contact_centerHelper(unitOfWork);
        }

      
        /// <summary>
        /// HTML table template for String.Format. {0} and {1} fill the first centred row, {2} is
        /// the appeal number in the "accepted" line, and {3} is the closing signature. Literal
        /// braces could not be added without escaping them as {{ }}.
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
                Ваше звернення №{2} прийнято в роботу
            </td>
        </tr>
        <tr><td height=""2""></td></tr>
        <tr><td height=""2""></td></tr>
        <tr><td height=""2""></td></tr>
        <tr>
            <td align=""center"">
                <h3>З повагою {3}.</h3>
            </td>
        </tr>
        <tr><td height=""40""></td></tr>
    </tbody>
</table>
";

        /// <summary>
        /// Returns the number of appeals for the logged-in user. The authorization check must come
        /// first because the count reads CurrentLoggedUser.UserId.Value.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetCountOfContacts()
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);

            var result = new Count();
            result.count = cchelper.GetCountOfContacts(CurrentLoggedUser.UserId.Value);
            // Every timed response reports the time since the inherited dts, serialized with
            // TimeSpan.ToString (for example "00:00:00.1250000").
            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            return Success(result, ResponseType.Json);
        }

        /// <summary>
        /// Same count as GetCountOfContacts, but without the authorization check, so the caller
        /// must ensure a logged-in user with a set UserId.
        /// </summary>
        public int _getCountOfContacts()
        {
            return cchelper.GetCountOfContacts(CurrentLoggedUser.UserId.Value);
        }
        /// <summary>
        /// Confirms an SMS registration. The client is matched by exact mobtel, so the phone number
        /// must be in the same form that SmsRegister stored.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream VerifySms(SmsUserRequest user)
        {
            var existingUser = unitOfWork.clientsRepository.GetAll()
                .FirstOrDefault(e => e.mobtel == user.PhoneNumber);

            if (existingUser == null)
                return BadRequest(ErrorCode.ElementNotFound, "Користувач не знайдений");

            // from_sms == 0 marks an account that was not created through SMS registration; such
            // an account is refused here as already existing.
            if (existingUser.from_sms == 0)
                return BadRequest(ErrorCode.OperationFailed, "Користувач з таким номером вже існує");

            // An empty stored code never matches, so a client whose code was already used or never
            // issued cannot be verified with an empty VerificationCode.
            if (!string.IsNullOrEmpty(existingUser.sms_verification_code) && user.VerificationCode == existingUser.sms_verification_code)
            {
                // Marking the client verified and clearing the code together makes the code
                // single-use; a second call with the same code falls through to the invalid-code
                // response.
                existingUser.is_sms_verified = 1;
                existingUser.sms_verification_code = null;
                unitOfWork.clientsRepository.Update(existingUser);
                unitOfWork.Commit();

                return Success("Користувач успішно підтверджений.", ResponseType.Json);
            }

            return BadRequest(ErrorCode.OperationFailed, "Недійсний код підтвердження.");
        }

        /// <summary>
        /// Checks a phone and password pair without changing anything. It answers only success or
        /// failure and returns no session or user data.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream VerifyCredentials(SmsUserRequest user)
        {
            var existingUser = unitOfWork.clientsRepository.GetAll()
                  .FirstOrDefault(e => e.mobtel == user.PhoneNumber);

            if (existingUser == null)
                return BadRequest(ErrorCode.ElementNotFound, "Користувач не знайдено");



            // The plain password is wrapped in Password and compared against the stored hash with
            // Matches, so the stored value is never compared as plain text.
            if (new Password(user.Password).Matches(existingUser.password))
                return Success("Користувач успішно перевірено", ResponseType.Json);

            return BadRequest(ErrorCode.OperationFailed, "Недійсні облікові дані");
        }
        /// <summary>
        /// Looks up a client id by phone number for the contact center, rejecting accounts whose
        /// SMS registration is still unconfirmed.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetUserByPhone(GetUserRequest user)
        {

            clients existingUser = new clients();
            try
            {
                if (string.IsNullOrEmpty(user.PhoneNumber))
                {
                    return BadRequest(ErrorCode.ElementNotFound, "Номер телефона обязателен.");
                }

                // Fetch the user by phone number
                existingUser = unitOfWork.clientsRepository.GetAllWhere(e => e.mobtel != null && e.mobtel == user.PhoneNumber).FirstOrDefault();

                if (existingUser == null)
                {
                    return BadRequest(ErrorCode.ElementNotFound, "Юзер не найден.");
                }

                // Check if the user is from sms and not verified
                if (existingUser.from_sms == 1 && existingUser.is_sms_verified == 0)
                {
                    return BadRequest(ErrorCode.ElementNotFound, "Юзер не подтвердил регистрацию.");
                }

            }
            catch (Exception ex)
            {
                // Handle other exceptions
                Console.WriteLine("Ошибка: " + ex.Message);
                // Only the message of the first inner exception is printed, not the full chain.
                if (ex.InnerException != null)
                {
                    Console.WriteLine("Внутреннее исключение: " + ex.InnerException.Message);
                }
                Console.WriteLine("Стек вызовов: " + ex.StackTrace);
                throw; // Re-throw the exception to maintain the exception handling behavior
            }

            // Only the id is exposed in the response, not the rest of the client record.
            return Success(new { id = existingUser.id }, ResponseType.Json);
        }

        /// <summary>
        /// First step of a password change. It issues a fresh code and texts it, and
        /// SmsConfirmChangePasswordJson must then be called with that code.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SmsRequestChangePasswordJson(ChangeSmsPasswordRequest newPasswordRequest)
        {
            var user = unitOfWork.clientsRepository.GetAll().FirstOrDefault(e => e.mobtel == newPasswordRequest.phonenumber);
            if (user != null)
            {

                if (user.mobtel == newPasswordRequest.phonenumber)
                {
                    var vercode = GenerateVerificationCode();

                    // The code is committed before the SMS goes out, so a confirmation that
                    // arrives quickly finds it stored. A second request overwrites the first code.
                    user.sms_verification_code = vercode;
                    unitOfWork.clientsRepository.Update(user, false);
                    unitOfWork.Commit();

                    SmsHelper.SendSmsCode(newPasswordRequest.phonenumber, vercode);

                    return Success(new { message = "Перевірте смс повідомлення для підтвердження зміни паролю" }, ResponseType.Json);
                }

            }

            return BadRequest(ErrorCode.InvalidParameters, "Юзера не авторизовано");
        }
        /// <summary>
        /// First step of a password reset. It follows the same store-then-send order as the change
        /// request, and SmsRequestConfirmResetPasswordJson completes it.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SmsRequestResetPasswordJson(ChangeSmsPasswordRequest newPasswordRequest)
        {
            var user = unitOfWork.clientsRepository.GetAll().FirstOrDefault(e => e.mobtel == newPasswordRequest.phonenumber);
            if (user != null)
            {

                if (user.mobtel != newPasswordRequest.phonenumber)
                {
                    return BadRequest(ErrorCode.InvalidParameters, "Юзера не авторизовано");

                }
                var vercode = GenerateVerificationCode();

                user.sms_verification_code = vercode;
                unitOfWork.clientsRepository.Update(user, false);
                unitOfWork.Commit();
                SmsHelper.SendSmsCode(newPasswordRequest.phonenumber, vercode);
                return Success(new { message = "Перевірте смс повідомлення для підтвердження зміни паролю" }, ResponseType.Json);
            }

            return BadRequest(ErrorCode.InvalidParameters, "Юзера не авторизовано");
        }
        /// <summary>
        /// Completes a reset. The stored SMS code itself becomes the client's new password, and the
        /// client's sid is recomputed.
        /// </summary>
        public Stream SmsRequestConfirmResetPasswordJson(ChangeSmsPasswordRequest newPasswordRequest)
        {
            var existingUser = unitOfWork.clientsRepository.GetAll()
                .FirstOrDefault(e => e.mobtel == newPasswordRequest.phonenumber);

            // Accounts registered by login and password (from_sms other than 1) are turned away
            // before the code is checked, with a message pointing them to the normal login.
            if (existingUser != null && existingUser.from_sms != 1)
            {
                return BadRequest(ErrorCode.OperationFailed, "Цей номер вже зареєстровано в системі , будь ласка, увійдіть в обліковий запис за логіном та паролем");
            }

            if (existingUser == null)
                return BadRequest(ErrorCode.InvalidParameters, "Юзера не авторизовано");

            // The code must be non-empty on the client row and equal to the submitted one. This
            // fails if no reset was requested or the code was already consumed.
            if (string.IsNullOrEmpty(existingUser.sms_verification_code) || newPasswordRequest.verificationcode != existingUser.sms_verification_code)
                return BadRequest(ErrorCode.InvalidParameters, "Невірний код");

            if (existingUser.mobtel != newPasswordRequest.phonenumber)
                return BadRequest(ErrorCode.InvalidParameters, "Юзера не авторизовано");

            // A missing or -1 city or street becomes null, while other ids are kept; for example,
            // city_id -1 is saved as null and city_id 7 stays 7.
            existingUser.city_id = (existingUser.city_id.HasValue && existingUser.city_id != -1) ? existingUser.city_id : null;
            existingUser.street_id = (existingUser.street_id.HasValue && existingUser.street_id != -1) ? existingUser.street_id : null;

            existingUser.password = newPasswordRequest.verificationcode;
            var setting = new AppConfigHelper(unitOfWork);
            var salt = setting.getsalt();
            // The plain-text assignment above is replaced by the hash of the same code, so only
            // the hash is saved, and the code is cleared so it cannot be used again.
            var upsw = new Password(newPasswordRequest.verificationcode);

            // Update the user's password; the code is used up
            existingUser.password = upsw.Hash;
            existingUser.sms_verification_code = null;

            //update session id
            existingUser.sid = upsw.getsid(existingUser.email, newPasswordRequest.verificationcode, salt);

            // Update the user in the database
            unitOfWork.clientsRepository.Update(existingUser, false);
            unitOfWork.Commit();

            return Success(new { message = "Пароль був оновлений для юзера " + existingUser.email }, ResponseType.Json);
        }

        /// <summary>
        /// Completes a password change. It requires the SMS code, the current password and a new
        /// password of at least six characters.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SmsConfirmChangePasswordJson(ChangeSmsPasswordRequest newPasswordRequest)
        {
            var user = unitOfWork.clientsRepository.GetAll().FirstOrDefault(e => e.mobtel == newPasswordRequest.phonenumber);

            // The code check runs only when a client was found; an unknown phone skips it and ends
            // in the not-authorized response at the bottom.
            if (user != null && (string.IsNullOrEmpty(user.sms_verification_code) || newPasswordRequest.verificationcode != user.sms_verification_code))
                return BadRequest(ErrorCode.InvalidParameters, "Невірний код");

            if (user != null && user.mobtel == newPasswordRequest.phonenumber)
            {

                user.city_id = (user.city_id.HasValue && user.city_id != -1) ? user.city_id : null;
                user.street_id = (user.street_id.HasValue && user.street_id != -1) ? user.street_id : null;
                // The old password is required even though the SMS code has already been proven.
                if (string.IsNullOrEmpty(newPasswordRequest.oldpassword))
                    return BadRequest(ErrorCode.InvalidParameters, "Бажаний старий пароль");


                var oldpas = user.password;

                // Only the old password is trimmed before comparison; the new password is stored
                // exactly as sent.
                newPasswordRequest.oldpassword = newPasswordRequest.oldpassword.Trim();
                if (!new Password(newPasswordRequest.oldpassword).Matches(user.password))
                    return BadRequest(ErrorCode.InvalidParameters, "Недійсний старий пароль");

                if (string.IsNullOrEmpty(newPasswordRequest.newpassword))
                    return BadRequest(ErrorCode.InvalidParameters, "Бажаний пароль");

                // Minimum length rule: "abcde" (5) is rejected and "abcdef" (6) is accepted.
                if (newPasswordRequest.newpassword.Length < 6)
                    return BadRequest(ErrorCode.InvalidParameters, "Бажаний пароль (не менше 6 символів)");

                // The code is cleared on the entity before it is handed to SetNewPassword, so the
                // clearing travels with whatever that call saves.
                user.sms_verification_code = null;
                user = CurrentLoggedUser.SetNewPassword(user, newPasswordRequest.newpassword);
                // Success is judged by the stored hash changing; if SetNewPassword leaves the same
                // hash, the change is reported as failed.
                if (user.password == oldpas)
                    return BadRequest(ErrorCode.OperationFailed, "Пароль не змінено, операція не вдалася");

                return Success(new { message = string.Format("Пароль був оновлений для юзера {0}", user.id) }, ResponseType.Json);
            }

            return BadRequest(ErrorCode.InvalidParameters, "Юзера не авторизовано");
        }

        /// <summary>
        /// Normalises a phone number for storage by removing every "+" and, for numbers starting
        /// with the country prefix 380, dropping its first two digits. For example, "+380" followed
        /// by nine digits becomes "0" followed by the same nine digits.
        /// </summary>
        private string SanitizePhoneNumber(string phoneNumber)
        {
            phoneNumber = phoneNumber.Replace("+", "");
            if (phoneNumber.StartsWith("380"))
            {
                phoneNumber = phoneNumber.Substring(2);
            }

            return phoneNumber;
        }

        /// <summary>
        /// Builds a six-digit numeric code from four cryptographically random bytes.
        /// </summary>
        private string GenerateVerificationCode()
        {
            using (var rng = RandomNumberGenerator.Create())
            {
                var bytes = new byte[4];
                rng.GetBytes(bytes);
                // The unsigned value modulo 899999 lies in 0..899998, so the code ranges from
                // 100000 to 999998 and always has six digits; a remainder of 42 yields "100042".
                var value = BitConverter.ToUInt32(bytes, 0) % 899999;
                return (100000 + value).ToString();
            }
        }

        /// <summary>
        /// Registers a client by phone. The client row is created unverified with a code, and
        /// VerifySms with that code completes registration.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SmsRegister(SmsUserRequest user)
        {
            var vercode = GenerateVerificationCode();
            user.IsVerified = false;

            // Matches either the number as sent or its sanitized form, so a client stored as "0…"
            // is found when the caller sends "+380…".
            var existingUser = unitOfWork.clientsRepository.GetAll()
                .FirstOrDefault(e => e.mobtel == user.PhoneNumber || e.mobtel == SanitizePhoneNumber(user.PhoneNumber));

            // An existing but unverified client gets a new code and another SMS instead of a
            // duplicate row; the submitted name, password and address are not applied to it.
            if (existingUser != null && existingUser.is_sms_verified == 0)
            {
                existingUser.sms_verification_code = vercode;
                unitOfWork.clientsRepository.Update(existingUser, false);
                unitOfWork.Commit();

                // This branch texts the number as sent, because sanitizing happens only further
                // down.
                SmsHelper.SendSmsCode(user.PhoneNumber, vercode);
                return Success("Registration successful, verification code sent.", ResponseType.Json);
            }

            if (existingUser != null && existingUser.is_sms_verified == 1)
            {
                return BadRequest(ErrorCode.OperationFailed, "User exist");
            }

            // New rows store the sanitized form in both mobtel and tel, which is the form
            // VerifySms must then be sent.
            user.PhoneNumber = SanitizePhoneNumber(user.PhoneNumber);

            var new_client = new clients()
            {

                name = user.name,
                surname = user.surname,
                middle_name = user.middle_name,
                mobtel = user.PhoneNumber,
                tel = user.PhoneNumber,
                gender = user.gender,
                accept_rules = 1

            };

            // A null address is stored as an empty string; addtel, type, type_id and the zero
            // coordinates are fixed defaults for SMS-created clients.
            new_client.address = user.address ?? string.Empty;
            new_client.addtel = "";
            new_client.type = 0;
            new_client.type_id = 2;

            new_client.check_coord = 0;
            new_client.gmlat = 0;
            new_client.gmlng = 0;
            new_client.datecreate = DateTime.Now;
            new_client.messengers_flags = user.platform;
            // Only the hash of the chosen password is stored.
            new_client.password = new Password(user.Password).Hash;

            // Together these fields mark the row as SMS-created and awaiting verification with
            // vercode; VerifySms looks at exactly these three.
            new_client.sms_verification_code = vercode;
            new_client.from_sms = 1;
            new_client.is_sms_verified = 0;

            new_client.house = user.house;
            new_client.flat = user.flat;
            // Non-positive street or city ids from the request are saved as null.
            new_client.street_id = (user.streetid > 0) ? user.streetid : null;
            new_client.city_id = (user.cityid > 0) ? user.cityid : null;

            // The street must exist before anything is inserted, so an unknown street id leaves no
            // client row and sends no SMS.
            if (new_client.street_id > 0)
            {
                var street = unitOfWork.dir_streetRepository.GetBoth(new_client.street_id.Value);
                if (street == null)
                {
                    return BadRequest(ErrorCode.OperationFailed, "Street not found");
                }
            }

            unitOfWork.clientsRepository.Insert(new_client, false);
            unitOfWork.Commit();

            SmsHelper.SendSmsCode(user.PhoneNumber, vercode);
            return Success("Registration successful, verification code sent.", ResponseType.Json);
        }

        /// <summary>
        /// Emails site feedback to a fixed mailbox. The text starts with a city label and adds the
        /// sender's id, surname and optional email when a user is logged in.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SendFeedback(SendFeedbackRequest request)
        {
            try
            {
                var text = "<strong>Город:</strong><br/>";
                // GetLoggedUser is called again for each field it supplies.
                if (CurrentLoggedUser != null && CurrentLoggedUser.UserId > 0 && CurrentLoggedUser.GetLoggedUser() != null)
                {
                    text += "<strong>Пользователь: </strong>" + CurrentLoggedUser.UserId.ToString() + " - " + CurrentLoggedUser.GetLoggedUser().surname + " " +
                         (!string.IsNullOrEmpty(CurrentLoggedUser.GetLoggedUser().email) ? "(" + CurrentLoggedUser.GetLoggedUser().email + ")" : string.Empty) +
                         "<br/>";
                }
                else
                {
                    text += string.Empty;
                }

                text += "<strong>Текст отзыва:</strong><br/>" + request.text;

                bool result = false;
                string resultText = string.Empty;
                // The send outcome in result and resultText is not inspected, so a failed email
                // still produces the 200 "success" response; only an exception leads to the error
                // branch.
                SendEmail.Send("Поступило предложение/замечание по работе сайта", text, "feedback@cityportal.example", true, ref result, ref resultText);
                var rp = new MessageResponse()
                {
                    code = 200,
                    message = "success"
                };

                return Success(rp, ResponseType.Json);
            }
            catch (Exception ex)
            {
                return BadRequest(ErrorCode.OperationFailed);
            }
        }

        /// <summary>
        /// Lists the logged-in user's appeals and sets a display number on each.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetContacts()
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);

            List<contact_center> ccl = cchelper.GetListCC(CurrentLoggedUser.UserId.Value);
            var result = new ListContact();
            result.list = new List<Contact>();
            foreach (contact_center cc in ccl)
            {
                var cnt = Mapper.Map<Contact>(cc);
                // approved == 1 shows the appeal id as its number, any other non-null value shows
                // the "new appeal" label, and a null approved leaves ccNumber as mapped.
                if (cnt.approved.HasValue && cnt.approved.HasValue)
                {
                    int ccApprovedValue = cnt.approved.GetValueOrDefault(); // если null, вернет 0
                    if (ccApprovedValue == 1)
                        cnt.ccNumber = cnt.id.ToString();
                    else
                        cnt.ccNumber = "Нове звернення";


                }
                result.list.Add(cnt);
            }

            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            return Success(result, ResponseType.Json);
        }


        /// <summary>
        /// Unpaged-by-user listing: a negative page is clamped to 0 and rows is passed unchanged to
        /// GetListCCPg, which receives no user id.
        /// </summary>
        public ListContact _getContacts(int page = -1, int rows = 30)
        {
            if (page < 0) page = 0;

            List<contact_center> ccl = cchelper.GetListCCPg(page, rows);
            var result = new ListContact();
            result.list = new List<Contact>();
            foreach (contact_center cc in ccl)
            {
                var cnt = Mapper.Map<Contact>(cc);
                result.list.Add(cnt);
            }

            return result;
        }

        /// <summary>
        /// Paged list of the logged-in user's appeals, with page and size arriving as strings from
        /// the URL.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetContactsPaged(string page, string size)
        {

            if (!authorized)
                return Unauthorized(uacode, uamess);

            // int.Parse throws on non-numeric or empty input; there is no fallback here.
            int ipage = int.Parse(page);
            int isize = int.Parse(size);

            // The client's page is 1-based and the helper's is 0-based: "1" becomes 0, and "0"
            // becomes -1 and is clamped to 0.
            ipage--;
            if (ipage < 0) ipage = 0;

            List<contact_center> ccl = cchelper.GetListCCPaged(CurrentLoggedUser.UserId.Value, ipage, isize);
            var result = new ListContact();
            result.list = new List<Contact>();
            foreach (contact_center cc in ccl)
            {
                var cnt = Mapper.Map<Contact>(cc);
                result.list.Add(cnt);
            }

            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            return Success(result, ResponseType.Json);

        }


        /// <summary>
        /// Same paging as GetContactsPaged without the authorization check, so it needs a logged-in
        /// user with a set UserId.
        /// </summary>
        public ListContact _getContactsPaged(string page, string size)
        {

            int ipage = int.Parse(page);
            int isize = int.Parse(size);

            ipage--;
            if (ipage < 0) ipage = 0;

            List<contact_center> ccl = cchelper.GetListCCPaged(CurrentLoggedUser.UserId.Value, ipage, isize);
            var result = new ListContact();
            result.list = new List<Contact>();
            foreach (contact_center cc in ccl)
            {
                var cnt = Mapper.Map<Contact>(cc);
                result.list.Add(cnt);
            }

            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            return result;
        }



        /// <summary>
        /// Returns one appeal by id. Int64.Parse throws on a malformed id, and a missing row gives
        /// ElementNotFound.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetContactById(string id)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);

            contact_center cc = cchelper.GetContactById(Int64.Parse(id));
            if (cc != null)
            {
                var cnt = Mapper.Map<Contact>(cc);
                // Nullable numeric fields are replaced with 0 so the JSON carries numbers rather
                // than nulls; for example, a null close_by is sent as 0.
                cnt.position = cnt.position.GetValueOrDefault();
                cnt.from_id = cnt.from_id.GetValueOrDefault();
                cnt.exec_type = cnt.exec_type.GetValueOrDefault();
                cnt.joined_work = cnt.joined_work.GetValueOrDefault();
                cnt.dopcontrol_exec = cnt.dopcontrol_exec.GetValueOrDefault();
                cnt.repeat_id = cnt.repeat_id.GetValueOrDefault();
                cnt.source_kp = cnt.source_kp.GetValueOrDefault();
                cnt.source_user = cnt.source_user.GetValueOrDefault();
                cnt.close_by = cnt.close_by.GetValueOrDefault();
                cnt.creator_user_id = cnt.creator_user_id.GetValueOrDefault();
                cnt.dopcontrol = cnt.dopcontrol.GetValueOrDefault();
                cnt.dopcontrol_approve = cnt.dopcontrol_approve.GetValueOrDefault();
                cnt.dopcontrol_approved_by = cnt.dopcontrol_approved_by.GetValueOrDefault();
                cnt.dopcontrol_kp_exec = cnt.dopcontrol_kp_exec.GetValueOrDefault();
                cnt.entrance = cnt.entrance.GetValueOrDefault();

                cnt.exec_type = cnt.exec_type.GetValueOrDefault();
                cnt.exec_id = cnt.exec_id.GetValueOrDefault();
                // City and street fall back to -1 rather than 0, which is the same marker that the
                // password flows turn back into null.
                cnt.city_id = cnt.city_id.GetValueOrDefault(-1);
                cnt.street_id = cnt.street_id.GetValueOrDefault(-1);
                var elapsedtime = DateTime.Now - dts;
                cnt.elapsedtime = elapsedtime.ToString();
                return Success(cnt, ResponseType.Json);

            }
            else
                return BadRequest(ErrorCode.ElementNotFound);

        }


        /// <summary>
        /// Plain-object version of GetContactById without the zero and -1 defaults; it returns null
        /// when the appeal does not exist.
        /// </summary>
        public Contact _getContactById(long id)
        {
            contact_center cc = cchelper.GetContactById(id);
            if (cc != null)
            {
                return Mapper.Map<Contact>(cc);
            }
            else
                return null;
        }




        /// <summary>
        /// Deletes one of the caller's own appeals.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream DeleteContactById(string id)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);

            contact_center cc = cchelper.GetContactById(Int64.Parse(id));
            // An appeal owned by someone else gets the same ElementNotFound answer as one that
            // does not exist.
            if (cc != null && cc.client_id == CurrentLoggedUser.UserId)
            {
                bool delres = cchelper.DeleteContact(cc);
                if (delres)
                {
                    return Success(200, ResponseType.Json);
                }
                else
                    return BadRequest(ErrorCode.OperationFailed);
            }
            else
                return BadRequest(ErrorCode.ElementNotFound);


        }

        /// <summary>
        /// Files a new appeal for the logged-in user. It fills missing values from the user's
        /// profile and from defaults, derives deadlines from the cause's regulation, may route the
        /// appeal to an executor, geocodes the address, saves the appeal, and then notifies the
        /// user by SMS and email.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SetNewContact(Contact source)
        {
            // The request is logged as JSON before mapping; any failure while serialising or
            // logging is swallowed so it cannot block the appeal.
            try
            {
                var ss = JsonConvert.SerializeObject(source);
                Logger.TraceLogST("Request " + requestnumber + ": SetNewContact(source)");
                Logger.TraceLogST(ss);
            }
            catch
            {
            }



            // cl is read from CurrentLoggedUser without an authorization check here, and the
            // defaults below dereference it.
            contact_center cc = Mapper.Map<contact_center>(source);
            if (cc != null)
            {
                DateTime dtn = DateTime.Now;
                clients cl = CurrentLoggedUser.GetLoggedUser();

                sbyte approved = 0;
                // The appeal is attributed to the logged-in user unless the request already names
                // a client.
                if (!cc.client_id.HasValue)
                    cc.client_id = cl.id;
                cc.token_id = 1;


                string scity = "";
                // A missing or zero city falls back to the user's city. A positive city supplies
                // the Ukrainian name for geocoding, and anything else stores null with the "other
                // city" label.
                if (!cc.city_id.HasValue || cc.city_id == 0)
                    cc.city_id = cl.city_id;
                if (cc.city_id.HasValue && cc.city_id > 0)
                {
                    dir_city cit = unitOfWork.dir_cityRepository.GetBoth(cc.city_id.Value);
                    if (cit != null)
                    {
                        scity = " " + cit.name_ukr;
                    }
                }
                else
                {
                    cc.city_id = null;
                    scity = "Інше місто";
                }

                // A single timestamp dtn feeds every default date, so date, create_date,
                // begin_date and recive_date all agree when none were sent.
                if (!cc.date.HasValue)
                    cc.date = dtn;
                // time is always set from the current clock, even when the request supplied its
                // own date.
                cc.time = new TimeSpan(dtn.Hour, dtn.Minute, dtn.Second);

                if (!cc.create_date.HasValue)
                    cc.create_date = dtn;
                // begin_date falls back to create_date rather than to now, which keeps it in line
                // with a client-supplied creation date.
                if (!cc.begin_date.HasValue)
                    cc.begin_date = cc.create_date;
                if (!cc.recive_date.HasValue)
                    cc.recive_date = cc.date;
                if (!cc.perfomed.HasValue)
                    cc.perfomed = 0;

                if (!cc.is_critical.HasValue)
                    cc.is_critical = 0;

                // New appeals are public unless the request says otherwise.
                if (!cc.is_public.HasValue)
                    cc.is_public = 1;

                if (string.IsNullOrEmpty(cc.note))
                    cc.note = "Звернення";

                // With no street in the request, the user's street is used, along with the user's
                // house and flat where those are empty.
                if (!cc.street_id.HasValue)
                {
                    cc.street_id = cl.street_id;
                    if (string.IsNullOrEmpty(cc.house))
                        cc.house = cl.house;
                    if (string.IsNullOrEmpty(cc.flat))
                        cc.flat = cl.flat;
                }

                string sstreet = "";
                // A positive street id is resolved with its street type: address gets the full
                // type name plus the street name, and sstreet gets the short Ukrainian form used
                // for geocoding.
                if (cc.street_id.HasValue && cc.street_id.HasValue)
                {
                    if (cc.street_id.Value > 0)
                    {
                        dir_street st = unitOfWork.dir_streetRepository.GetBoth(cc.street_id.Value);
                        if (st != null && st.type.HasValue && st.type.HasValue)
                        {
                            dir_street_type sttype = unitOfWork.dir_street_typeRepository.GetBoth(st.type.Value);
                            if (sttype != null)
                            {
                                cc.address = sttype.name_full + " " + st.name;
                                sstreet = sttype.name_short_ukr + " " + st.name_ukr;
                            }
                        }
                    }
                    else
                    {
                        // A zero or negative street id is cleared and the address is kept as sent,
                        // or set to an empty string.
                        cc.street_id = null;
                        cc.address = cc.address ?? "";
                    }
                }

                // idexec and scode stay 0 and empty unless the cause supplies an executor and a
                // code.
                int idexec = 0;
                string scode = "";
                if (cc.cause_id.HasValue && cc.cause_id.HasValue)
                {
                    dir_cc_cause ccc = unitOfWork.dir_cc_causeRepository.GetBoth(cc.cause_id.Value);

                    if (ccc != null && ccc.reglament_id.HasValue && ccc.reglament_id.HasValue)
                    {
                        dir_reglament reg = unitOfWork.dir_reglamentRepository.GetBoth(ccc.reglament_id.Value);
                        if (reg != null && reg.time.HasValue)
                        {
                            // The deadline is begin_date plus the regulation hours. For example,
                            // 10:30 on day one plus 72 hours gives a target at 10:30 on day four,
                            // a plan_date of that day, and a plan_time of 10:30:00.
                            var corrtime = cc.begin_date.Value.AddHours(reg.time.Value);

                            // When the "is_mariupol" setting is 1, all regulation-derived deadline
                            // fields are left null.
                            cc.target_date = (ConfigHelper.Get<int>("is_mariupol", 0) == 1) ? (DateTime?)null : corrtime;
                            cc.plan_date = (ConfigHelper.Get<int>("is_mariupol", 0) == 1) ? (DateTime?)null : corrtime.Date;
                            cc.plan_time = (ConfigHelper.Get<int>("is_mariupol", 0) == 1) ? (TimeSpan?)null : new TimeSpan(corrtime.Hour, corrtime.Minute, 0);
                            cc.reglament = (ConfigHelper.Get<int>("is_mariupol", 0) == 1) ? (int?)null : reg.time;
                        }
                    }
                    if (ccc != null && ccc.exec.HasValue && ccc.exec.HasValue)
                    {
                        idexec = ccc.exec.Value;
                    }
                    if (ccc != null && !string.IsNullOrEmpty(ccc.code))
                        scode = ccc.code;
                }


                // Routing needs the "send_to_exec" setting (default 1), an executor from the
                // cause, and a house number. It first tries the unit serving that address and, if
                // none is found, a unit chosen by cause alone.
                if (ConfigHelper.Get<int>("send_to_exec", 1) == 1 && idexec > 0 && !string.IsNullOrEmpty(cc.house))
                {
                    int addkpid = cchelper.getkpidfromaddress(cc.street_id.GetValueOrDefault(), cc.house, idexec);
                    if (addkpid > 0)
                    {
                        approved = 1;
                        cc.exec_id = addkpid;
                    }
                    else
                    {
                        // Only this fallback also sets execs and clears user; the address-based
                        // match sets exec_id alone.
                        addkpid = cchelper.getkpidbycause(idexec);
                        if (addkpid > 0)
                        {
                            approved = 1;
                            cc.exec_id = addkpid;
                            // execs wraps the id in underscores, so unit 15 is stored as "_15_".
                            cc.execs = string.Format("_{0}_", addkpid);
                            cc.user = "";
                        }
                    }
                }

                //geocoding

                if (!string.IsNullOrEmpty(scity) && !string.IsNullOrEmpty(sstreet) &&
                    (!cc.lat.HasValue || !cc.lng.HasValue))
                {
                    // Runs only when both place strings are non-empty and a coordinate is missing;
                    // the first element of the returned array is taken as latitude and the second
                    // as longitude.
                    double[] cords = UserHelper.GetGeoCoords(scity + ", " + sstreet + ", " + cc.house);
                    cc.lat = cords[0];
                    cc.lng = cords[1];
                    Logger.TraceLogST("geocode " + scity + ", " + sstreet + ", " + cc.house);
                }



                // These assignments come after the defaulting above and override any request
                // values for the same fields. approved is 1 only if routing found a unit.
                cc.approved = approved;
                cc.type_id = 1;
                cc.source_id = cchelper.getsourceid(1);
                cc.subject_id = 1;
                cc.token_id = 1;
                cc.read = 0;
                cc.strategic = 0;

                cc.dopcontrol = 0;
                cc.dopcontrol_approve = 0;
                cc.dopcontrol_offer = 0;
                // is_critical is forced to 0 here, which replaces the value kept from the request
                // earlier.
                cc.is_critical = 0;
                cc.blocked = 0;
                // A GUID without dashes (32 hex characters) names the appeal's image folder;
                // GetImagesById and GetListImagesById later resolve the folder from this field.
                cc.temp_folder = Guid.NewGuid().ToString().Replace("-", "");

                // Only a positive id counts as saved. Notifications are sent after the save, so a
                // failed save never texts or emails the user.
                var id = cchelper.SetNewContact(cc);
                if (id > 0)
                {

                    string login = ConfigHelper.Get<string>("infobip_login", string.Empty);
                    string pass = ConfigHelper.Get<string>("infobip_pass", string.Empty);


                    // The SMS goes out only when the user has a mobile number and SMS credentials
                    // are configured. The "sms_Service" setting selects the sender.
                    if (!string.IsNullOrEmpty(cl.mobtel) && !string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(pass))
                    {
                        // With "is_krivrog" set to 1, the text is a personal greeting (gender 2
                        // selects the form addressed to a woman) with the registration number;
                        // otherwise it is the plain "accepted" text.
                        string msg = ConfigHelper.Get<int>("is_krivrog", 0) != 1 ? String.Format(@"Ваше звернення №{0} прийнято в роботу", cc.id) : $"{((cl.gender == 2) ? "Шановна пані" : "Шановний пане")} {cl.name}, Вашу заявку зареєстровано за номером №{cc.id}";

                        SmsSender.Send(ConfigHelper.Get<int>("sms_Service", 0), login, pass, cl.mobtel, msg, cc.id);
                    }

                    if (!string.IsNullOrEmpty(cl.email))
                    {
                        bool sendres = false;
                        string resultText = "";

                        // The email mirrors the SMS variant choice and appends the "kc_domain"
                        // link on a new line; the send result is not checked.
                        var msg_new = ConfigHelper.Get<int>("is_krivrog", 0) == 0 ? String.Format(@"Ваше звернення №{0} прийнято в роботу", cc.id) :
                            String.Format(@"Ваша заявка №{0} прийнята в роботу", cc.id);
                        msg_new += "<br/>" + ConfigHelper.Get<string>("kc_domain", "https://kc.cityportal.example");

                        SendEmail.Send(ConfigHelper.Get<int>("is_krivrog", 0) == 0 ? "Ваше звернення прийнято в роботу" : "Ваша заявка прийнята в роботу", msg_new, cl.email, true, ref sendres, ref resultText);
                    }
                    var result = new LongId();
                    result.id = id;
                    var elapsedtime = DateTime.Now - dts;
                    result.elapsedtime = elapsedtime.ToString();
                    return Success(result, ResponseType.Json);

                }
                else
                {
                    return BadRequest(ErrorCode.OperationFailed);
                }
            }
            else
                return BadRequest(ErrorCode.ElementNotFound);
        }

        /// <summary>
        /// Attaches one base64-encoded image to an appeal. The response always carries an id, which
        /// is -1 when saving failed.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SetNewImage(RawImageRequest source)
        {
            // Base64 decoding happens before the try block, so a malformed string is not turned
            // into the -1 result.
            var fs = new MemoryStream(Convert.FromBase64String(source.ContentBase64));
            Logger.TraceLogST("Request " + requestnumber + ": SetNewImage contactId=" + source.parentid + ", file='" + source.FileName + "', len=" + fs.Length);
            var result = new LongId();
            result.id = -1;

            try
            {
                string filename;
                var id = cchelper.UpdateImage(fs, source.FileName, source.parentid, out filename);
                // Any exception from UpdateImage is logged and leaves result.id at -1 while the
                // response is still Success.
                result.id = id;
            }
            catch (Exception ex)
            {
                Logger.TraceLogST("Request " + requestnumber + ": Exception " + ex);
            }

            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            return Success(result, ResponseType.Json);
        }

        /// <summary>
        /// Maps the request to the internal criteria model; xanalizepc fills the passed result
        /// object in place rather than returning one.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetStatistics(StatisticsRequest request)
        {
            var modelCV = Mapper.Map<StatisticsRequestCV>(request);
            var result = new StatisticSQLCModel();

            cchelper.xanalizepc(modelCV.culture, result, modelCV.city_id, modelCV.datefrom, modelCV.dateto);

            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            return Success(result, ResponseType.Json);
        }

        /// <summary>
        /// District statistics are produced only when the mapped request has incity set; otherwise
        /// the call fails with OperationFailed.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetStatisticsDS(StatisticsRequest request)
        {
            var modelCV = Mapper.Map<StatisticsRequestCV>(request);

            if (modelCV.incity)
            {
                var result = new StatisticSQLModel();
                cchelper.xanalizepcd(modelCV.culture, result, modelCV.city_id, modelCV.distr_id, modelCV.datefrom, modelCV.dateto);

                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
            else
                return BadRequest(ErrorCode.OperationFailed);
        }



        /// <summary>
        /// Lists an appeal's "before" and "after" images as public URLs. Only files that exist on
        /// disk are included.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetImagesById(string id)
        {
            Logger.TraceLogST("-------- !!!!!!!!!!!!!!!!! -------------------");
            var ccid = Int64.Parse(id);

            var appeal = unitOfWork.contact_centerRepository.GetBoth(ccid);
            // The folder comes from the appeal's temp_folder, and "0" is used when the appeal or
            // its folder is missing; this value also becomes part of each URL.
            if (appeal != null && !string.IsNullOrEmpty(appeal.temp_folder))
                id = appeal.temp_folder;
            else
                id = "0";


            var result = new RawImagesList();
            result.parentid = ccid;

            Logger.TraceLogST("-------- !!!!!!!!!!!!!!!!! ------------------- " + id);
            var img_folder_name = MiscHelper.getimg_folder_name(id, "before");

            Logger.TraceLogST("-------- !!!!!!!!!!!!!!!!! ------------------- ! --- " + img_folder_name);


            // File names come from the helper's database list, not from a directory listing, and
            // each is checked against the disk below.
            var names = cchelper.GetImageList(ccid, "");



            //подготовка ссылки на картинки
            var asettings = new AppConfigHelper(unitOfWork);
            // URLs are built from api_base_domain rather than from this configuration.
            var appcfg = asettings.getappconfig();

            var imgsrcdomain = api_base_domain;

            Logger.TraceLogST("-------- " + img_folder_name);
            try
            {

                //особые (до)
                if (names != null && names.Length > 0)
                {
                    // A before-image is listed as soon as its file exists; its bytes are read
                    // fully but not attached to the response.
                    foreach (var item in names)
                    {
                        var filename = Path.Combine(img_folder_name, item);
                        if (File.Exists(filename))
                        {
                            var ri = new RawImage()
                            {
                                FileUrl = imgsrcdomain + "/images/gallery/" + id + "/before/" + item,
                                FileName = item,
                                TypeName = "before"
                            };
                            Logger.TraceLogST("ImagePrepared " + JsonConvert.SerializeObject(ri));

                            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                            int Length = (int)fs.Length;
                            byte[] buffer = new byte[Length];
                            fs.Read(buffer, 0, Length);
                            fs.Close();

                            result.list.Add(ri);
                        }
                    }
                    // count is set after each section, so it ends as the total of both lists.
                    result.count = result.list.Count;

                }

                //особые (после)
                img_folder_name = MiscHelper.getimg_folder_name(id, "after");
                // The same reference is switched to the "after" folder and its own name list.
                names = cchelper.GetImageListAfter(ccid, "");



                if (names != null && names.Length > 0)
                {
                    for (int i = 0; i < names.Length; i++)
                    {
                        var filename = Path.Combine(img_folder_name, names[i]);
                        if (System.IO.File.Exists(filename))
                        {
                            var ri = new RawImage()
                            {
                                FileUrl = imgsrcdomain + "/images/gallery/" + id + "/after/" + names[i],
                                FileName = names[i],
                                TypeName = "after"

                            };
                            // After-images are decoded, scaled to fit within 1280 by 1280 and
                            // re-encoded as PNG; an image is listed only when Resize returns a
                            // result.
                            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                            var img = MiscHelper.GetImage(fs);
                            fs.Close();
                            System.IO.MemoryStream ms = new System.IO.MemoryStream();
                            var img2 = MiscHelper.Resize(img, 1280, 1280);
                            img.Dispose();
                            // The resized image is disposed once it has been written to the memory
                            // stream; the original was already disposed above.
                            if (img2 != null)
                            {
                                img2.Save(ms, ImageFormat.Png);
                                img2.Dispose();

                                int Length = (int)ms.Length;
                                byte[] buffer = new byte[Length];
                                ms.Read(buffer, 0, Length);

                                result.list.Add(ri);
                            }
                            // Closing the memory stream may not fail the request, so its errors
                            // are ignored.
                            try
                            {
                                ms.Close();
                            }
                            catch
                            {
                            }
                        }
                    }
                    result.count = result.list.Count;
                }



            }
            catch (Exception ex)
            {
                // An exception stops processing of the rest of the images, but the entries
                // collected so far are still returned as Success.
                Console.WriteLine(ex);
                Logger.TraceLogST("-------- Exception --- " + ex?.ToString());
                Logger.TraceLogST("-------- Exception 2--- " + ex.InnerException?.ToString());
                Logger.TraceLogST("-------- Exception 3--- " + ex.Message);
                Logger.TraceLogST("-------- Exception 4--- " + ex.InnerException?.Message); 
            }

            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            return Success(result, ResponseType.Json);
        }



        /// <summary>
        /// Returns the appeal's result text, keyed by the parsed id.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetCCResultById(string id)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);

            var ccid = Int64.Parse(id);
            var result = cchelper.getccresult(ccid);
            LLine line = new LLine() { id = ccid, text = result };
            var elapsedtime = DateTime.Now - dts;
            line.elapsedtime = elapsedtime.ToString();
            return Success(line, ResponseType.Json);
        }

        /// <summary>
        /// Same lookup without authorization or timing; Int64.Parse throws on a malformed id.
        /// </summary>
        public string _getCCResultById(string id)
        {

            var ccid = Int64.Parse(id);
            return cchelper.getccresult(ccid);
        }

        /// <summary>
        /// Returns the caller's score and comment for an appeal.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetCCCommentAndScore(string id)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);
            if (id == null)
                return BadRequest(ErrorCode.InvalidParameters, "ContactID == null");

            long ccid = 0;
            // A malformed id is swallowed and leaves ccid at 0, so the lookup then usually ends in
            // the not-found response.
            try
            {
                ccid = Int64.Parse(id);
            }
            catch
            {
            }

            // The lookup is scoped to the current user, so one user cannot read another's rating
            // through this call.
            var result = cchelper.getscorecomment(ccid, CurrentLoggedUser.UserId.Value);
            if (result == null)
                return BadRequest(ErrorCode.ElementNotFound, "Entity with id=" + id + " Not Found");


            // A missing score is reported as 0.
            var sr = new CSResponse()
            {
                score = result.score ?? 0,
                strcomment = result.comment
            };

            var elapsedtime = DateTime.Now - dts;
            sr.elapsedtime = elapsedtime.ToString();

            return Success(sr, ResponseType.Json);
        }


        /// <summary>
        /// Stores the caller's score for an appeal and returns the id reported by setscore.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SetCCResultScore(ScoreRequest request)
        {
            Logger.TraceLogST("start set score");
            if (!authorized)
                return Unauthorized(uacode, uamess);

            if (!request.cc_id.HasValue)
                return BadRequest(ErrorCode.InvalidParameters, "ContactID == null");

            long id;
            // The comment argument is null here, so this call sets only the score.
            id = cchelper.setscore(request.cc_id.Value, CurrentLoggedUser.UserId.Value, request.score, null);
            var result = new LongId();
            result.id = id;
            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            Logger.TraceLogST("end set score");
            return Success(result, ResponseType.Json);
        }

        /// <summary>
        /// Plain-value variant that returns -1 when cc_id is missing, where the Stream version
        /// would return BadRequest.
        /// </summary>
        public long _setCCResultScore(ScoreRequest request)
        {

            if (!request.cc_id.HasValue)
                return -1;

            return cchelper.setscore(request.cc_id.Value, CurrentLoggedUser.UserId.Value, request.score, null);
        }

        /// <summary>
        /// Stores the caller's comment on an appeal; request.parent_id is passed through to
        /// setcomment unchanged.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SetCCResultComment(CommentRequest request)
        {
            Logger.TraceLogST("start set comment");
            if (!authorized)
                return Unauthorized(uacode, uamess);

            if (!request.cc_id.HasValue)
                return BadRequest(ErrorCode.InvalidParameters, "ContactID == null");

            long id;
            id = cchelper.setcomment(request.cc_id.Value, CurrentLoggedUser.UserId.Value, request.comment, request.parent_id);
            var result = new LongId();
            result.id = id;
            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            Logger.TraceLogST("end set comment");
            return Success(result, ResponseType.Json);
        }


        /// <summary>
        /// Saves review text for an appeal. It is not tied to the current user, since setreview
        /// receives only the appeal id and the text.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SetCCReview(ReviewRequest request)
        {
            Logger.TraceLogST("start set review");
            if (!authorized)
                return Unauthorized(uacode, uamess);

            if (!request.cc_id.HasValue)
                return BadRequest(ErrorCode.InvalidParameters, "ContactID == null");

            long id;

            id = cchelper.setreview(request.cc_id.Value, request.review);

            var result = new LongId();
            result.id = id;
            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            Logger.TraceLogST("end set review");
            return Success(result, ResponseType.Json);
        }


        /// <summary>
        /// Performs the same setreview call as SetCCReview; only the trace messages differ.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SetCCResultReview(ReviewRequest request)
        {
            Logger.TraceLogST("start set res review");
            if (!authorized)
                return Unauthorized(uacode, uamess);

            if (!request.cc_id.HasValue)
                return BadRequest(ErrorCode.InvalidParameters, "ContactID == null");

            long id;

            id = cchelper.setreview(request.cc_id.Value, request.review);

            var result = new LongId();
            result.id = id;
            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            Logger.TraceLogST("end set res review");
            return Success(result, ResponseType.Json);
        }
        /// <summary>
        /// Returns the review text for an appeal; a malformed id is swallowed and the lookup runs
        /// with 0.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetCCReview(string id)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);

            if (id == null)
                return BadRequest(ErrorCode.InvalidParameters, "ContactID == null");

            long ccid = 0;
            try
            {
                ccid = Int64.Parse(id);
            }
            catch
            {
            }

            var result = cchelper.getreview(ccid);
            LLine line = new LLine() { id = ccid, text = result };
            var elapsedtime = DateTime.Now - dts;
            line.elapsedtime = elapsedtime.ToString();
            return Success(line, ResponseType.Json);
        }

        /// <summary>
        /// Plain-value review setter; it returns -1 when cc_id is missing.
        /// </summary>
        public long _setCCReview(ReviewRequest request)
        {
            if (!request.cc_id.HasValue)
                return -1;

            return cchelper.setreview(request.cc_id.Value, request.review);
        }
        /// <summary>
        /// Plain-value comment setter; it returns -1 when cc_id is missing and otherwise needs a
        /// logged-in user for the user id.
        /// </summary>
        public long _setCCResultComment(CommentRequest request)
        {
            if (!request.cc_id.HasValue)
                return -1;

            return cchelper.setcomment(request.cc_id.Value, CurrentLoggedUser.UserId.Value, request.comment, request.parent_id);
        }


        /// <summary>
        /// Builds link paths to an appeal's images, using the same temp_folder resolution as
        /// GetImagesById.
        /// </summary>
        public SrcImagesList GetListImagesById(string id)
        {
            var ccid = Int64.Parse(id);



            var appeal = unitOfWork.contact_centerRepository.GetBoth(ccid);
            if (appeal != null && !string.IsNullOrEmpty(appeal.temp_folder))
                id = appeal.temp_folder;
            else
                id = "0";

            var result = new SrcImagesList();
            result.parentid = ccid;

            var img_folder_name = MiscHelper.getlinkimg_folder_name(id);


            // The "_m" argument selects a separate name list from the one GetImagesById requests
            // with "".
            var names = cchelper.GetImageList(ccid, "_m");



            if (names != null && names.Length > 0)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    // Unlike GetImagesById, entries are added without checking that the file
                    // exists.
                    var linkfname = Path.Combine(img_folder_name, names[i]);


                    var src = new SrcImage()
                    {
                        LinkFileName = linkfname
                    };

                    result.list.Add(src);
                }
                result.count = result.list.Count;
            }


            return result;
        }








        /// <summary>
        /// Statistics over a date range. The end date is cut to midnight, and the range defaults to
        /// the last 30 days when either bound is missing.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetStatisticsCPD(StatisticsCPDRequest request)
        {
            var modelCV = Mapper.Map<StatisticsRequestCV>(request);

            if (modelCV.datefrom.HasValue && modelCV.dateto.HasValue)
            {
                var result = new StatisticSQLAgCDtModel();
                // Only the date part of dateto is kept; for example, 15 March at 18:40 becomes 15
                // March at 00:00.
                var dt = new DateTime(modelCV.dateto.Value.Year, modelCV.dateto.Value.Month, modelCV.dateto.Value.Day);
                cchelper.xanalizepdcc(modelCV.culture, result, null, modelCV.datefrom, dt);
                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
            else
            {
                var result = new StatisticSQLAgCDtModel();
                // Default window: today at midnight minus 30 days, up to today at midnight.
                var dtcurr = DateTime.Today;
                var dtprev = dtcurr.AddDays(-30);
                cchelper.xanalizepdcc(modelCV.culture, result, null, dtprev, dtcurr);
                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
        }

        /// <summary>
        /// District variant of GetStatisticsCPD. It uses the same date handling and passes distr_id
        /// to the helper.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetStatisticsCPDDS(StatisticsCPDRequest request)
        {
            var modelCV = Mapper.Map<StatisticsRequestCV>(request);

            if (modelCV.datefrom.HasValue && modelCV.dateto.HasValue)
            {
                var result = new StatisticSQLAgDDtModel();
                var dt = new DateTime(modelCV.dateto.Value.Year, modelCV.dateto.Value.Month, modelCV.dateto.Value.Day);
                cchelper.xanalizepdcd(modelCV.culture, result, modelCV.distr_id, modelCV.datefrom, dt);
                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
            else
            {
                var result = new StatisticSQLAgDDtModel();
                var dtcurr = DateTime.Today;
                var dtprev = dtcurr.AddDays(-30);
                cchelper.xanalizepdcd(modelCV.culture, result, modelCV.distr_id, dtprev, dtcurr);
                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
        }



        /// <summary>
        /// Same default window as the CPD calls, but a supplied dateto is passed with its time of
        /// day intact.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetStatisticsPC(StatisticsPCRequest request)
        {
            var modelCV = Mapper.Map<StatisticsRequestCV>(request);

            if (modelCV.datefrom.HasValue && modelCV.dateto.HasValue)
            {

                var result = new StatisticSQLAgCModel();
                // The city argument is passed as null, so the criteria's city_id is not used.
                cchelper.xanalizeppcc(modelCV.culture, result, null, modelCV.datefrom, modelCV.dateto);


                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
            else
            {
                var dtcurr = DateTime.Today;
                var dtprev = dtcurr.AddDays(-30);
                var result = new StatisticSQLAgCModel();
                cchelper.xanalizeppcc(modelCV.culture, result, null, dtprev, dtcurr);

                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
        }

        /// <summary>
        /// This overload takes a ReviewRequest and stores it through setreview exactly as
        /// SetCCReview does; it does not send email like the SendFeedbackRequest overload.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream SendFeedback(ReviewRequest request)
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);

            if (!request.cc_id.HasValue)
                return BadRequest(ErrorCode.InvalidParameters, "ContactID == null");

            long id;

            id = cchelper.setreview(request.cc_id.Value, request.review);

            var result = new LongId();
            result.id = id;
            var elapsedtime = DateTime.Now - dts;
            result.elapsedtime = elapsedtime.ToString();
            return Success(result, ResponseType.Json);
        }


        /// <summary>
        /// District statistics with both filter arguments passed as null and the same date
        /// defaulting as GetStatisticsPC.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetStatisticsPDS(StatisticsPCRequest request)
        {
            var modelCV = Mapper.Map<StatisticsRequestCV>(request);

            if (modelCV.datefrom.HasValue && modelCV.dateto.HasValue)
            {

                var result = new StatisticSQLAgDModel();
                // Only the culture and the date range from the request reach the helper here.
                cchelper.xanalizeppcd(modelCV.culture, result, null, null, modelCV.datefrom, modelCV.dateto);


                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
            else
            {
                var dtcurr = DateTime.Today;
                var dtprev = dtcurr.AddDays(-30);
                var result = new StatisticSQLAgDModel();
                cchelper.xanalizeppcd(modelCV.culture, result, null, null, dtprev, dtcurr);

                var elapsedtime = DateTime.Now - dts;
                result.elapsedtime = elapsedtime.ToString();
                return Success(result, ResponseType.Json);
            }
        }


        /// <summary>
        /// Returns the configured "messengersPhone" value to logged-in users.
        /// </summary>
        [SwaggerWcfTag("ContactCenter")]
        public Stream GetMessengersNumber()
        {
            if (!authorized)
                return Unauthorized(uacode, uamess);

            var result = ConfigHelper.Get<string>("messengersPhone", "");
            // An unset or whitespace-only setting is reported as ElementNotFound rather than as an
            // empty value.
            if (!String.IsNullOrWhiteSpace(result))
                return Success(new { Value = result }, ResponseType.Json);
            else
                return BadRequest(ErrorCode.ElementNotFound);


        }






    }
}
