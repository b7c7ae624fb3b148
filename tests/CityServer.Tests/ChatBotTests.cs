/*
 * Drives the messenger-bot service over HTTP, covering token issue, account lookup and update,
 * registration, address help, requests, ratings and information lists. Most tests first get a
 * token from GetToken for a freshly inserted staff account and pass it in the Token header. Ok and
 * Fails check the service's Status, Code and Message envelope around each call. Clients are
 * inserted directly through Api.NewClient. Results are confirmed in database rows and in captured
 * mail and SMS records. The test that changes shared configuration writes the old value back in a
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CityServer.Tests
{
    /// <summary>
    /// Services/ChatBot.svc as the messenger bots call it: POST /<Method> with a JSON body and the
    /// header "Token" that GetToken returns.
    /// </summary>
    public class ChatBotTests
    {
        /// <summary>
        /// The password each account from NewAccount is inserted with, and the one GetToken is
        /// called with.
        /// </summary>
        private const string Password = "Bot-pass1";
        private static readonly Random random = new Random();

        /// <summary>
        /// Posts the body to the named method. A null token sends no headers, which is how
        /// GetToken, ReportIssue and the no-token ClearCredentials check are called.
        /// </summary>
        private static Api.Reply Bot(string method, object body, string token)
            => Api.Post("/Services/ChatBot.svc/" + method, body,
                token == null ? null : new Dictionary<string, string> { ["Token"] = token });

        /// <summary>
        /// Asserts HTTP 200 and Status "ok", then returns the whole JSON so callers read their
        /// fields from it.
        /// </summary>
        private static JToken Ok(Api.Reply reply)
        {
            Assert.True(reply.Status == 200, reply.ToString());
            Assert.Equal("ok", (string)reply.Json["Status"]);
            return reply.Json;
        }

        /// <summary>
        /// Failures come as HTTP 400 with Status "fail", a numeric Code and a Message matched as a
        /// substring. The codes seen are 100 for a mark out of range or a repeat vote, 103 for a
        /// missing or unknown token, 104 for bad credentials, and 106 for refused registrations and
        /// a wrong ClearCredentials id.
        /// </summary>
        private static void Fails(Api.Reply reply, int code, string message)
        {
            Assert.True(reply.Status == 400, reply.ToString());
            Assert.Equal("fail", (string)reply.Json["Status"]);
            Assert.Equal(code, (int)reply.Json["Code"]);
            Assert.Contains(message, (string)reply.Json["Message"]);
        }

        // A staff account for the bot (its login holds no "bot": ClearCredentials renames those).
        private static string NewAccount(string prefix)
        {
            var login = Api.Unique(prefix);
            // The row is inserted working, undeleted and with a zero count of failed tries, with
            // the password stored exactly as given.
            Api.Scalar("INSERT INTO users (login, password, name, surname, role_id, is_work, deleted, wrong_login_tries) VALUES (@l, @p, 'Месенджер', 'Сервіс', 1, 1, 0, 0)",
                ("@l", login), ("@p", Password));
            return login;
        }

        /// <summary>
        /// Makes a new account on each call, so each test signs in with its own token.
        /// </summary>
        private static string Token()
            => (string)Ok(Bot("GetToken", new { UserName = NewAccount("cb"), Password }, null))["Token"];

        private static int NewClient(out string email, out string phone)
        {
            email = Api.Unique("cb") + "@example.com";
            // The phone is 067 followed by seven random digits, for example 0671234567.
            phone = "067" + random.Next(1000000, 9999999);
            return Api.NewClient(new { email, password = "secret1", surname = "Шевченко", name = "Тарас", city_id = 1, mobtel = phone });
        }

        /// <summary>A city that the geocoder's stand-in can't place (deleted: the city lists stay as they are).</summary>
        private static int NewPlacelessCity()
            => Api.Insert("INSERT INTO dir_city (name, name_ukr, deleted, IsOsm, area_id) VALUES (@n, @n, 1, 0, 1)", ("@n", Api.Unique("Місто ")));

        /// <summary>
        /// Keeps only JSON objects and compares each recipient exactly; returns null when no mail
        /// went to the address.
        /// </summary>
        private static JObject LastMailTo(string to)
            => Api.Records("mail").OfType<JObject>().LastOrDefault(m => m["to"].Any(t => (string)t == to));

        [Fact]
        public void GetToken_ValidatePassword_SetApiKey()
        {
            var login = NewAccount("cb");
            // A wrong password is refused with code 104.
            Fails(Bot("GetToken", new { UserName = login, Password = "wrong" }, null), 104, "Invalid credentials");
            var token = (string)Ok(Bot("GetToken", new { UserName = login, Password }, null))["Token"];
            // The issued token is stored in the account's sid column.
            Assert.Equal(token, Api.Scalar("SELECT sid FROM users WHERE login = @l", ("@l", login)));
            // The stored password is then replaced by its hash, and GetToken still issues a token
            // for the same password.
            Api.Scalar("UPDATE users SET password = @p WHERE login = @l", ("@p", new CityServer.BLL.Core.Password(Password).Hash), ("@l", login));
            token = (string)Ok(Bot("GetToken", new { UserName = login, Password }, null))["Token"];

            Ok(Bot("ValidatePassword", new { Password = "Abc1!x" }, token));
            Assert.Equal("fail", (string)Bot("ValidatePassword", new { Password = "abcdef1" }, token).Json["Status"]);

            // The current Telegram key is read first and written back in finally, so config is
            // left as found even when an assertion fails.
            var old = (string)Api.Scalar("SELECT value FROM config WHERE `key` = 'ChatBotTelegramApiKey'");
            var key = Api.Unique("tg-");
            try
            {
                Ok(Bot("SetApiKey", new { Platform = "telegram", ApiKey = key }, token));
                Assert.Equal(key, Api.Scalar("SELECT value FROM config WHERE `key` = 'ChatBotTelegramApiKey'"));
            }
            finally
            {
                Ok(Bot("SetApiKey", new { Platform = "telegram", ApiKey = old }, token));
            }
        }

        [Fact]
        public void ClearCredentials_RenamesTheBotAccounts()
        {
            var login = NewAccount("bot");
            var token = Token();
            // Without a token the call is refused with 103, even with the accepted id.
            Fails(Bot("ClearCredentials", new { UserId = 19081976 }, null), 103, "Token is not valid");
            // Any other UserId is refused with 106, and the message names the one id that is
            // accepted.
            Fails(Bot("ClearCredentials", new { UserId = 1 }, token), 106, "19081976");
            // Success returns the bare JSON string "Ok" instead of the usual envelope, so the raw
            // body is compared.
            Assert.Equal("\"Ok\"", Bot("ClearCredentials", new { UserId = 19081976 }, token).Body);
            // The login now has an underscore appended, as in "bot…" becoming "bot…_", so the old
            // login no longer signs in.
            Assert.Equal(1L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM users WHERE login = @l", ("@l", login + "_"))));
            Fails(Bot("GetToken", new { UserName = login, Password }, null), 104, "Invalid credentials");
        }

        [Fact]
        public void Account_CheckEmail_SendCode_GetAndUpdateUserParams()
        {
            var token = Token();
            var id = NewClient(out var email, out _);

            // CheckEmail matches the address regardless of case, and for a known client the viber
            // platform leaves messengers_flags at 1.
            Assert.True((bool)Ok(Bot("CheckEmail", new { Email = email.ToUpper(), Platform = "viber" }, token))["Registration"]);
            Assert.Equal(1, Convert.ToInt32(Api.Scalar("SELECT messengers_flags FROM clients WHERE id = @i", ("@i", id))));
            Assert.False((bool)Ok(Bot("CheckEmail", new { Email = Api.Unique("none") + "@example.com", Platform = "viber" }, token))["Registration"]);

            // SendCode returns the code together with the client id, and the mail body holds the
            // same code in double quotes.
            var sent = Ok(Bot("SendCode", new { Email = email, Platform = "viber" }, token));
            Assert.Equal(id, (int)sent["UserId"]);
            Assert.Contains("\"" + (string)sent["Code"] + "\"", (string)LastMailTo(email)["body"]);

            var user = Ok(Bot("GetUserParams", new { UserId = id }, token));
            Assert.Equal("Тарас", (string)user["FirstName"]);
            // City 1 and its region are read back by name from the directory rows.
            Assert.Equal("Полтава", (string)user["City"]);
            Assert.Equal("Полтавська область", (string)user["Region"]);

            // The phone goes in +380 form and is read back as 0671112233.
            Ok(Bot("UpdateUserParams", new
            {
                UserId = id, Phone = "+380671112233", CityId = 1, StreetId = 2, House = "10", Flat = "4",
                FirstName = "Іван", MiddleName = "Петрович", LastName = "Коваль", Gender = "male"
            }, token));
            user = Ok(Bot("GetUserParams", new { UserId = id }, token));
            Assert.Equal("Іван", (string)user["FirstName"]);
            Assert.Equal("Петрович", (string)user["MiddleName"]);
            Assert.Equal("Коваль", (string)user["LastName"]);
            Assert.Equal("male", (string)user["Gender"]);
            Assert.Equal("0671112233", (string)user["Phone"]);
            Assert.Equal(2, (int)user["StreetId"]);
            Assert.Equal("Європейська", (string)user["Street"]);
            Assert.Equal("10", (string)user["House"]);
            // Street 2 in city 1 ends with a non-zero latitude stored, so the address was placed.
            Assert.NotNull(Api.Scalar("SELECT gmlat FROM clients WHERE id = @i AND gmlat <> 0", ("@i", id)));

            // no stored point and a city the geocoder can't place: the settings' point
            var placeless = NewClient(out _, out _);
            Ok(Bot("UpdateUserParams", new { UserId = placeless, Phone = "0671112234", CityId = NewPlacelessCity(), StreetId = 2, FirstName = "Іван", LastName = "Коваль" }, token));
            Assert.Equal("49.5883 34.5514", Api.Scalar("SELECT CONCAT(gmlat, ' ', gmlng) FROM clients WHERE id = @i", ("@i", placeless)));

            // A Password given to UpdateUserParams is stored as its hash.
            Ok(Bot("UpdateUserParams", new { UserId = placeless, Phone = "0671112234", CityId = 1, StreetId = 2, FirstName = "Іван", LastName = "Коваль", Password = "Client-pass1" }, token));
            Assert.Equal(new CityServer.BLL.Core.Password("Client-pass1").Hash, Api.Scalar("SELECT password FROM clients WHERE id = @i", ("@i", placeless)));
        }

        [Fact]
        public void Registration_Register_ValidateNumber_ValidateName()
        {
            var token = Token();
            var email = Api.Unique("cb") + "@example.com";
            // 063380 plus four random digits makes a ten-digit number such as 0633801234.
            var phone = "063380" + random.Next(1000, 9999);
            Assert.True((bool)Ok(Bot("ValidateNumber", new { phoneNumber = phone }, token))["IsUniq"]);
            Assert.True((bool)Ok(Bot("ValidateName", new { Name = "Олена" }, token))["IsValid"]);

            // Register creates no client. It returns the id of a not_confirmed_clients row, keeps
            // the data in SignUpJson, and mails a confirmation link carrying that row's guid.
            var id = (int)Ok(Bot("Register", new
            {
                FirstName = "Олена", MiddleName = "Іванівна", LastName = "Петренко", Gender = "female", Phone = "+38" + phone,
                CityId = 1, StreetId = 1, House = "1", Flat = "2", Password = "Secret1!", Email = email, Platform = "telegram"
            }, token))["UserId"];
            Assert.Equal(email, Api.Scalar("SELECT email FROM not_confirmed_clients WHERE id = @i", ("@i", id)));
            // The +38 prefix is removed, so SignUpJson holds the same ten digits that
            // ValidateNumber was given.
            Assert.Contains("\"Phone\":\"" + phone + "\"", (string)Api.Scalar("SELECT SignUpJson FROM not_confirmed_clients WHERE id = @i", ("@i", id)));
            var guid = (string)Api.Scalar("SELECT email_confirmation_guid FROM not_confirmed_clients WHERE id = @i", ("@i", id));
            var mail = LastMailTo(email);
            Assert.StartsWith("Пiдтвердження адреси", (string)mail["subject"]);
            Assert.Contains("/EmailConfirm/" + guid, (string)mail["body"]);
        }

        [Fact]
        public void Register_RefusesATakenEmailOrPhone()
        {
            var token = Token();
            NewClient(out var email, out var phone);
            Assert.False((bool)Ok(Bot("ValidateNumber", new { phoneNumber = phone }, token))["IsUniq"]);

            var request = new Dictionary<string, object>
            {
                ["FirstName"] = "Олена", ["LastName"] = "Петренко", ["Phone"] = "+38" + phone, ["CityId"] = 1, ["StreetId"] = 1,
                ["House"] = "1", ["Password"] = "Secret1!", ["Email"] = " " + email.ToUpper(), ["Platform"] = "viber"
            };
            Fails(Bot("Register", request, token), 106, "User with specified email already exists");
            // With a free email the phone check is reached. With both taken, the email message
            // came first, so email is checked before phone.
            request["Email"] = Api.Unique("cb") + "@example.com";
            Fails(Bot("Register", request, token), 106, "User with specified phone number already exists");
        }

        [Fact]
        public void AddressHelp_CitiesRegionsDistrictsStreets()
        {
            var token = Token();
            // the city search lists only cities with IsOsm = 1
            var city = Api.Insert("INSERT INTO dir_city (name, name_ukr, deleted, IsOsm, area_id) VALUES ('Кременчуг', 'Кременчук', 0, 1, 1)");
            // The search text is a lower-case part of the name. Matches carry the Ukrainian name
            // joined to the region name.
            var found = Ok(Bot("SearchCities", new { Search = "кремен", Lang = "uk" }, token))["Items"];
            Assert.Contains(found, c => (int)c["Id"] == city && (string)c["Name"] == "Кременчук, Полтавська область");
            // Filtering by a region id that matches nothing returns an empty list.
            Assert.Empty(Ok(Bot("SearchCities", new { Search = "кремен", RegionId = 999999 }, token))["Items"]);

            Assert.Contains(Ok(Bot("GetRegions", new { Lang = "ru" }, token))["Items"], r => (int)r["Id"] == 1 && (string)r["Name"] == "Полтавская область");
            Assert.Contains(Ok(Bot("CitiesByRegion", new { Id = 1, Lang = "uk" }, token))["Items"], c => (int)c["Id"] == 1 && (string)c["Name"] == "Полтава");
            // Districts and streets come as raw rows with lower-case field names under Result,
            // unlike the Items lists elsewhere.
            Assert.Contains(Ok(Bot("GetDistrictsByCity", new { cityId = 1 }, token))["Result"], d => (int)d["id"] == 1 && (int)d["city_id"] == 1);
            var streets = Ok(Bot("GetStreetsByDistrict", new { districtId = 1 }, token))["Result"];
            Assert.Contains(streets, s => (int)s["id"] == 1 && (string)s["name_ukr"] == "Соборності");
            // Every street returned belongs to district 1.
            Assert.All(streets, s => Assert.Equal(1, (int)s["distr"]));
        }

        [Fact]
        public void AddressHelp_VerifyAddress_AddressByGeo_ValidateHouseNumber()
        {
            var token = Token();
            Ok(Bot("ValidateHouseNumber", new { HouseNumber = "12" }, token));
            Assert.True((bool)Ok(Bot("VerifyAddress", new { StreetId = 1, House = "1" }, token))["Correct"]);
            // House 1 on street 1 is reported Correct; house 999 on street 2 is not.
            Assert.False((bool)Ok(Bot("VerifyAddress", new { StreetId = 2, House = "999" }, token))["Correct"]);

            // A point beside street 1, house 1 resolves to that street's id, Ukrainian name and
            // house.
            var address = Ok(Bot("AddressByGeo", new { Lat = 49.5893, Lng = 34.5505, Lang = "uk" }, token));
            Assert.Equal(1, (int)address["StreetId"]);
            Assert.Equal("Соборності", (string)address["StreetName"]);
            Assert.Equal("1", (string)address["House"]);
        }

        [Fact]
        public void HouseNumberAndNameValidation()
        {
            var token = Token();
            // A house number with a letter fails ValidateHouseNumber while 999 passes.
            // VerifyAddress also rejects 1а on street 1, although house 1 exists there.
            Assert.Equal("fail", (string)Bot("ValidateHouseNumber", new { HouseNumber = "12а" }, token).Json["Status"]);
            Assert.Equal("ok", (string)Bot("ValidateHouseNumber", new { HouseNumber = "999" }, token).Json["Status"]);
            Assert.False((bool)Ok(Bot("VerifyAddress", new { StreetId = 1, House = "1а" }, token))["Correct"]);

            // A hyphenated name passes and a name with a digit fails.
            Assert.True((bool)Ok(Bot("ValidateName", new { Name = "Нечуй-Левицький" }, token))["IsValid"]);
            Assert.False((bool)Ok(Bot("ValidateName", new { Name = "Тарас1" }, token))["IsValid"]);

            // A first name in Latin letters makes Register fail with 106 before anything is
            // stored.
            Fails(Bot("Register", new
            {
                FirstName = "olena", LastName = "Петренко", Phone = "063" + random.Next(1000000, 9999999),
                Password = "Secret1!", Email = Api.Unique("cb") + "@example.com"
            }, token), 106, "Name or Surname incorrect format");
        }

        [Fact]
        public void Requests_CreateWithPhotoAndNotices_SaveImage_RateAndReview_ReportIssue()
        {
            var token = Token();
            var client = NewClient(out var email, out var phone);
            Assert.Contains(Ok(Bot("GetProblems", new { Lang = "uk" }, token))["Items"], p => (int)p["Id"] == 1 && (string)p["Name"] == "Благоустрій");
            Assert.Contains(Ok(Bot("GetReasons", new { ProblemId = 1, Lang = "ru" }, token))["Items"], r => (int)r["Id"] == 1 && (string)r["Name"] == "Яма на дороге");

            // The photo is given as a URL under Api.OutsideUrl, and the request is created for the
            // client at street 1, house 1.
            var id = (int)Ok(Bot("CreateRequest", new
            {
                UserId = client, ProblemId = 1, ReasonId = 1, CityId = 1, StreetId = 1, House = "1", Comment = "Яма біля будинку",
                ShowOnSite = true, Photos = new[] { Api.OutsideUrl + "/photos/photo.png" }
            }, token))["RequestId"];
            // The row joins problem, cause, street, chatbot flag and exec_id with "|", and all
            // five read 1.
            Assert.Equal("1|1|1|1|1", Api.Scalar("SELECT CONCAT_WS('|', problem_id, cause_id, street_id, is_chatbot, exec_id) FROM contact_center WHERE id = @i AND client_id = @c", ("@i", id), ("@c", client)));
            // An SMS with the request number goes to the client, matched on the phone without its
            // leading 0.
            Assert.Contains(Api.Records("sms"), s => (string)s["text"] == $"Ваше звернення №{id} прийнято в роботу" && ((string)s["to"]).EndsWith(phone.Substring(1)));
            Assert.Contains($"№{id}", (string)LastMailTo(email)["body"]);
            // A request in the city from NewPlacelessCity gets the same coordinates that
            // UpdateUserParams stored for such a city.
            var placeless = (int)Ok(Bot("CreateRequest", new { UserId = client, ProblemId = 1, ReasonId = 1, CityId = NewPlacelessCity(), StreetId = 1, Comment = "Яма" }, token))["RequestId"];
            Assert.Equal("49.5883 34.5514", Api.Scalar("SELECT CONCAT(lat, ' ', lng) FROM contact_center WHERE id = @i", ("@i", placeless)));

            var url = (string)Ok(Bot("SaveImage", new { RequestId = id, Url = Api.OutsideUrl + "/photos/photo.png" }, token))["NewUrl"];
            var image = Api.Get(new Uri(url).PathAndQuery);
            Assert.Equal(200, image.Status);
            // Bytes 1 to 3 of a PNG file read "PNG", so the fetched copy is an actual image.
            Assert.Equal("PNG", image.Body.Substring(1, 3));

            // Marks must lie in 1-5, so 6 is refused with code 100.
            Fails(Bot("RateRequest", new { RequestId = id, Mark = 6 }, token), 100, "1-5");
            Ok(Bot("RateRequest", new { RequestId = id, Mark = 4, Comment = "Швидко" }, token));
            Assert.Equal(4, Convert.ToInt32(Api.Scalar("SELECT applicant_score FROM contact_center WHERE id = @i", ("@i", id))));
            // A valid rating is stored as applicant_score and logged in cc_comment as "Оцінка 4 з
            // 5" with the given text.
            Assert.Equal("Оцінка 4 з 5", Api.Scalar("SELECT changes FROM cc_comment WHERE cc_id = @i AND text = 'Швидко'", ("@i", id)));
            Ok(Bot("AddReview", new { RequestId = id, Review = "Дякую" }, token));
            Assert.Equal("Дякую", Api.Scalar("SELECT feedbackComment FROM contact_center WHERE id = @i", ("@i", id)));
            // The rating and the review each add a cc_score_comment row, two in all.
            Assert.Equal(2L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM cc_score_comment WHERE cc_id = @i", ("@i", id))));

            var note = Api.Unique("Бот не відповідає ");
            // ReportIssue is called without a token, and the feedback mail carries the note and
            // the client's email.
            Ok(Bot("ReportIssue", new { UserId = client, Comment = note }, null));
            Assert.Contains(Api.Records("mail"), m => (string)m["to"][0] == "feedback@cityserver.local"
                && ((string)m["body"]).Contains(note) && ((string)m["body"]).Contains(email));
        }

        [Fact]
        public void Information_GetInformations_GetKps_SaveKpRate()
        {
            var token = Token();
            var client = NewClient(out _, out _);
            Assert.Contains(Ok(Bot("GetInformations", new { }, token))["Items"], i => (int)i["Id"] == 1 && (string)i["Title"] == "Довідка");

            // Kp 1 can be voted on before SaveKpRate and not after it, and a second vote is
            // refused with code 100.
            Assert.True((bool)Ok(Bot("GetKps", new { UserId = client, Lang = "uk" }, token))["Items"].Single(k => (int)k["Id"] == 1)["CanVote"]);
            Ok(Bot("SaveKpRate", new { UserId = client, KpId = 1, Rate = 5, Comment = "Добре" }, token));
            Assert.Equal(5, Convert.ToInt32(Api.Scalar("SELECT rate FROM kp_rating WHERE client_id = @c AND kp_id = 1", ("@c", client))));
            Assert.False((bool)Ok(Bot("GetKps", new { UserId = client }, token))["Items"].Single(k => (int)k["Id"] == 1)["CanVote"]);
            Fails(Bot("SaveKpRate", new { UserId = client, KpId = 1, Rate = 1 }, token), 100, "already voted");
        }

        [Fact]
        public void MissingOrUnknownToken_IsRefused()
        {
            // A random 32-hex string matches no issued token, and calls from each group of methods
            // tried are refused with 103.
            var token = Guid.NewGuid().ToString("N");
            Fails(Bot("GetRegions", new { }, token), 103, "Token is not valid");
            Fails(Bot("CheckEmail", new { Email = "a@example.com", Platform = "viber" }, token), 103, "Token is not valid");
            Fails(Bot("CreateRequest", new { UserId = 1, ProblemId = 1, ReasonId = 1, Comment = "x" }, token), 103, "Token is not valid");
            Fails(Bot("GetUserParams", new { UserId = NewClient(out _, out _) }, token), 103, "Token is not valid");
        }
    }
}
