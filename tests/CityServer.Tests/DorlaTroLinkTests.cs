/*
 * Exercises the DorlaTroLink service end to end over HTTP, checking both its JSON replies and the
 * rows, files, SMS and mail records it leaves behind. Post and Call wrap Api.Post and attach a
 * bearer token. Call uses one token that GetToken issues the first time any test calls it, and
 * every later Call reuses it. Tests make their own clients, requests and filter rows with random
 * phones, ids and time windows, so they don't rely on rows from other runs. Ok and Refused check
 * the shape of a success or a refusal before a test reads the body.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CityServer.Tests
{
    /// <summary>
    /// The link API for an outside request system (/Services/DorlaTroLink.svc), called as that system
    /// does: a service token from GetToken for an API key of the setting "DorlaTroApiKeys", then
    /// "Authorization: Bearer &lt;token&gt;" on every call.
    /// </summary>
    public class DorlaTroLinkTests
    {
        /// <summary>
        /// Relative path that each method name is appended to, so "GetToken" becomes
        /// "/Services/DorlaTroLink.svc/GetToken".
        /// </summary>
        private const string Service = "/Services/DorlaTroLink.svc/";
        private const string ApiKey = "local-dorlatro-key";
        /// <summary>
        /// GetToken is called only once, on first use, and every test that goes through Call shares
        /// the result; Lazy's default mode also caches an exception, so if that first call fails,
        /// every later Call throws too.
        /// </summary>
        private static readonly Lazy<string> token = new Lazy<string>(() => (string)Post("GetToken", new { ApiKey }, null).Json["Token"]);

        /// <summary>
        /// A null bearer sends no header dictionary at all, which is how GetToken and the tests
        /// without a token are called.
        /// </summary>
        private static Api.Reply Post(string method, object body, string bearer)
            => Api.Post(Service + method, body, bearer == null ? null : new Dictionary<string, string> { ["Authorization"] = "Bearer " + bearer });

        private static Api.Reply Call(string method, object body = null) => Post(method, body, token.Value);

        /// <summary>
        /// Fails with the whole reply as its message when the status is not 200, so the server's
        /// answer shows in the test output.
        /// </summary>
        private static JToken Ok(Api.Reply reply)
        {
            Assert.True(reply.Status == 200, reply.ToString());
            return reply.Json;
        }

        /// <summary>
        /// A refusal must have HTTP 400, a JSON Status of "fail" and exactly the expected numeric
        /// Code.
        /// </summary>
        private static void Refused(Api.Reply reply, int code)
        {
            Assert.Equal(400, reply.Status);
            Assert.Equal("fail", (string)reply.Json["Status"]);
            Assert.Equal(code, (int)reply.Json["Code"]);
        }

        /// <summary>
        /// Seeds each Random from a new Guid so calls made in quick succession still differ; the
        /// result is "50" plus seven digits, such as "501234567", which the tests sometimes send
        /// with "+380" in front.
        /// </summary>
        private static string UniquePhone() => "50" + new Random(Guid.NewGuid().GetHashCode()).Next(1000000, 9999999);

        /// <summary>
        /// Creates a client through Api.NewClient with fixed address and credential fields and
        /// returns its id; several clients may share a phone or a name.
        /// </summary>
        private static int NewClient(string phone, string surname = "Тестенко", string name = "Іван", string email = null)
            => Api.NewClient(new { surname, name, middle_name = "Петрович", mobtel = phone, email, password = "secret1", sid = "sid1", city_id = 1, street_id = 1, house = "1", gender = 1 });

        /// <summary>
        /// Creates a request for the client on street 1, house 1, flat 5 and returns the Id from
        /// the reply; when photos is null it is sent as a JSON null.
        /// </summary>
        private static long NewRequest(int clientId, IEnumerable<string> photos = null)
            => (long)Ok(Call("CreateRequest", new { UserId = clientId, ProblemId = 1, ReasonId = 1, StreetId = 1, House = "1", Flat = "5", Comment = "Яма біля будинку", ShowOnSite = true, Photos = photos }))["Id"];

        /// <summary>
        /// A JWT as ApiTokenService writes it, signed with HMAC-SHA256 under the given key.
        /// </summary>
        private static string Jwt(string apiKey, DateTime notBefore, DateTime expires, byte[] key)
        {
            // Base64url as JWT uses it: padding dropped and '+' and '/' swapped, so "ab+/=="
            // becomes "ab-_".
            string B64(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // The tests pass values taken from DateTime.UtcNow, so the offset is zero and the
            // seconds are true Unix time.
            long Unix(DateTime d) => new DateTimeOffset(d).ToUnixTimeSeconds();
            var header = B64(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}"));
            // Claims go in this order and with these names; the server decides which of them it
            // checks.
            var payload = B64(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { apikey = apiKey, nbf = Unix(notBefore), exp = Unix(expires), iss = "CityServer", aud = "CityServer" })));
            // The signature is HMAC-SHA256 over the ASCII text "header.payload", base64url-encoded
            // as the third part.
            using (var hmac = new HMACSHA256(key))
                return header + "." + payload + "." + B64(hmac.ComputeHash(Encoding.ASCII.GetBytes(header + "." + payload)));
        }

        /// <summary>
        /// Writes a quoted WCF-style date "\/Date(ms)\/"; the DateTime values from FilterRequests
        /// have no Kind, so DateTimeOffset treats them as local time before converting to Unix
        /// milliseconds.
        /// </summary>
        private static string JsonDate(DateTime local) => "\"\\/Date(" + new DateTimeOffset(local).ToUnixTimeMilliseconds() + ")\\/\"";

        [Fact]
        public void GetToken_GivesATokenForAListedKey()
        {
            var json = Ok(Post("GetToken", new { ApiKey }, null));
            Assert.Equal("ok", (string)json["Status"]);
            Ok(Post("GetRegions", new { Lang = "ua" }, (string)json["Token"]));
        }

        [Fact]
        public void GetToken_RefusesAKeyNotListed()
        {
            Refused(Post("GetToken", new { ApiKey = "wrong-key" }, null), 105);
            Refused(Post("GetToken", new { }, null), 105);
        }

        [Fact]
        public void Calls_NeedAValidUnexpiredTokenOfAListedKey()
        {
            // Builds the signing key as the server is expected to: the SHA-256 of the UTF-8 bytes
            // of the config value, read from the database so the test tokens match the server's.
            var key = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes((string)Api.Scalar("SELECT value FROM config WHERE `key` = 'DorlaTroTokenSecret'")));
            var now = DateTime.UtcNow;
            object body = new { Lang = "ua" };

            // A token whose window spans now is accepted; each of the three calls after it fails
            // one condition and must be refused with code 105.
            Ok(Post("GetRegions", body, Jwt(ApiKey, now.AddMinutes(-1), now.AddHours(1), key)));
            // No Authorization header at all.
            Refused(Api.Post(Service + "GetRegions", body), 105);
            // Signed correctly but expired a day ago.
            Refused(Post("GetRegions", body, Jwt(ApiKey, now.AddDays(-2), now.AddDays(-1), key)), 105);
            // Signed correctly and current, but for a key that is not in the list.
            Refused(Post("GetRegions", body, Jwt("unlisted-key", now.AddMinutes(-1), now.AddHours(1), key)), 105);
        }

        [Fact]
        public void CreateUser_StoresTheClientWithoutTheCountryCodeAndRefusesItsPhoneAgain()
        {
            var phone = UniquePhone();
            var email = Api.Unique("dt") + "@example.com";
            // Both phones are sent with the "+380" prefix; the check below expects the stored
            // mobtel to be the bare nine digits.
            var json = Ok(Call("CreateUser", new { surname = "Коваленко", name = "Ольга", middle_name = "Іванівна", city_id = 1, tel = "+380" + phone, mobtel = "+380" + phone, street_id = 1, house = "2", email, password = "pw1", gender = 2, birthdayDate = "1990-05-01" }));
            var id = (int)json["Id"];
            Assert.Equal(phone, Api.Scalar("SELECT mobtel FROM clients WHERE id = @id", ("@id", id)));
            Assert.Equal(email, Api.Scalar("SELECT email FROM clients WHERE id = @id", ("@id", id)));
            Assert.NotNull(Api.Scalar("SELECT sid FROM clients WHERE id = @id", ("@id", id)) as string);
            // The stored password must equal the hash that Password computes for the same plain
            // text.
            Assert.Equal(new CityServer.BLL.Core.Password("pw1").Hash, Api.Scalar("SELECT password FROM clients WHERE id = @id", ("@id", id)));

            // Same mobile number, again with "+380", so the prefix is stripped before the
            // duplicate check; refused with code 106 and the "User Exist" message.
            var again = Call("CreateUser", new { surname = "Коваленко", name = "Ольга", tel = phone, mobtel = "+380" + phone, street_id = 1 });
            Refused(again, 106);
            Assert.Equal("User Exist", (string)again.Json["Message"]);

            // A fresh phone with no city, gender or birthday is still accepted, so those fields
            // are optional.
            Ok(Call("CreateUser", new { surname = "Коваленко", name = "Ольга", mobtel = UniquePhone(), street_id = 1, house = "2", email = Api.Unique("dt") + "@example.com", password = "pw1" }));
        }

        [Fact]
        public void GetUser_FindsTheClientByPhoneWithoutCredentials()
        {
            var phone = UniquePhone();
            var id = NewClient(phone);
            var json = Ok(Call("GetUser", new { PhoneNumber = phone }));
            Assert.Equal(id, (int)json["id"]);
            Assert.Equal("Тестенко", (string)json["surname"]);
            // The reply must leave out the credential fields password and sid.
            Assert.Null(json["password"]);
            Assert.Null(json["sid"]);

            // An unknown phone is not refused: the reply is 200 with a Msg text instead of a
            // client.
            Assert.Equal("Користувача не знайдено", (string)Ok(Call("GetUser", new { PhoneNumber = UniquePhone() }))["Msg"]);
        }

        [Fact]
        public void GetUsers_ListsTheClientsOfAPhoneOrOfANameWithoutCredentials()
        {
            var phone = UniquePhone();
            var surname = Api.Unique("Прізвище");
            var first = NewClient(phone, surname, "Петро");
            var second = NewClient(phone, surname, "Марія");

            var all = (JArray)Ok(Call("GetUsers", new { PhoneNumber = phone }));
            // Both clients share the phone; ids are sorted because the reply order is not relied
            // on.
            Assert.Equal(new[] { first, second }, all.Select(c => (int)c["id"]).OrderBy(i => i));
            Assert.All(all, c => Assert.Null(c["password"]));

            // A third client with the same surname and first name but another phone shows that
            // Name and Surname narrow the phone match and do not replace it.
            NewClient(UniquePhone(), surname, "Марія");
            var named = (JArray)Ok(Call("GetUsers", new { PhoneNumber = phone, Name = "Марія", Surname = surname }));
            Assert.Equal(second, (int)named.Single()["id"]);

            // An empty result is again 200 with a Msg, not a refusal.
            Assert.Equal("Лист користувачів пустий", (string)Ok(Call("GetUsers", new { PhoneNumber = UniquePhone() }))["Msg"]);
        }

        [Fact]
        public void CreateRequest_StoresTheRequestWithItsPhotosAndSendsSmsAndMail()
        {
            var phone = UniquePhone();
            var email = Api.Unique("dt") + "@example.com";
            var client = NewClient(phone, email: email);
            // One photo is a URL under Api.OutsideUrl and one is inline base64 PNG data of 40 by
            // 30 pixels.
            var id = NewRequest(client, new[] { Api.OutsideUrl + "/photos/photo.png", Api.Base64Png(40, 30) });

            Assert.Equal(client, Convert.ToInt32(Api.Scalar("SELECT client_id FROM contact_center WHERE id = @id", ("@id", id))));
            Assert.Equal("улица Соборности;вулиця Соборності", Api.Scalar("SELECT address FROM contact_center WHERE id = @id", ("@id", id)));
            Assert.Equal(1, Convert.ToInt32(Api.Scalar("SELECT exec_id FROM contact_center WHERE id = @id", ("@id", id))));
            Assert.Equal("Заявку прийнято", Api.Scalar("SELECT text FROM cc_comment WHERE cc_id = @id", ("@id", id)));
            Assert.Equal("49.5893|34.5505", Api.Scalar("SELECT CONCAT_WS('|', lat, lng) FROM contact_center WHERE id = @id", ("@id", id)));

            var folder = (string)Api.Scalar("SELECT temp_folder FROM contact_center WHERE id = @id", ("@id", id));
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries' folder until it finds the one holding
            // CityServer.API, where the service writes gallery images.
            while (!Directory.Exists(Path.Combine(root.FullName, "CityServer.API")))
                root = root.Parent;
            var before = Path.Combine(root.FullName, "CityServer.API", "images", "gallery", folder, "before");
            // PNG names containing an underscore are left out of the count, so only the two stored
            // photos are counted.
            Assert.Equal(2, Directory.GetFiles(before, "*.png").Count(f => !Path.GetFileNameWithoutExtension(f).Contains("_")));

            var text = "Ваше звернення №" + id + " прийнято в роботу";
            // The SMS goes to the number with "380" in front and no plus, with the request id in
            // the text.
            Assert.Contains(Api.Records("sms"), s => (string)s["to"] == "380" + phone && (string)s["text"] == text);
            Assert.Contains(Api.Records("mail"), m => m["to"].ToString().Contains(email) && (string)m["subject"] == "Ваше звернення прийнято в роботу" && ((string)m["body"]).Contains(text));
        }

        [Fact]
        public void CreateRequest_WithAKnownAcbboIdUpdatesThatRequest()
        {
            var client = NewClient(UniquePhone());
            // A random id above 100000000 keeps this request from matching an acbboId left by an
            // earlier run.
            var acbboId = new Random(Guid.NewGuid().GetHashCode()).Next(100000000, int.MaxValue);
            var first = Ok(Call("CreateRequest", new { UserId = client, ProblemId = 1, ReasonId = 1, StreetId = 1, House = "1", Comment = "Перше", AcbboId = acbboId }));
            var second = Ok(Call("CreateRequest", new { UserId = client, ProblemId = 1, ReasonId = 1, StreetId = 2, House = "1", Comment = "Друге", AcbboId = acbboId }));
            // The second create with the same acbboId returns the first request's Id and
            // overwrites its street and note instead of adding a row.
            Assert.Equal((long)first["Id"], (long)second["Id"]);
            Assert.Equal("Заявка обновлена (по acbboId)", (string)second["Msg"]);
            Assert.Equal("2|Друге", Api.Scalar("SELECT CONCAT_WS('|', street_id, note) FROM contact_center WHERE acbboId = @a", ("@a", acbboId)));
        }

        [Fact]
        public void CreateRequest_RefusesIncompleteOrUnknownInput()
        {
            var client = NewClient(UniquePhone());
            // No Comment gives code 100, and so does missing StreetId and House.
            Refused(Call("CreateRequest", new { UserId = client, ProblemId = 1, ReasonId = 1, StreetId = 1, House = "1" }), 100);
            Refused(Call("CreateRequest", new { UserId = client, ProblemId = 1, ReasonId = 1, Comment = "Без вулиці" }), 100);
            // Unknown user, problem or reason ids give code 104, but an unknown street gives 106.
            Refused(Call("CreateRequest", new { UserId = int.MaxValue, ProblemId = 1, ReasonId = 1, StreetId = 1, House = "1", Comment = "Хто?" }), 104);
            Refused(Call("CreateRequest", new { UserId = client, ProblemId = 1, ReasonId = 1, StreetId = int.MaxValue, House = "1", Comment = "Де?" }), 106);
            Refused(Call("CreateRequest", new { UserId = client, ProblemId = int.MaxValue, ReasonId = 1, StreetId = 1, House = "1", Comment = "Що?" }), 104);
            Refused(Call("CreateRequest", new { UserId = client, ProblemId = 1, ReasonId = int.MaxValue, StreetId = 1, House = "1", Comment = "Чому?" }), 104);
        }

        [Fact]
        public void UpdateRequest_ChangesTheAddressProblemAndComment()
        {
            var client = NewClient(UniquePhone());
            var id = NewRequest(client);
            // ShowOnSite false is sent; the check below expects the stored is_public and approved
            // to both be 0.
            var json = Ok(Call("UpdateRequest", new { RequestId = id, UserId = client, ProblemId = 1, ReasonId = 1, StreetId = 2, House = "3", Flat = "7", Comment = "Оновлено", ShowOnSite = false, IsMobileApp = 0, IsChatBot = 0 }));
            Assert.Equal(id, (long)json["Id"]);
            Assert.Equal("1|2|3|7|Оновлено|0|0", Api.Scalar("SELECT CONCAT_WS('|', city_id, street_id, house, flat, note, is_public, approved) FROM contact_center WHERE id = @id", ("@id", id)));

            // A RequestId that does not exist is refused with code 104.
            Refused(Call("UpdateRequest", new { RequestId = int.MaxValue, UserId = client, ProblemId = 1, ReasonId = 1, CityId = 1, StreetId = 2, House = "3", Comment = "Немає" }), 104);
        }

        [Fact]
        public void GetRequestById_AnswersTheStoredRequest()
        {
            var client = NewClient(UniquePhone());
            var id = NewRequest(client);
            var json = Ok(Call("GetRequestById", new { ContactCenterId = id }));
            Assert.Equal(id, (long)json["id"]);
            Assert.Equal(client, (int)json["client_id"]);
            Assert.Equal("Яма біля будинку", (string)json["note"]);

            // GetRequestById answers an unknown id with 200 and a Msg, while GetFullRequestInfo
            // below refuses one with code 104.
            Assert.Equal("Заявки незнайдено", (string)Ok(Call("GetRequestById", new { ContactCenterId = int.MaxValue }))["Msg"]);
        }

        [Fact]
        public void GetFullRequestInfo_JoinsTheClientAddressAndComments()
        {
            var phone = UniquePhone();
            var id = NewRequest(NewClient(phone));
            var json = Ok(Call("GetFullRequestInfo", new { ContactCenterId = id }));
            Assert.Equal(id, (long)json["ContactCenterId"]);
            Assert.Equal("Тестенко", (string)json["LastName"]);
            Assert.Equal(phone, (string)json["PhoneNumber"]);
            Assert.Equal("Полтава", (string)json["City"]["name_ukr"]);
            Assert.Equal("Шевченківський район", (string)json["District"]["name_ukr"]);
            Assert.Equal("Соборності", (string)json["Street"]["name_ukr"]);
            Assert.Equal("5", (string)json["ApartmentNumber"]);
            Assert.Equal("Заявку прийнято", (string)json["TORVAVANRequestComment"].Single()["text"]);

            Refused(Call("GetFullRequestInfo", new { ContactCenterId = int.MaxValue }), 104);
        }

        [Fact]
        public void GetRequestHistory_ListsTheRequestsComments()
        {
            var id = NewRequest(NewClient(UniquePhone()));
            // Adds a second comment straight into the table, bypassing the API, so the history
            // holds both it and the comment made when the request was created.
            Api.Scalar("INSERT INTO cc_comment (cc_id, text, date, user_id, changes) VALUES (@id, 'Передано виконавцю', NOW(), 1, '')", ("@id", id));
            var comments = (JArray)Ok(Call("GetRequestHistory", new { ContactCenterId = id }))["Comments"];
            // The texts are sorted so the order the service returns them in does not matter; the
            // expected array is already in that sorted order.
            Assert.Equal(new[] { "Заявку прийнято", "Передано виконавцю" }, comments.Select(c => (string)c["text"]).OrderBy(t => t));
        }

        /// <summary>
        /// Four requests in a ten-minute window of their own (create_date), and one just after it:
        /// a approved (problem 1), b blocked (problem 1), c closed (no problem), d approved after the window.
        /// </summary>
        private static (DateTime start, long[] ids) FilterRequests()
        {
            // A random offset of up to 5,000,000 minutes from a fixed base gives each run its own
            // ten-minute window, so rows from other runs rarely fall inside it.
            var start = new DateTime(2001, 1, 1).AddMinutes(new Random(Guid.NewGuid().GetHashCode()).Next(0, 5000000));
            // Each tuple is (minute offset, approved, blocked, close_offer, problem_id);
            // problem_id is boxed so DBNull can share the column with 1. Offsets 1, 2 and 3 fall
            // inside ten minutes, and 20 falls only inside thirty.
            var rows = new[] { (1, 1, 0, 0, (object)1), (2, 0, 1, 0, 1), (3, 0, 0, 1, DBNull.Value), (20, 1, 0, 0, 1) };
            // The insert and LAST_INSERT_ID run in one command, so the scalar returned is the new
            // row's id.
            var ids = rows.Select(r => Convert.ToInt64(Api.Scalar(
                "INSERT INTO contact_center (create_date, approved, blocked, close_offer, problem_id, note) VALUES (@d, @a, @b, @c, @p, 'filter test'); SELECT LAST_INSERT_ID();",
                ("@d", start.AddMinutes(r.Item1)), ("@a", r.Item2), ("@b", r.Item3), ("@c", r.Item4), ("@p", r.Item5)))).ToArray();
            return (start, ids);
        }

        /// <summary>
        /// Builds the JSON body by hand so the dates keep their WCF form; more must start with a
        /// comma.
        /// </summary>
        private static string Filter(DateTime start, DateTime end, string more = "")
            => "{\"StartDate\":" + JsonDate(start) + ",\"EndDate\":" + JsonDate(end) + more + "}";

        [Fact]
        public void GetRequestsByFilters_ListsTheRequestsMatchingEveryFilter()
        {
            var (start, ids) = FilterRequests();
            var end = start.AddMinutes(10);
            // Ids are sorted so they can be compared with ids in insert order.
            long[] Listed(string body) => ((JArray)Ok(Call("GetRequestsByFilters", body))).Select(r => (long)r["id"]).OrderBy(i => i).ToArray();

            // The whole window holds minutes 1, 2 and 3, so requests a, b and c.
            Assert.Equal(ids.Take(3), Listed(Filter(start, end)));
            // Starting at minute 2 keeps b and c, so the start bound is inclusive.
            Assert.Equal(ids.Skip(1).Take(2), Listed(Filter(start.AddMinutes(2), end)));
            // Ending at minute 2 keeps a and b, so the end bound is inclusive too.
            Assert.Equal(ids.Take(2), Listed(Filter(start, start.AddMinutes(2))));
            Assert.Equal(new[] { ids[0] }, Listed(Filter(start, end, ",\"Approved\":1")));
            Assert.Equal(new[] { ids[1] }, Listed(Filter(start, end, ",\"Blocked\":1")));
            Assert.Equal(new[] { ids[2] }, Listed(Filter(start, end, ",\"Closed\":1")));
            // Approved 0 matches b and c, so a 0 filter is applied and not treated as absent.
            Assert.Equal(ids.Skip(1).Take(2), Listed(Filter(start, end, ",\"Approved\":0")));
            Assert.Equal(ids.Take(2), Listed(Filter(start, end, ",\"ProblemId\":1")));
            // A thirty-minute window reaches d at minute 20; Approved and ProblemId together keep
            // a and d and drop b and c.
            Assert.Equal(new[] { ids[0], ids[3] }, Listed(Filter(start, start.AddMinutes(30), ",\"Approved\":1,\"ProblemId\":1")));
        }

        [Fact]
        public void GetRequestsStatisticByFilters_CountsTheRequestsMatchingEveryFilter()
        {
            var (start, _) = FilterRequests();
            var end = start.AddMinutes(10);
            // The reply body is a bare number, not an object.
            int Counted(string body) => (int)Ok(Call("GetRequestsStatisticByFilters", body));

            Assert.Equal(3, Counted(Filter(start, end)));
            // Blocked 0 within ten minutes leaves a and c.
            Assert.Equal(2, Counted(Filter(start, end, ",\"Blocked\":0")));
            Assert.Equal(2, Counted(Filter(start, start.AddMinutes(30), ",\"Approved\":1,\"ProblemId\":1")));
        }

        [Fact]
        public void ReferenceData_AnswersTheSeededDictionaries()
        {
            // These checks rely on seeded reference rows with id 1 and fixed names.
            Assert.Contains(Ok(Call("GetReglaments"))["Reglaments"], r => (int)r["id"] == 1 && (int)r["time"] == 72);

            // Single throws if topic 1 is missing or listed twice.
            var topic = Ok(Call("GetTopics"))["Topics"].Single(t => (int)t["Topic"]["id"] == 1);
            Assert.Contains(topic["Subtopics"], s => (int)s["id"] == 1 && (string)s["name_ukr"] == "Яма на дорозі");

            Assert.Contains(Ok(Call("GetPerformers"))["Performers"], p => (int)p["id"] == 1 && (string)p["name_ukr"] == "КП «Міське господарство»");
            Assert.Contains(Ok(Call("GetReasons", new { ProblemId = 1, Lang = "ua" }))["Items"], r => (int)r["Id"] == 1 && (string)r["Name"] == "Яма на дорозі");
            // Lang "ru" selects the Russian name of the same problem.
            Assert.Contains(Ok(Call("GetProblems", new { Lang = "ru" }))["Items"], p => (int)p["Id"] == 1 && (string)p["Name"] == "Благоустройство");
            Assert.Contains(Ok(Call("GetProblemsPerformers", new { Lang = "ua" }))["Performers"], p => (int)p["KpID"] == 1 && (int)p["ProblemID"] == 1);
            Assert.Contains(Ok(Call("GetRegions", new { Lang = "ua" }))["Regions"], r => (int)r["Id"] == 1 && (string)r["Name"] == "Полтавська область");
            Assert.Contains(Ok(Call("GetInformations", new { }))["Items"], i => (int)i["Id"] == 1 && (string)i["Title"] == "Довідка");
            Assert.Contains(Ok(Call("GetCitiesByRegion", new { Id = 1, Lang = "ua" }))["Cities"], c => (int)c["Id"] == 1 && (string)c["Name"] == "Полтава");
        }

        [Fact]
        public void SearchStreets_MatchesTheNameInTheRequestedLanguage()
        {
            var ua = Ok(Call("SearchStreets", new { Search = "європ", Lang = "ua" }))["Streets"];
            Assert.Contains(ua, s => (int)s["Id"] == 2 && (string)s["Name"] == "Європейська" && (string)s["Type"] == "вул." && (string)s["District"] == "Шевченківський район" && (string)s["City"] == "Полтава");
            var ru = Ok(Call("SearchStreets", new { Search = "Европ", Lang = "ru" }))["Streets"];
            Assert.Contains(ru, s => (int)s["Id"] == 2 && (string)s["Name"] == "Европейская" && (string)s["Type"] == "ул.");
            // The Russian spelling finds nothing in "ua" mode, so the search only looks at the
            // name in the requested language.
            Assert.DoesNotContain(Ok(Call("SearchStreets", new { Search = "Европ", Lang = "ua" }))["Streets"], s => (int)s["Id"] == 2);
        }
    }
}
