/*
 * Exercises the JSON authentication service end to end over HTTP. It covers sign-up, email
 * confirmation, sign-in, profile, password, email change and session rules, and checks both the
 * replies and the rows left in the database. Each test names its own accounts with Api.Unique.
 * Some create clients directly through NewClient; others go through the signup endpoint. Sign-up
 * and email change are completed by reading the captured mail with MailTo, extracting the code
 * with ConfirmationCode and passing it to UserHelper.PostSignup, so those steps must run in that
 * order. Stored passwords are compared with Password(...).Hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using CityServer.BLL.Core;
using CityServer.DAL.Code;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CityServer.Tests
{
    public class AuthenticationTests
    {
        /// <summary>
        /// Base path of the service; each endpoint name is appended to it, so "signup" becomes
        /// /Services/Authentication.svc/json/signup.
        /// </summary>
        private const string Svc = "/Services/Authentication.svc/json/";

        /// <summary>
        /// Sends login and password as a Basic Authorization header to verifycredentials. On
        /// success the tests read status 200 with a token and an apikey; on failure they read 401
        /// with a message.
        /// </summary>
        private static Api.Reply SignIn(string login, string password)
            => Api.Get(Svc + "verifycredentials", new Dictionary<string, string> { ["Authorization"] = Api.Basic(login, password) });

        /// <summary>
        /// Takes the last captured mail whose "to" list holds the address, so the newest mail wins
        /// when an address got several. It returns null when there is none, which the tests assert
        /// against.
        /// </summary>
        private static JToken MailTo(string email)
            => Api.Records("mail").LastOrDefault(m => m["to"].Values<string>().Contains(email));

        /// <summary>The code of the confirmation link that a mail carries, as the web site reads it.</summary>
        private static string ConfirmationCode(JToken mail)
            => Regex.Match((string)mail["body"], "EmailConfirm/([0-9a-f]{32})").Groups[1].Value;

        /// <summary>
        /// Inserts a client row directly, skipping sign-up and confirmation, with city 1 and the
        /// surname "Тест" that the profile test later expects back. fromSms and smsVerified fill
        /// from_sms and is_sms_verified, so a test can make an SMS client that is not yet verified.
        /// Returns the new id.
        /// </summary>
        private static int NewClient(string email, string password, string mobtel = null, int? fromSms = null, int? smsVerified = null)
            => Api.NewClient(new { email, password, surname = "Тест", name = "Клієнт", city_id = 1, mobtel, from_sms = fromSms, is_sms_verified = smsVerified });

        [Fact]
        public void SignUp_SendsConfirmationMail_AndTheConfirmedUserSignsIn()
        {
            var email = Api.Unique("signup") + "@example.com";
            // Signing up creates only a pending record: the reply names "email" as the
            // verification route and echoes the address as the user.
            var reply = Api.Post(Svc + "signup", new { Email = email, Password = "secret12", surname = "Коваль", name = "Ірина" });
            Assert.True(reply.Status == 200, reply.ToString());
            Assert.Equal("email", (string)reply.Json["verify"]);
            Assert.Equal(email, (string)reply.Json["user"]);

            var mail = MailTo(email);
            Assert.NotNull(mail);
            var code = ConfirmationCode(mail);
            Assert.NotEmpty(code);
            // The pending record alone does not allow sign-in, so the password is refused with 401
            // until the mailed code is confirmed.
            Assert.Equal(401, SignIn(email, "secret12").Status);

            // PostSignup turns the pending record into a client. The stored password must then
            // equal the hash of the one given at signup.
            Assert.Equal(SignUpStatus.Success, new UserHelper().PostSignup(code).Status);
            Assert.Equal(new Password("secret12").Hash, Api.Scalar("SELECT password FROM clients WHERE email = @e", ("@e", email)));

            var signIn = SignIn(email, "secret12");
            Assert.True(signIn.Status == 200, signIn.ToString());
            Assert.Equal(email, (string)signIn.Json["user"]);
            Assert.False(string.IsNullOrEmpty((string)signIn.Json["token"]));
            Assert.False(string.IsNullOrEmpty((string)signIn.Json["apikey"]));
        }

        [Fact]
        public void VerifyCredentials_GivesTokenAndApiKeyThatAuthenticatedCallsCarry()
        {
            var email = Api.Unique("signin") + "@example.com";
            var id = NewClient(email, "secret1");

            var reply = SignIn(email, "secret1");
            Assert.True(reply.Status == 200, reply.ToString());
            // The sign-in reply carries the client id and "clients" as verify, unlike signup's
            // "email".
            Assert.Equal(id, (int)reply.Json["Id"]);
            Assert.Equal("clients", (string)reply.Json["verify"]);

            // TokenHeaders builds the authenticated headers from the token and apikey of the
            // sign-in reply; getmyprofile needs them.
            var profile = Api.Get(Svc + "getmyprofile", Api.TokenHeaders(reply.Json));
            Assert.True(profile.Status == 200, profile.ToString());
            Assert.Equal(email, (string)profile.Json["email"]);
        }

        [Fact]
        public void FacebookSignUp_ThenSignInWithTheAccountUrl()
        {
            // The account URL is the client's identity and is unique per test, so the first
            // fbsignup creates a new client.
            var facebook = "https://www.facebook.com/app_scoped_user_id/" + Api.Unique("fb") + "/";
            // The URL travels in a FACEBOOK header rather than the body. The body's coordinates
            // are stored as gmlat and gmlng, read back as "49.59 34.55".
            var reply = Api.Post(Svc + "fbsignup", new { name = "Олег", gmlat = 49.59, gmlng = 34.55 }, new Dictionary<string, string> { ["FACEBOOK"] = facebook });
            Assert.True(reply.Status == 200, reply.ToString());
            var id = (int)reply.Json["Id"];
            // fbsignup fills the surname with the fixed text "FaceBook User" and keeps the URL in
            // social_login.
            Assert.Equal("FaceBook User", Api.Scalar("SELECT surname FROM clients WHERE id = @id AND social_login = @f", ("@id", id), ("@f", facebook)));
            Assert.Equal("49.59 34.55", Api.Scalar("SELECT CONCAT(gmlat, ' ', gmlng) FROM clients WHERE id = @id", ("@id", id)));

            // A second fbsignup with the same URL returns the same id instead of adding another
            // client.
            var again = Api.Post(Svc + "fbsignup", new { name = "Олег" }, new Dictionary<string, string> { ["FACEBOOK"] = facebook });
            Assert.Equal(id, (int)again.Json["Id"]);

            // Sign-in for such clients Base64-encodes the URL alone, with no colon or password,
            // into a Basic header.
            var signIn = Api.Get(Svc + "verifyfbcredentials", new Dictionary<string, string>
            {
                ["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes(facebook))
            });
            Assert.True(signIn.Status == 200, signIn.ToString());
            Assert.Equal(id, (int)signIn.Json["Id"]);
            Assert.False(string.IsNullOrEmpty((string)signIn.Json["token"]));
        }

        [Fact]
        public void UpdateMyProfile_IsWhatGetMyProfileThenReads()
        {
            var headers = Api.SignedInClient(out var id, out var email);
            // A ten-digit number starting with 0, taken from the clock ticks: ticks ending in
            // 000123456 give 0000123456, since D9 pads the remainder to nine digits.
            var phone = "0" + (DateTime.Now.Ticks % 1000000000).ToString("D9");
            // The phone is sent with a 38 prefix, and the profile is expected to read it back as
            // the bare ten digits.
            var update = Api.Post(Svc + "updatemyprofile", new { name = "Петро", mobtel = "38" + phone, house = "12", birthday = "1990-05-01" }, headers);
            Assert.True(update.Status == 200, update.ToString());

            var profile = Api.Get(Svc + "getmyprofile", headers).Json;
            Assert.Equal(id, (int)profile["id"]);
            Assert.Equal("Петро", (string)profile["name"]);
            // The surname was not sent and keeps its earlier value, so fields left out of an
            // update are kept.
            Assert.Equal("Тест", (string)profile["surname"]);
            Assert.Equal(phone, (string)profile["mobtel"]);
            Assert.Equal("12", (string)profile["house"]);
            Assert.Equal(new DateTime(1990, 5, 1), (DateTime)profile["birthday"]);

            // 31.02.1990 is no real date. The update still answers 200 and applies house 14, but
            // birthday stays 1990-05-01.
            var badBirthday = Api.Post(Svc + "updatemyprofile", new { house = "14", birthday = "31.02.1990" }, headers);
            Assert.True(badBirthday.Status == 200, badBirthday.ToString());
            profile = Api.Get(Svc + "getmyprofile", headers).Json;
            Assert.Equal("14", (string)profile["house"]);
            Assert.Equal(new DateTime(1990, 5, 1), (DateTime)profile["birthday"]);
        }

        [Fact]
        public void ChangePassword_NewPasswordSignsIn_OldOneNoLonger()
        {
            var headers = Api.SignedInClient(out _, out var email);
            // A wrong old password is refused with 400 and changes nothing, as the later change
            // from secret1 shows.
            var wrongOld = Api.Post(Svc + "changepassword", new { oldpassword = "nope123", newpassword = "secret22" }, headers);
            Assert.Equal(400, wrongOld.Status);

            var reply = Api.Post(Svc + "changepassword", new { oldpassword = "secret1", newpassword = "secret22" }, headers);
            Assert.True(reply.Status == 200, reply.ToString());
            Assert.Equal(200, SignIn(email, "secret22").Status);
            Assert.Equal(401, SignIn(email, "secret1").Status);
            Assert.Equal(new Password("secret22").Hash, Api.Scalar("SELECT password FROM clients WHERE email = @e", ("@e", email)));
            // Changing again with the same headers shows the session stays valid after a password
            // change.
            Assert.Equal(200, Api.Post(Svc + "changepassword", new { oldpassword = "secret22", newpassword = "secret33" }, headers).Status);
        }

        [Fact]
        public void ForgotPassword_MailsANewPasswordThatSignsIn()
        {
            var email = Api.Unique("forgot") + "@example.com";
            NewClient(email, "secret1");

            var reply = Api.Post(Svc + "forgotpassword", new { Email = email });
            Assert.True(reply.Status == 200, reply.ToString());
            Assert.Equal(200, (int)reply.Json["code"]);

            var mail = MailTo(email);
            Assert.NotNull(mail);
            // The new password is read from the mail as the first run of nine digits in its body.
            var newPassword = Regex.Match((string)mail["body"], "[0-9]{9}").Value;
            Assert.NotEmpty(newPassword);
            // The reply message must not contain the new password; only the mail carries it.
            Assert.DoesNotContain(newPassword, (string)reply.Json["message"]);
            Assert.Equal(new Password(newPassword).Hash, Api.Scalar("SELECT password FROM clients WHERE email = @e", ("@e", email)));
            Assert.Equal(200, SignIn(email, newPassword).Status);
            // Once the mailed password is set, the old one is refused.
            Assert.Equal(401, SignIn(email, "secret1").Status);

            // An address that no client holds is answered with 400 rather than a silent success.
            Assert.Equal(400, Api.Post(Svc + "forgotpassword", new { Email = Api.Unique("nobody") + "@example.com" }).Status);
        }

        [Fact]
        public void CheckEmailAndPhone_TellWhetherAnotherClientUsesThem()
        {
            var email = Api.Unique("check") + "@example.com";
            var phone = "0" + (DateTime.Now.Ticks % 1000000000).ToString("D9");
            NewClient(email, "secret1", mobtel: phone);

            Assert.Equal("Email in use", (string)Api.Post(Svc + "checkemail", new { email }).Json["message"]);
            Assert.Equal("Email not found", (string)Api.Post(Svc + "checkemail", new { email = Api.Unique("free") + "@example.com" }).Json["message"]);
            Assert.Equal(400, Api.Post(Svc + "checkemail", new { email = "not-an-address" }).Status);

            Assert.Equal("Phone in use", (string)Api.Post(Svc + "checkphone", new { phone }).Json["message"]);
            // Replacing the last digit with x gives a number that no client holds.
            Assert.Equal("Phone not found", (string)Api.Post(Svc + "checkphone", new { phone = phone.Substring(0, 9) + "x" }).Json["message"]);
            var own = Api.TokenHeaders(SignIn(email, "secret1").Json);
            // With the owner's own headers the same phone reports "Phone not found", so the check
            // leaves out the caller's own record.
            Assert.Equal("Phone not found", (string)Api.Post(Svc + "checkphone", new { phone }, own).Json["message"]);
        }

        [Fact]
        public void ChangeEmail_MailsConfirmation_AndTheConfirmedAddressSignsIn()
        {
            var headers = Api.SignedInClient(out var id, out var oldEmail);
            var newEmail = Api.Unique("changed") + "@example.com";

            var reply = Api.Post(Svc + "changeemail", new { email = newEmail }, headers);
            Assert.True(reply.Status == 200, reply.ToString());
            Assert.Equal(newEmail, (string)reply.Json["user"]);
            // Until confirmation the stored email stays the old one; the reply only echoes the
            // requested address.
            Assert.Equal(oldEmail, Api.Scalar("SELECT email FROM clients WHERE id = @id", ("@id", id)));

            var mail = MailTo(newEmail);
            Assert.NotNull(mail);
            // Confirmation goes through the same PostSignup path as sign-up. After it, the new
            // address signs in with the unchanged password and the same id.
            Assert.Equal(SignUpStatus.Success, new UserHelper().PostSignup(ConfirmationCode(mail)).Status);

            var signIn = SignIn(newEmail, "secret1");
            Assert.True(signIn.Status == 200, signIn.ToString());
            Assert.Equal(id, (int)signIn.Json["Id"]);
        }

        [Fact]
        public void SignUp_Rules_RefuseWhatTheChecksForbid()
        {
            var taken = Api.Unique("taken") + "@example.com";
            NewClient(taken, "secret1");

            // Each refused signup gets 400 with its own message: empty surname, empty email, a
            // five-character password, then a taken email.
            var noSurname = Api.Post(Svc + "signup", new { Email = Api.Unique("s") + "@example.com", Password = "secret12", surname = "" });
            Assert.Equal(400, noSurname.Status);
            Assert.Equal("Surname is null or empty", (string)noSurname.Json["message"]);

            var noEmail = Api.Post(Svc + "signup", new { Email = "", Password = "secret12", surname = "Коваль" });
            Assert.Equal(400, noEmail.Status);
            Assert.Equal("Email can not be empty", (string)noEmail.Json["message"]);

            var shortPassword = Api.Post(Svc + "signup", new { Email = Api.Unique("s") + "@example.com", Password = "12345", surname = "Коваль" });
            Assert.Equal(400, shortPassword.Status);
            Assert.Equal("Desired Password (Less Than 6 Characters)", (string)shortPassword.Json["message"]);

            var takenEmail = Api.Post(Svc + "signup", new { Email = taken, Password = "secret12", surname = "Коваль" });
            Assert.Equal(400, takenEmail.Status);
            Assert.Equal("Такий користувач вже зареєстрований", (string)takenEmail.Json["message"]);
            // A signup refused for a taken email leaves no pending row behind.
            Assert.Equal(0L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM not_confirmed_clients WHERE email = @e", ("@e", taken))));
        }

        [Fact]
        public void SignIn_Outcomes_NoUserWrongPasswordAndUnverifiedSmsClient()
        {
            var email = Api.Unique("outcome") + "@example.com";
            NewClient(email, "secret1");

            var noUser = SignIn(Api.Unique("nobody") + "@example.com", "secret1");
            Assert.Equal(401, noUser.Status);
            Assert.Equal("User Does Not Exist", (string)noUser.Json["message"]);

            var wrong = SignIn(email, "secret2");
            Assert.Equal(401, wrong.Status);
            Assert.Equal("Wrong Password", (string)wrong.Json["message"]);

            var smsEmail = Api.Unique("sms") + "@example.com";
            // An SMS-registered client that is not yet verified still gets a session from Basic
            // sign-in.
            NewClient(smsEmail, "secret1", fromSms: 1, smsVerified: 0);
            var session = SignIn(smsEmail, "secret1");
            Assert.Equal(200, session.Status);
            // verifycredentials called with that session's token headers answers 404 with "User
            // Not Found".
            var unverified = Api.Get(Svc + "verifycredentials", Api.TokenHeaders(session.Json));
            Assert.Equal(404, unverified.Status);
            Assert.Equal("User Not Found", (string)unverified.Json["message"]);
        }

        [Fact]
        public void Headers_ThatCannotBeReadAreRefused()
        {
            // Message asserts the 400 status itself and returns the message, so each check below
            // tests both.
            string Message(Api.Reply r) { Assert.Equal(400, r.Status); return (string)r.Json["message"]; }
            // A null auth sends no headers at all, which gives the missing-header case.
            Api.Reply Verify(string auth) => Api.Get(Svc + "verifycredentials", auth == null ? null : new Dictionary<string, string> { ["Authorization"] = auth });
            string B64(string s) => Convert.ToBase64String(Encoding.UTF8.GetBytes(s));

            Assert.Equal("Authorization Header Not Provided", Message(Verify(null)));
            // Each case fails at a different step: a scheme other than Basic, text that is not
            // Base64, no colon after decoding, and an empty password.
            Assert.Equal("Invalid Authorization Header Format", Message(Verify("Bearer " + B64("a@b.ua:secret1"))));
            Assert.Equal("Authorization Header Base64 Error", Message(Verify("Basic %%%")));
            Assert.Equal("Authorization Header Format Error", Message(Verify("Basic " + B64("no-colon"))));
            Assert.Equal("User Or Password Not Provided", Message(Verify("Basic " + B64("a@b.ua:"))));

            Assert.Equal("Authorization Header Base64 Error", Message(Api.Get(Svc + "verifyfbcredentials", new Dictionary<string, string> { ["Authorization"] = "Basic %%%" })));
            // fbsignup without the FACEBOOK header is refused before anything is created.
            Assert.Equal("Facebook Header Not Provided", Message(Api.Post(Svc + "fbsignup", new { name = "Олег" })));

            var noHeaders = Api.Get(Svc + "getmyprofile");
            Assert.Equal(401, noHeaders.Status);
            // Token headers are Basic with the token as user and an empty password, plus API-KEY.
            // Upper-case BASIC still parses, since the reply is 401 and not a 400 format error,
            // and an unknown pair is reported as an expired token.
            var unknownToken = Api.Get(Svc + "getmyprofile", new Dictionary<string, string> { ["Authorization"] = "BASIC " + B64("unknown-token:"), ["API-KEY"] = "unknown" });
            Assert.Equal(401, unknownToken.Status);
            Assert.StartsWith("Unauthorized. Token expired", (string)unknownToken.Json["message"]);
        }

        [Fact]
        public void Session_EndsADayAfterSignIn_AndTheNextSignInGivesANewOne()
        {
            var email = Api.Unique("expiry") + "@example.com";
            NewClient(email, "secret1");
            var first = SignIn(email, "secret1").Json;
            // as if signed in 25 hours ago
            Api.Scalar("UPDATE api_sess SET timesess = timesess - INTERVAL 25 HOUR WHERE token = @t", ("@t", (string)first["token"]));
            // Shifted 25 hours back, the session is past a day old and is refused with 401.
            Assert.Equal(401, Api.Get(Svc + "getmyprofile", Api.TokenHeaders(first)).Status);

            // A fresh sign-in issues a different token rather than reviving the old one, and that
            // token works.
            var second = SignIn(email, "secret1").Json;
            Assert.NotEqual((string)first["token"], (string)second["token"]);
            Assert.Equal(200, Api.Get(Svc + "getmyprofile", Api.TokenHeaders(second)).Status);
        }

        [Fact]
        public void PostSignup_ConfirmsByTheWholeCodeOnly_KeepsTheMessengerAndTakesAStreetWithoutDistrict()
        {
            // Writes a pending confirmation directly, with an expiry a day ahead and a SignUpJson
            // payload, so PostSignup can be tried on crafted codes.
            const string pending = "INSERT INTO not_confirmed_clients (email, surname, email_confirmation_guid, email_confirmation_date, SignUpJson) " +
                "VALUES (@e, 'Тест', @g, NOW() + INTERVAL 1 DAY, @j)";
            var email = Api.Unique("confirm") + "@example.com";
            var id = NewClient(email, "secret1");
            var code = Guid.NewGuid().ToString("N");
            Api.Insert(pending, ("@e", email), ("@g", code), ("@j", "{\"Platform\":\"viber\"}"));
            // The first 8 characters of a valid code match nothing; only the full 32-character
            // code confirms.
            Assert.Equal(SignUpStatus.ConfirmNotFound, new UserHelper().PostSignup(code.Substring(0, 8)).Status);
            // The pending email already belongs to a client, so PostSignup reports UsernameExists.
            // The viber platform from the payload is still recorded, and that client's
            // messengers_flags reads 1 afterwards.
            Assert.Equal(SignUpStatus.UsernameExists, new UserHelper().PostSignup(code).Status);
            Assert.Equal(1, Convert.ToInt32(Api.Scalar("SELECT messengers_flags FROM clients WHERE id = @i", ("@i", id))));

            // A new street row is inserted without a district. A telegram payload naming it with
            // city 1 and a house still confirms with Success.
            var street = Api.Insert("INSERT INTO dir_street (name, name_ukr, type, deleted) VALUES ('Тиха', 'Тиха', 1, 0)");
            code = Guid.NewGuid().ToString("N");
            Api.Insert(pending, ("@e", Api.Unique("confirm") + "@example.com"), ("@g", code),
                ("@j", "{\"Platform\":\"telegram\",\"CityId\":1,\"StreetId\":" + street + ",\"House\":\"1\"}"));
            Assert.Equal(SignUpStatus.Success, new UserHelper().PostSignup(code).Status);
        }
    }
}
