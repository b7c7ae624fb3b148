/*
 * Drives the contact-centre service through Api. It covers SMS accounts and passwords, citizen
 * appeals, photos, results and reviews, statistics, feedback, and who may call what. Tests check
 * side effects in the clients, contact_center, cc_score_comment and cc_comment tables, and in the
 * sent SMS and mail records that Api.Records reads back. The helpers make random phone numbers,
 * appeals inserted directly with chosen dates and flags, and already-verified SMS clients, so
 * tests can set state the service would otherwise control. A texted code is taken as the last word
 * of the last SMS sent to a number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CityServer.BLL.Core;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CityServer.Tests
{
    public class ContactCenterTests
    {
        private const string Cc = "/Services/ContactCenter.svc/json/";
        /// <summary>
        /// Seeded from a new Guid's hash, so each run draws different phone numbers and statistics
        /// days, and clashes with rows left by earlier runs are unlikely.
        /// </summary>
        private static readonly Random random = new Random(Guid.NewGuid().GetHashCode());

        /// <summary>
        /// "050" followed by a seven-digit number from 1000000 to 9999998, since the upper bound of
        /// Next is exclusive, giving a ten-digit phone.
        /// </summary>
        private static string NewPhone() => "050" + random.Next(1000000, 9999999);

        /// <summary>
        /// The text of the last SMS that the gateway's stand-in received for a number (sent as 38 + number).
        /// </summary>
        private static string LastSms(string phone)
            => (string)Api.Records("sms").LastOrDefault(r => (string)r["to"] == "38" + phone)?["text"];

        /// <summary>
        /// The last recorded mail whose recipient list contains to and whose body contains
        /// bodyPart, or null when none matches.
        /// </summary>
        private static JToken LastMail(string to, string bodyPart)
            => Api.Records("mail").LastOrDefault(r => r["to"].Any(t => (string)t == to) && ((string)r["body"]).Contains(bodyPart));

        /// <summary>
        /// The text after the last space: a message ending ": 123456" gives "123456". With no
        /// space, LastIndexOf returns -1 and the whole text is returned.
        /// </summary>
        private static string CodeIn(string sms) => sms.Substring(sms.LastIndexOf(' ') + 1);

        /// <summary>
        /// An appeal of a client as the contact centre holds it, created on the given day.
        /// </summary>
        private static long NewAppeal(int clientId, int cityId = 1, int streetId = 1, string created = null,
            int approved = 1, int perfomed = 0, string result = null)
        {
            // Every appeal uses problem 1, cause 1 and house '1'. create_date and date get the
            // same timestamp, which defaults to now. SELECT LAST_INSERT_ID() in the same batch is
            // what Scalar returns as the new id, and result fills cleint_result, null unless
            // given.
            return Convert.ToInt64(Api.Scalar(
                "INSERT INTO contact_center (client_id, problem_id, cause_id, city_id, street_id, house, create_date, date, approved, perfomed, cleint_result, note) " +
                "VALUES (@c, 1, 1, @city, @street, '1', @d, @d, @a, @p, @r, 'Звернення'); SELECT LAST_INSERT_ID();",
                ("@c", clientId), ("@city", cityId), ("@street", streetId), ("@d", created ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                ("@a", approved), ("@p", perfomed), ("@r", result)));
        }

        /// <summary>
        /// A client registered by SMS and verified, with a password.
        /// </summary>
        private static string NewSmsClient(string password, int fromSms = 1)
        {
            // Inserted directly as already SMS-verified, skipping the code flow. fromSms 0 makes
            // an account that the SMS reset refuses.
            var phone = NewPhone();
            Api.NewClient(new { mobtel = phone, tel = phone, password, name = "Олена", surname = "Тест", from_sms = fromSms, is_sms_verified = 1 });
            return phone;
        }

        // ---------------------------------------------------------------- SMS accounts

        [Fact]
        public void SmsRegister_CodeBySms_VerifySms_ThenSignInAndFindByPhone()
        {
            var phone = NewPhone();
            // Registration texts a confirmation code to 38 plus the number.
            var reg = Api.Post(Cc + "smsregister", new { PhoneNumber = phone, Password = "pass123", name = "Іван", surname = "Тест", gender = 1, platform = 1 });
            Assert.Equal(200, reg.Status);
            var sms = LastSms(phone);
            Assert.StartsWith("Код підтвердження: ", sms);

            var verify = Api.Post(Cc + "verifysms", new { PhoneNumber = phone, VerificationCode = CodeIn(sms) });
            Assert.Equal(200, verify.Status);
            // the code is used up: it resets no password
            Assert.Equal(400, Api.Post(Cc + "smsconfirmresetpwd", new { phonenumber = phone, verificationcode = CodeIn(sms) }).Status);

            // The stored password equals Password("pass123").Hash, so registration keeps the hash.
            // After verification both sign-in by phone and lookup by phone succeed.
            Assert.Equal(new Password("pass123").Hash, Api.Scalar("SELECT password FROM clients WHERE mobtel=@m", ("@m", phone)));
            Assert.Equal(200, Api.Post(Cc + "verifycredentials", new { PhoneNumber = phone, Password = "pass123" }).Status);
            var found = Api.Post(Cc + "getuserbyphone", new { PhoneNumber = phone });
            Assert.Equal(200, found.Status);
            Assert.Equal(Convert.ToInt32(Api.Scalar("SELECT id FROM clients WHERE mobtel=@m", ("@m", phone))), (int)found.Json["id"]);
        }

        [Fact]
        public void SmsAccount_Rules_UnverifiedWrongCodeWrongPasswordAndRegisteredTwice()
        {
            var phone = NewPhone();
            Api.Post(Cc + "smsregister", new { PhoneNumber = phone, Password = "pass123" });
            var firstCode = CodeIn(LastSms(phone));

            // not verified yet: not found by phone; a second registration sends a new code
            Assert.Equal(400, Api.Post(Cc + "getuserbyphone", new { PhoneNumber = phone }).Status);
            Assert.Equal(200, Api.Post(Cc + "smsregister", new { PhoneNumber = phone, Password = "pass123" }).Status);
            var code = CodeIn(LastSms(phone));
            // The code stored in sms_verification_code is the one texted last, so the newer code
            // replaces the first.
            Assert.Equal(code, (string)Api.Scalar("SELECT sms_verification_code FROM clients WHERE mobtel=@m", ("@m", phone)));

            // Uses the first code as the wrong one, unless both codes happen to be equal; then a
            // fixed other value is used. The refusal is code 106.
            var wrong = Api.Post(Cc + "verifysms", new { PhoneNumber = phone, VerificationCode = code == firstCode ? "000000" : firstCode });
            Assert.Equal(400, wrong.Status);
            Assert.Equal(106, (int)wrong.Json["code"]);
            // A right code sent with a different, unregistered number is refused as well.
            Assert.Equal(400, Api.Post(Cc + "verifysms", new { PhoneNumber = NewPhone(), VerificationCode = code }).Status);
            Assert.Equal(200, Api.Post(Cc + "verifysms", new { PhoneNumber = phone, VerificationCode = code }).Status);

            Assert.Equal(400, Api.Post(Cc + "verifycredentials", new { PhoneNumber = phone, Password = "wrong1" }).Status);
            // Once verified, the number cannot be registered again.
            Assert.Equal(400, Api.Post(Cc + "smsregister", new { PhoneNumber = phone, Password = "pass123" }).Status);
            Assert.Equal(400, Api.Post(Cc + "getuserbyphone", new { PhoneNumber = "" }).Status);
            // Substring(3) drops the leading "050", and the remaining seven digits match no
            // client.
            Assert.Equal(400, Api.Post(Cc + "getuserbyphone", new { PhoneNumber = phone.Substring(3) }).Status);

            // "+38" before the number is taken off as "38" is
            var plusPhone = NewPhone();
            Assert.Equal(200, Api.Post(Cc + "smsregister", new { PhoneNumber = "+38" + plusPhone, Password = "pass123" }).Status);
            // Exactly one client is stored under the bare number, without "+38".
            Assert.Equal(1L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM clients WHERE mobtel=@m", ("@m", plusPhone))));

            // An unknown street id is refused with the message "Street not found".
            var noStreet = Api.Post(Cc + "smsregister", new { PhoneNumber = NewPhone(), Password = "pass123", streetid = 999999999 });
            Assert.Equal(400, noStreet.Status);
            Assert.Equal("Street not found", (string)noStreet.Json["message"]);
        }

        [Fact]
        public void SmsPassword_ChangeWithTheTextedCode_AndResetToTheCode()
        {
            var phone = NewSmsClient("oldpass1");

            Assert.Equal(200, Api.Post(Cc + "smschangepassword", new { phonenumber = phone }).Status);
            var code = CodeIn(LastSms(phone));
            // Changing the password needs the texted code plus the right old password, and the new
            // password is stored hashed.
            var change = Api.Post(Cc + "smsconfirmchangepassword", new { phonenumber = phone, verificationcode = code, oldpassword = "oldpass1", newpassword = "newpass1" });
            Assert.Equal(200, change.Status);
            Assert.Equal(new Password("newpass1").Hash, (string)Api.Scalar("SELECT password FROM clients WHERE mobtel=@m", ("@m", phone)));
            // Reusing the same code is answered with the wrong-code message, so a change code
            // works once.
            Assert.Equal("Невірний код", (string)Api.Post(Cc + "smsconfirmchangepassword", new { phonenumber = phone, verificationcode = code, oldpassword = "newpass1", newpassword = "newpass2" }).Json["message"]);

            Assert.Equal(200, Api.Post(Cc + "smsresetpwd", new { phonenumber = phone }).Status);
            var resetCode = CodeIn(LastSms(phone));
            // Confirming a reset sets the password to the reset code itself, hashed. The client
            // then signs in with the code, and the code cannot be used a second time.
            Assert.Equal(200, Api.Post(Cc + "smsconfirmresetpwd", new { phonenumber = phone, verificationcode = resetCode }).Status);
            Assert.Equal(200, Api.Post(Cc + "verifycredentials", new { PhoneNumber = phone, Password = resetCode }).Status);
            Assert.Equal(new Password(resetCode).Hash, (string)Api.Scalar("SELECT password FROM clients WHERE mobtel=@m", ("@m", phone)));
            Assert.Equal(400, Api.Post(Cc + "smsconfirmresetpwd", new { phonenumber = phone, verificationcode = resetCode }).Status);
        }

        [Fact]
        public void SmsPassword_Rules_CodeOldPasswordLengthAndAccountKind()
        {
            var phone = NewSmsClient("oldpass1");
            Api.Post(Cc + "smschangepassword", new { phonenumber = phone });
            var code = CodeIn(LastSms(phone));

            // A wrong code, a wrong old password and a five-character new password are each
            // refused, and the stored value stays as NewSmsClient wrote it.
            Assert.Equal("Невірний код", (string)Api.Post(Cc + "smsconfirmchangepassword", new { phonenumber = phone, verificationcode = "1", oldpassword = "oldpass1", newpassword = "newpass1" }).Json["message"]);
            Assert.Equal("Недійсний старий пароль", (string)Api.Post(Cc + "smsconfirmchangepassword", new { phonenumber = phone, verificationcode = code, oldpassword = "other1", newpassword = "newpass1" }).Json["message"]);
            Assert.Equal(400, Api.Post(Cc + "smsconfirmchangepassword", new { phonenumber = phone, verificationcode = code, oldpassword = "oldpass1", newpassword = "short" }).Status);
            Assert.Equal("oldpass1", (string)Api.Scalar("SELECT password FROM clients WHERE mobtel=@m", ("@m", phone)));

            // Numbers with no client are refused both for a change and for a reset.
            Assert.Equal(400, Api.Post(Cc + "smschangepassword", new { phonenumber = NewPhone() }).Status);
            Assert.Equal(400, Api.Post(Cc + "smsresetpwd", new { phonenumber = NewPhone() }).Status);

            // an account not made by SMS is not reset by SMS; a wrong code resets nothing
            var plain = NewSmsClient("plain12", fromSms: 0);
            Api.Post(Cc + "smsresetpwd", new { phonenumber = plain });
            Assert.Equal(400, Api.Post(Cc + "smsconfirmresetpwd", new { phonenumber = plain, verificationcode = CodeIn(LastSms(plain)) }).Status);
            Api.Post(Cc + "smsresetpwd", new { phonenumber = phone });
            Assert.Equal(400, Api.Post(Cc + "smsconfirmresetpwd", new { phonenumber = phone, verificationcode = "1" }).Status);
            Assert.Equal("oldpass1", (string)Api.Scalar("SELECT password FROM clients WHERE mobtel=@m", ("@m", phone)));
        }

        // ---------------------------------------------------------------- appeals

        [Fact]
        public void SetNewContact_SavesTheAppealAndSendsSmsAndMailNotices()
        {
            var headers = Api.SignedInClient(out int clientId, out string email);
            var phone = NewPhone();
            // Gives the signed-in client a fresh mobile number so the notice SMS can be found by
            // that number.
            Api.Scalar("UPDATE clients SET mobtel=@m WHERE id=@id", ("@m", phone), ("@id", clientId));

            var reply = Api.Post(Cc + "setnewcontact", new { problem_id = 1, cause_id = 1, city_id = 1, street_id = 1, house = "1", note = "Яма біля будинку" }, headers);
            Assert.Equal(200, reply.Status);
            long id = (long)reply.Json["id"];
            // An appeal made through this call is stored for the caller with is_mobileapp 1.
            Assert.Equal(clientId, Convert.ToInt32(Api.Scalar("SELECT client_id FROM contact_center WHERE id=@id AND is_mobileapp=1", ("@id", id))));

            Assert.Equal("Ваше звернення №" + id + " прийнято в роботу", LastSms(phone));
            // The notice mail is found by the appeal number in its body, and its subject is
            // checked separately.
            var mail = LastMail(email, "№" + id);
            Assert.NotNull(mail);
            Assert.Equal("Ваше звернення прийнято в роботу", (string)mail["subject"]);

            // neither the appeal nor the client has a street: the executor comes from the cause alone
            Assert.Equal(200, Api.Post(Cc + "setnewcontact", new { problem_id = 1, cause_id = 1, city_id = 1, house = "5", note = "Яма" }, headers).Status);
        }

        [Fact]
        public void Appeals_ListGetCountAndDelete()
        {
            var headers = Api.SignedInClient(out int clientId, out _);
            // The appeal with approved 0 is inserted second.
            var approved = NewAppeal(clientId);
            var waiting = NewAppeal(clientId, approved: 0);

            var list = Api.Get(Cc + "getcontacts", headers);
            Assert.Equal(200, list.Status);
            // The list puts the later-inserted appeal first. An unapproved appeal shows
            // placeholder text as ccNumber, while an approved one shows its id.
            Assert.Equal(new[] { waiting, approved }, list.Json["list"].Select(c => (long)c["id"]));
            Assert.Equal(new[] { "Нове звернення", approved.ToString() }, list.Json["list"].Select(c => (string)c["ccNumber"]));

            var one = Api.Get(Cc + "getcontact/" + approved, headers);
            Assert.Equal(200, one.Status);
            Assert.Equal(clientId, (int)one.Json["client_id"]);
            Assert.Equal("Звернення", (string)one.Json["note"]);

            Assert.Equal(2, (int)Api.Get(Cc + "getcountofcontacts", headers).Json["count"]);
            // After the delete the count falls to 1, and the deleted appeal can no longer be
            // fetched.
            Assert.Equal(200, Api.Post(Cc + "deletecontact/" + waiting, null, headers).Status);
            Assert.Equal(1, (int)Api.Get(Cc + "getcountofcontacts", headers).Json["count"]);
            Assert.Equal(400, Api.Get(Cc + "getcontact/" + waiting, headers).Status);
        }

        [Fact]
        public void GetContactsPaged_PagesFromOneNewestFirst()
        {
            var headers = Api.SignedInClient(out int clientId, out _);
            var ids = new[] { NewAppeal(clientId), NewAppeal(clientId), NewAppeal(clientId) };

            IEnumerable<long> Page(string p, string s) => Api.Get(Cc + "getcontactspaged/" + p + "/" + s, headers).Json["list"].Select(c => (long)c["id"]);
            // Pages start at 1 with the latest appeal first: page 1 holds ids[2] and ids[1], page
            // 2 holds ids[0]. Page 0 answers the same as page 1, and page 3 is empty.
            Assert.Equal(new[] { ids[2], ids[1] }, Page("1", "2"));
            Assert.Equal(new[] { ids[0] }, Page("2", "2"));
            Assert.Equal(Page("1", "2"), Page("0", "2"));
            Assert.Empty(Page("3", "2"));
        }

        // ---------------------------------------------------------------- photos

        [Fact]
        public void SetNewImage_StoresEverySize_GetImagesByIdListsThem()
        {
            var headers = Api.SignedInClient(out int clientId, out _);
            var id = NewAppeal(clientId);

            // A 40×30 PNG as base64, sent with the appeal as parentid.
            var set = Api.Post(Cc + "setnewimage", new { parentid = id, FileName = "photo.png", ContentBase64 = Api.Base64Png(40, 30) }, headers);
            Assert.Equal(200, set.Status);
            Assert.Equal(3, (long)set.Json["id"]); // four sizes saved, minus one

            // temp_folder on the appeal names the gallery folder under which the files are served.
            var folder = (string)Api.Scalar("SELECT temp_folder FROM contact_center WHERE id=@id", ("@id", id));
            var images = Api.Get(Cc + "getimagesbyid/" + id, headers);
            Assert.Equal(200, images.Status);
            Assert.Equal(4, (int)images.Json["count"]);
            // The original plus _l, _m and _s copies. Ordinal sorting gives a fixed order to
            // compare against.
            Assert.Equal(new[] { "photo.png", "photo_l.png", "photo_m.png", "photo_s.png" }, images.Json["list"].Select(i => (string)i["FileName"]).OrderBy(n => n, StringComparer.Ordinal));
            // The original is stored under the appeal's folder in before and listed with TypeName
            // "before".
            Assert.Contains(images.Json["list"], i => ((string)i["FileUrl"]).EndsWith("/images/gallery/" + folder + "/before/photo.png") && (string)i["TypeName"] == "before");
        }

        [Fact]
        public void SetNewImage_Rules_NotAnImageAndUnknownAppealSaveNothing()
        {
            var headers = Api.SignedInClient(out int clientId, out _);
            var id = NewAppeal(clientId);

            // Text bytes under a .png name answer id -1 and store no image.
            var text = Api.Post(Cc + "setnewimage", new { parentid = id, FileName = "notes.png", ContentBase64 = Convert.ToBase64String(Encoding.UTF8.GetBytes("not a picture")) }, headers);
            Assert.Equal(-1, (long)text.Json["id"]);
            Assert.Equal(0, (int)Api.Get(Cc + "getimagesbyid/" + id, headers).Json["count"]);

            // An appeal id that has no row also answers -1.
            Assert.Equal(-1, (long)Api.Post(Cc + "setnewimage", new { parentid = 999999999999L, FileName = "photo.png", ContentBase64 = Api.Base64Png(4, 3) }, headers).Json["id"]);

            // a picture without a name is kept under a generated .png name
            Assert.Equal(3, (long)Api.Post(Cc + "setnewimage", new { parentid = id, ContentBase64 = Api.Base64Png(4, 3) }, headers).Json["id"]);
            Assert.All(Api.Get(Cc + "getimagesbyid/" + id, headers).Json["list"], i => Assert.EndsWith(".png", (string)i["FileName"]));
        }

        // ---------------------------------------------------------------- results and reviews

        [Fact]
        public void ResultScoreCommentAndReview_AreStoredAndReadBack()
        {
            var headers = Api.SignedInClient(out int clientId, out _);
            var id = NewAppeal(clientId, perfomed: 1, result: "Яму засипано");

            // getccresult returns the text stored in the appeal's result column.
            Assert.Equal("Яму засипано", (string)Api.Get(Cc + "getccresult/" + id, headers).Json["text"]);

            var score = (long)Api.Post(Cc + "setccresultscore", new { cc_id = id, score = 5 }, headers).Json["id"];
            Assert.True(score > 0);
            // Score and comment on the same appeal return the same id, so the first comment shares
            // the row that the score created.
            Assert.Equal(score, (long)Api.Post(Cc + "setccresultcomment", new { cc_id = id, comment = "Дякую" }, headers).Json["id"]);
            var cs = Api.Get(Cc + "getcccommentandscore/" + id, headers);
            Assert.Equal(200, cs.Status);
            Assert.Equal(5, (int)cs.Json["score"]);
            Assert.Equal("Дякую", (string)cs.Json["strcomment"]);

            Assert.Equal(id, (long)Api.Post(Cc + "setccreview", new { cc_id = id, review = "Добре" }, headers).Json["id"]);
            Assert.Equal("Добре", (string)Api.Get(Cc + "getccreview/" + id, headers).Json["text"]);
            // setccreview and setccresultreview write the same review that getccreview reads, and
            // the later write replaces the earlier.
            Assert.Equal(id, (long)Api.Post(Cc + "setccresultreview", new { cc_id = id, review = "Чудово" }, headers).Json["id"]);
            Assert.Equal("Чудово", (string)Api.Get(Cc + "getccreview/" + id, headers).Json["text"]);
        }

        [Fact]
        public void ResultsAndReviews_Rules_RepliesMissingValuesAndNotPerformed()
        {
            var headers = Api.SignedInClient(out int clientId, out _);
            var id = NewAppeal(clientId, perfomed: 1);

            // a second comment is a reply to the first; the pair read back is the first
            var first = (long)Api.Post(Cc + "setccresultcomment", new { cc_id = id, comment = "Перший" }, headers).Json["id"];
            var second = (long)Api.Post(Cc + "setccresultcomment", new { cc_id = id, comment = "Другий" }, headers).Json["id"];
            Assert.NotEqual(first, second);
            Assert.Equal(first, Convert.ToInt64(Api.Scalar("SELECT parent_id FROM cc_score_comment WHERE id=@id", ("@id", second))));
            Assert.Equal("Перший", (string)Api.Get(Cc + "getcccommentandscore/" + id, headers).Json["strcomment"]);

            // Without cc_id these calls are refused with 400.
            Assert.Equal(400, Api.Post(Cc + "setccresultscore", new { score = 5 }, headers).Status);
            Assert.Equal(400, Api.Post(Cc + "setccresultcomment", new { comment = "x" }, headers).Status);
            Assert.Equal(400, Api.Post(Cc + "setccreview", new { review = "x" }, headers).Status);
            // With cc_id but a missing score or empty text, the reply carries id -1 instead of a
            // refusal.
            Assert.Equal(-1, (long)Api.Post(Cc + "setccresultscore", new { cc_id = id }, headers).Json["id"]);
            Assert.Equal(-1, (long)Api.Post(Cc + "setccresultcomment", new { cc_id = id, comment = "" }, headers).Json["id"]);
            Assert.Equal(-1, (long)Api.Post(Cc + "setccreview", new { cc_id = id, review = "" }, headers).Json["id"]);

            // a long review is cut to 256 characters
            Api.Post(Cc + "setccreview", new { cc_id = id, review = new string('д', 300) }, headers);
            Assert.Equal(256, ((string)Api.Get(Cc + "getccreview/" + id, headers).Json["text"]).Length);

            // "work not done" on a performed appeal (setting not_performed 0): it stays closed, the request is noted
            Api.Post(Cc + "setccreview", new { cc_id = id, review = "Робота не виконана" }, headers);
            Assert.Equal(1, Convert.ToInt32(Api.Scalar("SELECT perfomed FROM contact_center WHERE id=@id AND not_performed=0", ("@id", id))));
            Assert.Equal("Запит заявника на доопрацювання через незадовільну оцінку.", (string)Api.Scalar("SELECT changes FROM cc_comment WHERE cc_id=@id", ("@id", id)));
        }

        // ---------------------------------------------------------------- statistics

        /// <summary>
        /// Appeals on a random day long ago: two in a city, district and street of their own, one there
        /// 40 days later and one in city 1 on the day. The city is marked deleted, so the dictionaries'
        /// city lists stay as they are (the statistics SQL doesn't look at deleted). The appeals are
        /// deleted again by the caller.
        /// </summary>
        private static long[] StatisticsAppeals(out DateTime day, out int city, out int distr)
        {
            // The city is inserted with deleted 1. The district and street hang under it, so the
            // test's appeals can be told apart by city and district id.
            city = Api.Insert("INSERT INTO dir_city (name, name_ukr, deleted, IsOsm, area_id) VALUES ('Тестовый город', 'Тестове місто', 1, 0, 1)");
            distr = Api.Insert("INSERT INTO dir_distr (name, name_ukr, city_id, short_name, deleted) VALUES ('Тестовый район', 'Тестовий район', @c, 'Тест.', 0)", ("@c", city));
            var street = Api.Insert("INSERT INTO dir_street (name, name_ukr, type, distr, deleted) VALUES ('Тестовая', 'Тестова', 1, @d, 0)", ("@d", distr));
            // A random day within 4000 days after 1995-01-01. It lies well in the past, so these
            // appeals stay outside the default last-30-days window.
            day = new DateTime(1995, 1, 1).AddDays(random.Next(0, 4000));
            var d = day;
            // Formats the day plus the given number of hours in the form the insert expects.
            string At(DateTime t, int hour) => t.AddHours(hour).ToString("yyyy-MM-dd HH:mm:ss");
            return new[]
            {
                NewAppeal(0, city, street, At(d, 10)), NewAppeal(0, city, street, At(d, 12)),
                NewAppeal(0, city, street, At(d.AddDays(40), 10)), NewAppeal(0, 1, 1, At(d, 11)),
            };
        }

        private static void DeleteAppeals(long[] ids)
            => Api.Scalar("DELETE FROM contact_center WHERE id IN (" + string.Join(",", ids) + ")");

        /// <summary>
        /// Asserts 200 and returns the single list line matching match, or null when none does;
        /// SingleOrDefault throws when more than one line matches.
        /// </summary>
        private static JToken Line(Api.Reply reply, Func<JToken, bool> match)
        {
            Assert.Equal(200, reply.Status);
            return reply.Json["list"].SingleOrDefault(match);
        }

        [Fact]
        public void Statistics_CountAppealsPerCauseCityDistrictAndDay()
        {
            var ids = StatisticsAppeals(out DateTime day, out int city, out int distr);
            try
            {
                // The range runs from the day before to the day after. It holds the two test-city
                // appeals at 10:00 and 12:00 but not the one 40 days later, and city_id leaves out
                // the city 1 appeal.
                var range = new { culture = "ua", incity = true, city_id = city, datefrom = day.AddDays(-1).ToString("yyyy-MM-dd"), dateto = day.AddDays(1).ToString("yyyy-MM-dd") };

                // Each grouping, by cause, city, district, day, or city and district per day,
                // counts the same two appeals.
                var perCause = Line(Api.Post(Cc + "getstatistics", range), l => (int)l["cityid"] == city);
                Assert.Equal(2, (int)perCause["count"]);
                Assert.Equal("Тестове місто", (string)perCause["city"]);
                Assert.Equal(1, (int)perCause["causeid"]);
                Assert.Equal(2, (int)Line(Api.Post(Cc + "getstatisticsds", range), l => (int)l["distrid"] == distr)["count"]);
                Assert.Equal(2, (int)Line(Api.Post(Cc + "getstatisticscpd", range), l => (int)l["cityid"] == city && (DateTime)l["date"] == day)["count"]);
                Assert.Equal(2, (int)Line(Api.Post(Cc + "getstatisticscpdds", range), l => (int)l["distrid"] == distr && (DateTime)l["date"] == day)["count"]);
                Assert.Equal(2, (int)Line(Api.Post(Cc + "getstatisticspc", range), l => (int)l["cityid"] == city)["count"]);
                Assert.Equal(2, (int)Line(Api.Post(Cc + "getstatisticspds", range), l => (int)l["distrid"] == distr)["count"]);
            }
            finally
            {
                DeleteAppeals(ids);
            }
        }

        [Fact]
        public void Statistics_Rules_CityAndDateFiltersCultureAndInCity()
        {
            var ids = StatisticsAppeals(out DateTime day, out int city, out int distr);
            try
            {
                var from = day.AddDays(-1).ToString("yyyy-MM-dd");
                var to = day.AddDays(1).ToString("yyyy-MM-dd");

                // the city filter: with it only that city, without it every city of the range
                var withCity = Api.Post(Cc + "getstatistics", new { culture = "ua", city_id = city, datefrom = from, dateto = to });
                Assert.All(withCity.Json["list"], l => Assert.Equal(city, (int)l["cityid"]));
                var allCities = Api.Post(Cc + "getstatistics", new { culture = "ua", datefrom = from, dateto = to });
                Assert.Equal(2, (int)Line(allCities, l => (int)l["cityid"] == city)["count"]);
                Assert.Contains(allCities.Json["list"], l => (int)l["cityid"] == 1);

                // the date filter applies only with both dates; the per-city-and-day counts take the last 30 days without them
                Assert.Equal(3, (int)Line(Api.Post(Cc + "getstatistics", new { culture = "ua", city_id = city, datefrom = from }), l => true)["count"]);
                // With no filters at all, getstatisticspc counts only recent days, which the old
                // random day never falls in.
                Assert.Null(Line(Api.Post(Cc + "getstatisticspc", new { }), l => (int)l["cityid"] == city));
                // A range up to 41 days after the day takes in all three test-city appeals.
                Assert.Equal(3, (int)Line(Api.Post(Cc + "getstatisticspc", new { datefrom = from, dateto = day.AddDays(41).ToString("yyyy-MM-dd") }), l => (int)l["cityid"] == city)["count"]);

                // another culture reads the names without _ukr; district statistics need incity
                Assert.Equal("Тестовый город", (string)Line(Api.Post(Cc + "getstatistics", new { culture = "ru", city_id = city, datefrom = from, dateto = to }), l => true)["city"]);
                // District statistics with incity false are refused.
                Assert.Equal(400, Api.Post(Cc + "getstatisticsds", new { culture = "ua", incity = false, city_id = city, datefrom = from, dateto = to }).Status);
            }
            finally
            {
                DeleteAppeals(ids);
            }
        }

        // ---------------------------------------------------------------- feedback and messengers

        [Fact]
        public void SendFeedback_MailsTheTextWithTheSignedInUser()
        {
            var headers = Api.SignedInClient(out int clientId, out string email);
            // Unique text, so the mail of this run can be told apart from earlier ones.
            var text = Api.Unique("Відгук ");
            var reply = Api.Post(Cc + "sendfeedback", new { text }, headers);
            Assert.Equal(200, reply.Status);
            Assert.Equal("success", (string)reply.Json["message"]);

            var mail = LastMail("feedback@cityportal.example", text);
            Assert.NotNull(mail);
            // The mail body names the sender as client id, surname and e-mail.
            Assert.Contains(clientId + " - Тест (" + email + ")", (string)mail["body"]);
        }

        [Fact]
        public void GetMessengersNumber_AnswersTheSetting()
        {
            var headers = Api.SignedInClient(out _, out _);
            var reply = Api.Get(Cc + "GetMessengersNumber", headers);
            Assert.Equal(200, reply.Status);
            // The answer is the config value under the key messengersPhone.
            Assert.Equal((string)Api.Scalar("SELECT value FROM config WHERE `key`='messengersPhone'"), (string)reply.Json["Value"]);
        }

        // ---------------------------------------------------------------- who may call

        [Fact]
        public void WithoutASignedInUser_AppealsAndResultsAreRefused_StatisticsAndFeedbackAnswer()
        {
            // Client 0, so the appeal belongs to no signed-in user.
            var id = NewAppeal(0);
            // Each listed GET without headers answers 401 with code 101.
            foreach (var path in new[] { "getcontacts", "getcountofcontacts", "getcontactspaged/1/10", "getcontact/" + id, "getccresult/" + id, "getccreview/" + id, "getcccommentandscore/" + id, "GetMessengersNumber" })
            {
                var reply = Api.Get(Cc + path);
                Assert.Equal(401, reply.Status);
                Assert.Equal(101, (int)reply.Json["code"]);
            }
            Assert.Equal(401, Api.Post(Cc + "deletecontact/" + id, null).Status);
            Assert.Equal(401, Api.Post(Cc + "setccresultscore", new { cc_id = id, score = 1 }).Status);
            // The refused delete and score left the appeal in place.
            Assert.Equal(1, Convert.ToInt32(Api.Scalar("SELECT COUNT(*) FROM contact_center WHERE id=@id", ("@id", id))));

            // a token that no session knows
            var stale = Api.Get(Cc + "getcontacts", new Dictionary<string, string> { ["Authorization"] = "BASIC " + Convert.ToBase64String(Encoding.UTF8.GetBytes("nosuchtoken:")), ["API-KEY"] = "nokey" });
            Assert.Equal(401, stale.Status);
            // A token that matches no session answers 401 with code 103, unlike the 101 given when
            // headers are missing.
            Assert.Equal(103, (int)stale.Json["code"]);

            // the statistics check no user (whatever BaseService.AuthenticationNeeded decides), nor does feedback
            Assert.Equal(200, Api.Post(Cc + "getstatisticspc", new { }).Status);
            Assert.Equal(200, Api.Post(Cc + "sendfeedback", new { text = Api.Unique("Анонімно ") }).Status);
        }

        [Fact]
        public void UnknownAndOthersAppeals_NotFoundOrNotListed()
        {
            var owner = Api.SignedInClient(out int ownerId, out _);
            var other = Api.SignedInClient(out _, out _);
            var id = NewAppeal(ownerId);
            // The owner scores the appeal, which the other client must not see.
            Api.Post(Cc + "setccresultscore", new { cc_id = id, score = 4 }, owner);

            // another user's appeal is not in their list or count, nor is the owner's score theirs
            Assert.Empty(Api.Get(Cc + "getcontacts", other).Json["list"]);
            Assert.Equal(0, (int)Api.Get(Cc + "getcountofcontacts", other).Json["count"]);
            // For another user's appeal, reading score and comment and deleting are refused, while
            // the owner still reads score 4 and still has the appeal.
            Assert.Equal(400, Api.Get(Cc + "getcccommentandscore/" + id, other).Status);
            Assert.Equal(4, (int)Api.Get(Cc + "getcccommentandscore/" + id, owner).Json["score"]);
            Assert.Equal(400, Api.Post(Cc + "deletecontact/" + id, null, other).Status);
            Assert.Equal(1, (int)Api.Get(Cc + "getcountofcontacts", owner).Json["count"]);

            const long unknown = 999999999999;
            // An unknown appeal id is refused with code 104 for get, delete and reading score and
            // comment.
            foreach (var reply in new[] { Api.Get(Cc + "getcontact/" + unknown, owner), Api.Post(Cc + "deletecontact/" + unknown, null, owner), Api.Get(Cc + "getcccommentandscore/" + unknown, owner) })
            {
                Assert.Equal(400, reply.Status);
                Assert.Equal(104, (int)reply.Json["code"]);
            }
            // Writing to an unknown appeal answers id -1, and reading its result gives empty text
            // instead of a refusal.
            Assert.Equal(-1, (long)Api.Post(Cc + "setccresultscore", new { cc_id = unknown, score = 4 }, owner).Json["id"]);
            Assert.Equal(-1, (long)Api.Post(Cc + "setccreview", new { cc_id = unknown, review = "Добре" }, owner).Json["id"]);
            Assert.Equal("", (string)Api.Get(Cc + "getccresult/" + unknown, owner).Json["text"]);
        }
    }
}
