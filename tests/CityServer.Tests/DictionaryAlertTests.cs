/*
 * Drives the hosted Dictionary and Alert services over HTTP. Each test seeds rows with Api.Insert,
 * calls an operation with Api.Post, Get or Send, and compares the JSON reply with what it seeded
 * or with a count taken by SQL. The New* builders give every row a unique suffix, so filters can
 * single out the test's own rows among whatever the shared database already holds. List checks on
 * each reply it reads that the call succeeded and that its count matches its list. Auth and Token
 * build the Authorization and API-KEY headers by hand, so the authentication tests can send each
 * malformed or stale form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CityServer.Tests
{
    /// <summary>
    /// Dictionary and Alert through the hosted services, each answer checked against rows that the
    /// test puts into MariaDB under unique names; then the rules the jobs rest on: BaseService's
    /// authentication, the filters of Dictionaries and AlertHelper, and what the host does with a
    /// request it can't read.
    /// </summary>
    public class DictionaryAlertTests
    {
        /// <summary>
        /// Operation names are appended in lower case to these paths; Alert operations may also
        /// take path segments, as in getmiscinfo/ua.
        /// </summary>
        private const string Dictionary = "/Services/Dictionary.svc/json/";
        private const string Alert = "/Services/Alert.svc/json/";

        /// <summary>
        /// Fails the test with the whole reply when the status isn't 200, so a service error shows
        /// its body; the check that count equals the list length runs on every list reply read
        /// through it.
        /// </summary>
        private static JArray List(Api.Reply reply)
        {
            Assert.True(reply.Status == 200, reply.ToString());
            var list = (JArray)reply.Json["list"];
            Assert.Equal(list.Count, (int)reply.Json["count"]);
            return list;
        }

        /// <summary>
        /// Keeps the reply's order, so tests that compare with an array also check the order the
        /// service answers in.
        /// </summary>
        private static List<int> Ids(Api.Reply reply) => List(reply).Select(l => (int)l["id"]).ToList();

        /// <summary>
        /// Single fails if the id is missing from the list or appears more than once.
        /// </summary>
        private static string Name(Api.Reply reply, int id) => (string)List(reply).Single(l => (int)l["id"] == id)["name"];

        /// <summary>
        /// name holds the form answered for culture ru and name_ukr the one answered by default; a
        /// null areaId is stored as NULL, leaving the city without an area.
        /// </summary>
        private static int NewCity(string u, int deleted = 0, int? areaId = null)
            => Api.Insert("INSERT INTO dir_city (name, name_ukr, deleted, IsOsm, area_id) VALUES (@n, @u, @d, 0, @a)",
                ("@n", "Город " + u), ("@u", "Місто " + u), ("@d", deleted), ("@a", areaId));

        /// <summary>
        /// The district's name and name_ukr differ the same way, so tests can tell which culture
        /// was answered.
        /// </summary>
        private static int NewDistrict(string u, int cityId, int deleted = 0)
            => Api.Insert("INSERT INTO dir_distr (name, name_ukr, city_id, deleted) VALUES (@n, @u, @c, @d)",
                ("@n", "Район " + u), ("@u", "Район укр " + u), ("@c", cityId), ("@d", deleted));

        /// <summary>
        /// Every street gets type 1; a null distr leaves it outside any district, and the street
        /// tests show such a street is not answered for the city.
        /// </summary>
        private static int NewStreet(string ru, string ukr, int? distr, int deleted = 0)
            => Api.Insert("INSERT INTO dir_street (name, name_ukr, type, distr, deleted) VALUES (@n, @u, 1, @d, @del)",
                ("@n", ru), ("@u", ukr), ("@d", distr), ("@del", deleted));

        private static int NewAlertType(string name, string lang)
            => Api.Insert("INSERT INTO alert_type (name, lang) VALUES (@n, @l)", ("@n", name), ("@l", lang));

        /// <summary>
        /// A null city, type or alarm flag is stored as NULL; lang null makes the alert match every
        /// culture in the lists, and text falls back to a fixed word when a test doesn't need it.
        /// </summary>
        private static int NewAlert(int? cityId, int? typeId, bool? alarm, DateTime from, DateTime to, string lang = null, string text = "Оголошення")
            => Api.Insert("INSERT INTO alert (create_date, from_date, to_date, text, content, lang, client_id, city_id, type_id, is_alarm) " +
                      "VALUES (NOW(), @f, @t, @x, 'Зміст', @l, 0, @c, @ty, @a)",
                ("@f", from), ("@t", to), ("@x", text), ("@l", lang), ("@c", cityId), ("@ty", typeId), ("@a", alarm));

        /// <summary>
        /// A null argument leaves its header out entirely, so a missing header can be sent as well
        /// as a wrong value.
        /// </summary>
        private static Dictionary<string, string> Auth(string authorization, string apiKey)
        {
            var headers = new Dictionary<string, string>();
            if (authorization != null) headers["Authorization"] = authorization;
            if (apiKey != null) headers["API-KEY"] = apiKey;
            return headers;
        }

        /// <summary>
        /// Base64 of token, a colon and key after "BASIC "; for example Token("", "") encodes the
        /// single character ":", which splits into two empty parts.
        /// </summary>
        private static string Token(string token, string key)
            => "BASIC " + Convert.ToBase64String(Encoding.UTF8.GetBytes(token + ":" + key));

        // ---- Dictionary: one test per job ----

        [Fact]
        public void GetCities_ListsTheCitiesThenTheOtherCityEntry()
        {
            // The database may hold other cities, so the test picks its own by id and looks only
            // at its name and at the last entry.
            var u = Api.Unique("c");
            var city = NewCity(u);
            var list = List(Api.Post(Dictionary + "getcities", new { }));
            Assert.Equal("Місто " + u, (string)list.Single(l => (int)l["id"] == city)["name"]);
            // The fixed entry with id -1 closes the list, after the city rows.
            Assert.Equal(-1, (int)list.Last()["id"]);
            Assert.Equal("Інше місто", (string)list.Last()["name"]);
        }

        [Fact]
        public void GetAreas_ListsTheAreas()
        {
            var u = Api.Unique("a");
            // getareas answers name_ukr when no culture is sent.
            var area = Api.Insert("INSERT INTO gcc_area (name, name_ukr, deleted) VALUES (@n, @u, 0)", ("@n", "Область " + u), ("@u", "Область укр " + u));
            Assert.Equal("Область укр " + u, Name(Api.Post(Dictionary + "getareas", new { }), area));
        }

        [Fact]
        public void GetAreasByCity_AnswersTheAreaOfTheCityByItsRussianName()
        {
            var u = Api.Unique("a");
            var area = Api.Insert("INSERT INTO gcc_area (name, name_ukr, deleted) VALUES (@n, @u, 0)", ("@n", "Область " + u), ("@u", "Область укр " + u));
            var city = NewCity(u, areaId: area);
            // Unlike getareas, the name here comes from the name column even though no culture is
            // sent.
            var reply = Api.Post(Dictionary + "getareasbycity", new { cityid = city });
            Assert.Equal(new[] { area }, Ids(reply));
            Assert.Equal("Область " + u, Name(reply, area));
            // A city with no area and a city id that no row has both give an empty list, not an
            // error.
            Assert.Empty(Ids(Api.Post(Dictionary + "getareasbycity", new { cityid = NewCity(u + "n") })));
            Assert.Empty(Ids(Api.Post(Dictionary + "getareasbycity", new { cityid = int.MaxValue })));
        }

        [Fact]
        public void GetDistricts_ListsTheDistrictsOfTheCity()
        {
            var u = Api.Unique("d");
            var city = NewCity(u);
            var distr = NewDistrict(u, city);
            var reply = Api.Post(Dictionary + "getdistricts", new { cityid = city });
            Assert.Equal(new[] { distr }, Ids(reply));
            Assert.Equal("Район укр " + u, Name(reply, distr));
        }

        [Fact]
        public void GetStreets_ListsTheStreetsOfTheCityWithDistrictAndType()
        {
            var u = Api.Unique("s");
            var city = NewCity(u);
            var distr = NewDistrict(u, city);
            var street = NewStreet("Улица " + u, "Вулиця " + u, distr);
            // Single: the new city has exactly this one street.
            var line = List(Api.Post(Dictionary + "getstreets", new { cityid = city })).Single();
            Assert.Equal(street, (int)line["id"]);
            Assert.Equal("Вулиця " + u, (string)line["name"]);
            Assert.Equal(distr, (int)line["distr"]);
            Assert.Equal("Район укр " + u, (string)line["distrname"]);
            Assert.Equal(1, (int)line["type"]);
            // typename is the short form of type 1 in the default culture; the ru request in the
            // next test expects a different short form.
            Assert.Equal("вул.", (string)line["typename"]);
            Assert.Equal(city, (int)line["city"]);
            // likefilter u matches this district-less street's names too, yet only the street with
            // a district comes back.
            NewStreet("Улица без района " + u, "Вулиця без району " + u, null);
            Assert.Equal(new[] { street }, Ids(Api.Post(Dictionary + "getstreets", new { cityid = city, likefilter = u })));
        }

        [Fact]
        public void GetStreetById_AnswersTheStreetWithItsDistrictAndCity()
        {
            var u = Api.Unique("s");
            var city = NewCity(u);
            var distr = NewDistrict(u, city);
            var street = NewStreet("Улица " + u, "Вулиця " + u, distr);
            // With culture ru the names come from the name columns of the street and the district.
            var line = List(Api.Post(Dictionary + "getstreetbyid", new { streetid = street, culture = "ru" })).Single();
            Assert.Equal(street, (int)line["id"]);
            Assert.Equal("Улица " + u, (string)line["name"]);
            Assert.Equal("Район " + u, (string)line["distrname"]);
            Assert.Equal("ул.", (string)line["typename"]);
            Assert.Equal(city, (int)line["city"]);
            // A street with no district is answered with an empty list.
            Assert.Empty(Ids(Api.Post(Dictionary + "getstreetbyid", new { streetid = NewStreet("Улица без района " + u, "Вулиця без району " + u, null) })));
        }

        [Fact]
        public void GetClientCategories_ListsTheCategories()
        {
            var u = Api.Unique("k");
            // likefilter u narrows the list to this test's row among the categories already in the
            // table.
            var id = Api.Insert("INSERT INTO gcc_client_category (name, name_ukr, code) VALUES (@n, @u, 1)", ("@n", "Категория " + u), ("@u", "Категорія " + u));
            var reply = Api.Post(Dictionary + "getclientcategories", new { likefilter = u });
            Assert.Equal(new[] { id }, Ids(reply));
            Assert.Equal("Категорія " + u, Name(reply, id));
        }

        [Fact]
        public void GetClientStatuses_ListsTheStatuses()
        {
            var u = Api.Unique("t");
            var id = Api.Insert("INSERT INTO gcc_client_status (name, name_ukr, code) VALUES (@n, @u, 1)", ("@n", "Статус " + u), ("@u", "Статус укр " + u));
            var reply = Api.Post(Dictionary + "getclientstatuses", new { likefilter = u });
            Assert.Equal(new[] { id }, Ids(reply));
            Assert.Equal("Статус укр " + u, Name(reply, id));
        }

        [Fact]
        public void GetCauses_ListsThePublicCausesOfTheProblem()
        {
            var u = Api.Unique("p");
            // Of three causes of the public problem, only the one that is both public and not
            // deleted is listed.
            var problem = Api.Insert("INSERT INTO dir_cc_problem (name, name_ukr, deleted, is_public) VALUES (@n, @u, 0, 1)", ("@n", "Проблема " + u), ("@u", "Проблема укр " + u));
            const string cause = "INSERT INTO dir_cc_cause (id_problem, name, name_ukr, deleted, is_public) VALUES (@p, @n, @u, @d, @pub)";
            var open = Api.Insert(cause, ("@p", problem), ("@n", "Причина " + u), ("@u", "Причина укр " + u), ("@d", 0), ("@pub", 1));
            Api.Insert(cause, ("@p", problem), ("@n", "Скрытая"), ("@u", "Прихована"), ("@d", 0), ("@pub", 0));
            Api.Insert(cause, ("@p", problem), ("@n", "Удалённая"), ("@u", "Видалена"), ("@d", 1), ("@pub", 1));
            var reply = Api.Post(Dictionary + "getcauses", new { parentid = problem });
            Assert.Equal(new[] { open }, Ids(reply));
            Assert.Equal("Причина укр " + u, Name(reply, open));
        }

        [Fact]
        public void GetProblemList_ListsThePublicProblemsWithTheirTexts()
        {
            var u = Api.Unique("p");
            // msg_ukr and outerproblem are left NULL to see how the service fills them: msg as an
            // empty string and outerproblem as 0.
            var id = Api.Insert("INSERT INTO dir_cc_problem (name, name_ukr, deleted, is_public, msg_ukr, about_ukr, outerproblem) VALUES (@n, @u, 0, 1, NULL, @a, NULL)",
                ("@n", "Проблема " + u), ("@u", "Проблема укр " + u), ("@a", "Опис " + u));
            // A problem with is_public 0 matches the filter too but must not be listed.
            Api.Insert("INSERT INTO dir_cc_problem (name, name_ukr, deleted, is_public) VALUES (@n, @u, 0, 0)", ("@n", "Скрытая " + u), ("@u", "Прихована " + u));
            var line = List(Api.Post(Dictionary + "getproblemlist", new { likefilter = u })).Single();
            Assert.Equal(id, (int)line["id"]);
            Assert.Equal("Проблема укр " + u, (string)line["name"]);
            Assert.Equal("", (string)line["msg"]);
            Assert.Equal("Опис " + u, (string)line["about"]);
            Assert.Equal(0, (int)line["outerproblem"]);
        }

        [Fact]
        public void GetCCFrom_ListsTheSources()
        {
            var u = Api.Unique("f");
            var id = Api.Insert("INSERT INTO gcc_app_source (name, name_ukr) VALUES (@n, @u)", ("@n", "Источник " + u), ("@u", "Джерело " + u));
            var reply = Api.Post(Dictionary + "getccfrom", new { likefilter = u });
            Assert.Equal(new[] { id }, Ids(reply));
            Assert.Equal("Джерело " + u, Name(reply, id));
        }

        [Fact]
        public void GetKPList_ListsTheCompaniesOrTheOneAsked()
        {
            var u = Api.Unique("kp");
            const string kp = "INSERT INTO dir_kp (name, name_ukr, deleted, priority, use_rating) VALUES (@n, @u, 0, 0, 0)";
            var first = Api.Insert(kp, ("@n", "КП " + u), ("@u", "КП укр " + u));
            var second = Api.Insert(kp, ("@n", "КП 2 " + u), ("@u", "КП 2 укр " + u));
            // Without parentid every company is listed, so the test only checks that both new ones
            // are there.
            var all = Api.Post(Dictionary + "getkplist", new { });
            Assert.Contains(first, Ids(all));
            Assert.Contains(second, Ids(all));
            // parentid narrows the list to that one company, named from name because culture is
            // ru.
            var one = Api.Post(Dictionary + "getkplist", new { parentid = second, culture = "ru" });
            Assert.Equal(new[] { second }, Ids(one));
            Assert.Equal("КП 2 " + u, Name(one, second));
        }

        [Fact]
        public void GetCCTypeList_ListsTheRequestTypes()
        {
            var u = Api.Unique("y");
            var id = Api.Insert("INSERT INTO gcc_app_type (name, name_ukr) VALUES (@n, @u)", ("@n", "Тип " + u), ("@u", "Тип укр " + u));
            var reply = Api.Post(Dictionary + "getcctypelist", new { likefilter = u });
            Assert.Equal(new[] { id }, Ids(reply));
            Assert.Equal("Тип укр " + u, Name(reply, id));
        }

        // ---- Alert: one test per job ----

        [Fact]
        public void AlertCounts_CountAllAlarmAndSimpleAlertsAsTheDatabaseHasThem()
        {
            var u = Api.Unique("al");
            var city = NewCity(u);
            // The type has no language, so it is listed in every culture.
            var type = NewAlertType("Тип " + u, null);
            var yesterday = DateTime.Today.AddDays(-1);
            // Four alerts that started yesterday: two simple ones (no language, ua) and two alarms
            // (no language, ru).
            NewAlert(city, type, false, yesterday, yesterday.AddMonths(1));
            NewAlert(city, type, false, yesterday, yesterday.AddMonths(1), "ua");
            NewAlert(city, type, true, yesterday, yesterday.AddMonths(1));
            NewAlert(city, type, true, yesterday, yesterday.AddMonths(1), "ru");

            // Counts the table with the rules the service's counts are compared with: language ua
            // or none, the asked type or none, the asked city, none or 0, and a start no later
            // than today; alarm appends a condition on is_alarm. Of the four alerts above, the ru
            // alarm fails the language rule, so this test adds 2 to the simple count and 1 to the
            // alarm count.
            Func<string, int> rows = alarm => Convert.ToInt32(Api.Scalar(
                "SELECT COUNT(*) FROM alert WHERE (lang = 'ua' OR lang IS NULL) AND (type_id = @t OR type_id IS NULL) " +
                "AND (city_id = @c OR city_id IS NULL OR city_id = 0) AND from_date <= CURDATE()" + alarm, ("@t", type), ("@c", city)));
            var search = new { city_id = city, type_id = type };
            Assert.Equal(rows(""), (int)Api.Post(Alert + "getcountallalerts", search).Json["count"]);
            Assert.Equal(rows(" AND is_alarm = 1"), (int)Api.Post(Alert + "getcountalarmalerts", search).Json["count"]);
            Assert.Equal(rows(" AND is_alarm = 0"), (int)Api.Post(Alert + "getcountsimplealerts", search).Json["count"]);
            // Guards against the comparisons above passing on empty sets: the simple count must
            // include this test's two and the alarm count its one.
            Assert.True(rows(" AND is_alarm = 0") >= 2 && rows(" AND is_alarm = 1") >= 1);
            // A city of -1 counts every alert, as the lists with it show them.
            Assert.Equal(Convert.ToInt32(Api.Scalar("SELECT COUNT(*) FROM alert")), (int)Api.Post(Alert + "getcountallalerts", new { city_id = -1 }).Json["count"]);
        }

        [Fact]
        public void GetListAllAlerts_ListsTheAlertsWithTypeCityAndAbsoluteImages()
        {
            var u = Api.Unique("al");
            var city = NewCity(u);
            var type = NewAlertType("Тип " + u, null);
            var from = DateTime.Today.AddDays(-1);
            // The text carries one src in double quotes and one in single quotes, both relative to
            // the site root.
            var id = NewAlert(city, type, true, from, from.AddMonths(1), null, "Фото <img src=\"/img/a.png\"> <img src='/img/b.png'>");
            var line = List(Api.Post(Alert + "getlistallalerts", new { city_id = city, type_id = type })).Single(l => (int)l["id"] == id);
            // Each relative src gets the site's base address put in front; the quotes and the rest
            // of the text stay as they were.
            Assert.Equal("Фото <img src=\"https://hotline.city.example/img/a.png\"> <img src='https://hotline.city.example/img/b.png'>", (string)line["text"]);
            Assert.Equal("Тип " + u, (string)line["type"]);
            // forcity is the city's default-culture name.
            Assert.Equal("Місто " + u, (string)line["forcity"]);
            Assert.Equal(city, (int)line["city_id"]);
            Assert.True((bool)line["is_alarm"]);
            Assert.Equal(from, (DateTime)line["from_date"]);
            // An alert whose is_alarm is NULL is answered with false.
            var unset = NewAlert(city, type, null, from, from.AddMonths(1));
            Assert.False((bool)List(Api.Post(Alert + "getlistallalerts", new { city_id = city, type_id = type })).Single(l => (int)l["id"] == unset)["is_alarm"]);
        }

        [Fact]
        public void GetListAlarmAlerts_ListsOnlyTheAlarms()
        {
            var u = Api.Unique("al");
            var city = NewCity(u);
            var type = NewAlertType("Тип " + u, null);
            var from = DateTime.Today.AddDays(-1);
            var alarm = NewAlert(city, type, true, from, from.AddMonths(1));
            var simple = NewAlert(city, type, false, from, from.AddMonths(1));
            // An alarm with no type must stay out of a list asked for a type, even though it
            // belongs to the city.
            var typeless = NewAlert(city, null, true, from, from.AddMonths(1));
            var reply = Api.Post(Alert + "getlistalarmalerts", new { city_id = city, type_id = type });
            Assert.Contains(alarm, Ids(reply));
            Assert.DoesNotContain(simple, Ids(reply));
            Assert.Equal("Тип " + u, (string)List(reply).Single(l => (int)l["id"] == alarm)["type"]);
            Assert.DoesNotContain(typeless, Ids(reply));
        }

        [Fact]
        public void GetListSimpleAlerts_ListsOnlyTheAlertsThatAreNoAlarms()
        {
            var u = Api.Unique("al");
            var city = NewCity(u);
            var type = NewAlertType("Тип " + u, null);
            var from = DateTime.Today.AddDays(-1);
            var alarm = NewAlert(city, type, true, from, from.AddMonths(1));
            var simple = NewAlert(city, type, false, from, from.AddMonths(1));
            // Likewise a typeless simple alert is left out when type_id is given.
            var typeless = NewAlert(city, null, false, from, from.AddMonths(1));
            var reply = Api.Post(Alert + "getlistsimplealerts", new { city_id = city, type_id = type });
            Assert.Contains(simple, Ids(reply));
            Assert.DoesNotContain(alarm, Ids(reply));
            Assert.DoesNotContain(typeless, Ids(reply));
        }

        [Fact]
        public void GetListTypeAlerts_ListsTheTypesOfTheCulture()
        {
            var u = Api.Unique("ty");
            // One type per language setting: none, ua and ru.
            var any = NewAlertType("Усі " + u, null);
            var ua = NewAlertType("Укр " + u, "ua");
            var ru = NewAlertType("Рус " + u, "ru");
            // No culture is taken as ua: the type with no language and the ua type are listed, the
            // ru type is not.
            var ukrainian = Api.Post(Alert + "getlisttypealerts", new { });
            Assert.Equal("Усі " + u, Name(ukrainian, any));
            Assert.Contains(ua, Ids(ukrainian));
            Assert.DoesNotContain(ru, Ids(ukrainian));
            // Any culture other than "ua" means "ru".
            var russian = Api.Post(Alert + "getlisttypealerts", new { culture = "en" });
            Assert.Contains(any, Ids(russian));
            Assert.Contains(ru, Ids(russian));
            Assert.DoesNotContain(ua, Ids(russian));
        }

        [Fact]
        public void GetMiscInfo_ListsTheInfoPagesNewestFirst()
        {
            var u = Api.Unique("m");
            const string page = "INSERT INTO dir_page_about (title, title_ukr, text, text_ukr, misc_info) VALUES (@t, @tu, 'Текст', 'Текст укр', @m)";
            // Two info pages inserted in order, so newer has the higher id, and one page with
            // misc_info 0 that must not appear.
            var older = Api.Insert(page, ("@t", "Страница " + u), ("@tu", "Сторінка " + u), ("@m", 1));
            var newer = Api.Insert(page, ("@t", "Страница 2 " + u), ("@tu", "Сторінка 2 " + u), ("@m", 1));
            var other = Api.Insert(page, ("@t", "Другая " + u), ("@tu", "Інша " + u), ("@m", 0));
            var ids = Ids(Api.Post(Alert + "getmiscinfo/ua", new { }));
            // Newest first is checked as newer standing before older; other tests' pages may sit
            // between them.
            Assert.True(ids.IndexOf(newer) >= 0 && ids.IndexOf(newer) < ids.IndexOf(older));
            Assert.DoesNotContain(other, ids);
            // The culture in the path picks title_ukr for ua and title for ru.
            Assert.Equal("Сторінка " + u, (string)List(Api.Post(Alert + "getmiscinfo/ua", new { })).Single(l => (int)l["id"] == older)["title"]);
            Assert.Equal("Страница " + u, (string)List(Api.Post(Alert + "getmiscinfo/ru", new { })).Single(l => (int)l["id"] == older)["title"]);
        }

        [Fact]
        public void GetMiscInfoById_AnswersThePageInTheCulture()
        {
            var u = Api.Unique("m");
            var id = Api.Insert("INSERT INTO dir_page_about (title, title_ukr, text, text_ukr, misc_info) VALUES (@t, @tu, @x, @xu, 1)",
                ("@t", "Страница " + u), ("@tu", "Сторінка " + u), ("@x", "Текст " + u), ("@xu", "Текст укр " + u));
            // The id and culture travel as path segments; the reply is the page object itself, not
            // a list.
            var ru = Api.Post(Alert + "getmiscinfobyid/" + id + "/ru", new { });
            Assert.Equal(200, ru.Status);
            Assert.Equal("Страница " + u, (string)ru.Json["title"]);
            Assert.Equal("Текст " + u, (string)ru.Json["text"]);
            var ua = Api.Post(Alert + "getmiscinfobyid/" + id + "/ua", new { });
            Assert.Equal("Текст укр " + u, (string)ua.Json["text"]);
        }

        [Fact]
        public void GetContacts_AnswersThePhonesOfTheNewestValidSettings()
        {
            // Expected values come from the newest valid app_config row, so the test holds for
            // whatever settings the database has.
            const string newest = " FROM app_config WHERE valid = 1 ORDER BY version DESC LIMIT 1";
            var ua = Api.Get(Alert + "getcontacts/ua");
            Assert.Equal(200, ua.Status);
            // Value is the culture's phones title, a colon and a space, then the phones.
            Assert.Equal((string)Api.Scalar("SELECT CONCAT(phonesTitle_ukr, ': ', phones)" + newest), (string)ua.Json["Value"]);
            var ru = Api.Get(Alert + "getcontacts/ru");
            Assert.Equal((string)Api.Scalar("SELECT CONCAT(phonesTitle, ': ', phones)" + newest), (string)ru.Json["Value"]);
        }

        [Fact]
        public void AddAlert_StoresTheAlertOfTheSignedInClient()
        {
            // SignedInClient gives headers for a fresh session and the id of its client, which the
            // stored alert must carry.
            var headers = Api.SignedInClient(out var clientId, out _);
            var text = Api.Unique("Нове оголошення ");
            // No culture, type or dates are sent, so the row shows the defaults addalert fills in.
            var reply = Api.Post(Alert + "addalert", new { city_id = 1, text, content = "Зміст" }, headers);
            Assert.True(reply.Status == 200, reply.ToString());
            var id = (long)reply.Json["id"];
            Assert.Equal(clientId, Convert.ToInt32(Api.Scalar("SELECT client_id FROM alert WHERE id = @i AND text = @t", ("@i", id), ("@t", text))));
            // The defaults: language ua, type 0, start today and end two months after today.
            Assert.Equal("ua", Api.Scalar("SELECT lang FROM alert WHERE id = @i", ("@i", id)));
            Assert.Equal(0, Convert.ToInt32(Api.Scalar("SELECT type_id FROM alert WHERE id = @i", ("@i", id))));
            Assert.Equal(DateTime.Today, Convert.ToDateTime(Api.Scalar("SELECT from_date FROM alert WHERE id = @i", ("@i", id))));
            Assert.Equal(DateTime.Today.AddMonths(2), Convert.ToDateTime(Api.Scalar("SELECT to_date FROM alert WHERE id = @i", ("@i", id))));

            // A city id that no row has is refused with 400 and code 100 instead of being stored.
            var unknownCity = Api.Post(Alert + "addalert", new { city_id = int.MaxValue, text }, headers);
            Assert.Equal(400, unknownCity.Status);
            Assert.Equal(100, (int)unknownCity.Json["code"]);
        }

        // ---- BaseService's authentication ----

        [Fact]
        public void Authentication_AddAlertRefusesMissingBadOrExpiredCredentials()
        {
            // Only the client id is used; the hand-made sessions below belong to that client.
            Api.SignedInClient(out var clientId, out _);
            var text = Api.Unique("Відмова ");
            var body = new { city_id = 1, text };
            // Each refused call must answer 401 with the given code and a message starting with
            // the given text.
            Action<Dictionary<string, string>, int, string> refused = (headers, code, message) =>
            {
                var reply = Api.Post(Alert + "addalert", body, headers);
                Assert.True(reply.Status == 401, reply.ToString());
                Assert.Equal(code, (int)reply.Json["code"]);
                Assert.StartsWith(message, (string)reply.Json["message"]);
            };

            // No headers at all gives 101.
            refused(Auth(null, null), 101, "Unauthorized. Authorization header or api key header not provided");
            // A token without a colon decodes to one part, also 101.
            refused(Auth("BASIC " + Convert.ToBase64String(Encoding.UTF8.GetBytes("no-colon")), "key"), 101, "Unauthorized. Authentication array length != 2");
            // ":" splits into two empty parts, which gets as far as code 102.
            refused(Auth(Token("", ""), "key"), 102, "Unauthorized. Second part");

            // timesess is set h hours before now, so one statement makes stale and fresh sessions
            // of either type_of.
            const string session = "INSERT INTO api_sess (userid, token, apikey, timesess, type_of) VALUES (@u, @t, @k, NOW() - INTERVAL @h HOUR, @ty)";
            var expired = Api.Unique("tok");
            // 25 hours back is past the session lifetime, so the right token and key still get
            // 103.
            Api.Insert(session, ("@u", clientId), ("@t", expired), ("@k", expired + "key"), ("@h", 25), ("@ty", "clients"));
            refused(Auth(Token(expired, ""), expired + "key"), 103, "Unauthorized. Token expired");

            var fresh = Api.Unique("tok");
            Api.Insert(session, ("@u", clientId), ("@t", fresh), ("@k", fresh + "key"), ("@h", 1), ("@ty", "clients"));
            // A fresh session sent with an API key other than its own gets 103 too.
            refused(Auth(Token(fresh, ""), "other-key"), 103, "Unauthorized. Token expired");
            var staff = Api.Unique("tok");
            // A fresh session with its own key but type_of users instead of clients gets 103 as
            // well.
            Api.Insert(session, ("@u", clientId), ("@t", staff), ("@k", staff + "key"), ("@h", 1), ("@ty", "users"));
            refused(Auth(Token(staff, ""), staff + "key"), 103, "Unauthorized. Token expired");

            // None of the refused calls may have stored the alert.
            Assert.Equal(0, Convert.ToInt32(Api.Scalar("SELECT COUNT(*) FROM alert WHERE text = @t", ("@t", text))));
        }

        // ---- The rules of Dictionaries ----

        [Fact]
        public void Dictionary_TextFiltersKeepAPrefixOrASubstringIgnoringCase()
        {
            var u = Api.Unique("f");
            const string category = "INSERT INTO gcc_client_category (name, name_ukr, code) VALUES (@n, @u, 1)";
            // prefixed starts with u; inside and other hold u only after other text, and only
            // inside also has the word that follows u in prefixed.
            var prefixed = Api.Insert(category, ("@n", u + "Садовая"), ("@u", u + "Садова"));
            var inside = Api.Insert(category, ("@n", "Новая " + u + "садовая"), ("@u", "Нова " + u + "садова"));
            var other = Api.Insert(category, ("@n", "Новая " + u), ("@u", "Нова " + u));
            // Sorted because only the set of ids is checked here.
            Func<object, List<int>> ids = request => Ids(Api.Post(Dictionary + "getclientcategories", request)).OrderBy(i => i).ToList();

            // The upper-cased prefix still finds prefixed, so the prefix match ignores case.
            Assert.Equal(new[] { prefixed }, ids(new { startwithfilter = u.ToUpper() }));
            // The upper-cased substring finds all three.
            Assert.Equal(new[] { prefixed, inside, other }, ids(new { likefilter = u.ToUpper() }));
            // The prefix and the substring are alternatives.
            Assert.Equal(new[] { prefixed, inside }, ids(new { startwithfilter = u, likefilter = u + "САД" }));
            // The exact name is compared with case.
            Assert.Equal(new[] { inside }, ids(new { name = "Нова " + u + "садова" }));
            // The same name in upper case finds nothing.
            Assert.Empty(ids(new { name = "НОВА " + u + "САДОВА" }));
            // With culture ru the name column is answered, and the name filter compares against it
            // too.
            var russian = Api.Post(Dictionary + "getclientcategories", new { likefilter = u, culture = "ru" });
            Assert.Equal("Новая " + u, Name(russian, other));
            Assert.Equal("Новая " + u, Name(Api.Post(Dictionary + "getclientcategories", new { name = "Новая " + u, culture = "ru" }), other));
        }

        [Fact]
        public void Dictionary_CitiesAndDistrictsLeaveOutDeletedRowsAndOtherCities()
        {
            var u = Api.Unique("c");
            var city = NewCity(u);
            // A deleted city whose name also holds u matches the filter text but must be left out.
            var deletedCity = NewCity(u + "x", deleted: 1);
            Assert.Equal(new[] { city }, Ids(Api.Post(Dictionary + "getcities", new { likefilter = u })));
            Assert.Equal(new[] { city }, Ids(Api.Post(Dictionary + "getcities", new { cityid = city })));
            // Asking for the deleted city by id gives an empty list.
            Assert.Empty(Ids(Api.Post(Dictionary + "getcities", new { cityid = deletedCity })));
            Assert.Equal("Город " + u, Name(Api.Post(Dictionary + "getcities", new { cityid = city, culture = "ru" }), city));

            var distr = NewDistrict(u, city);
            // A deleted district of the live city and a district of the deleted city must both be
            // left out.
            NewDistrict(u + "x", city, deleted: 1);
            NewDistrict(u + "y", deletedCity);
            Assert.Equal(new[] { distr }, Ids(Api.Post(Dictionary + "getdistricts", new { cityid = city })));
            Assert.Equal("Район " + u, Name(Api.Post(Dictionary + "getdistricts", new { cityid = city, culture = "ru" }), distr));
            // Without a city the answer is an error, not the districts of every city.
            var noCity = Api.Post(Dictionary + "getdistricts", new { });
            Assert.Equal(400, noCity.Status);
            Assert.Equal(100, (int)noCity.Json["code"]);
        }

        [Fact]
        public void GetStreets_FindsTheCitysStreetsByNamePrefixSubstringOrOldNameInBrackets()
        {
            var u = Api.Unique("s");
            var city = NewCity(u);
            var distr = NewDistrict(u, city);
            var otherCity = NewCity(u + "o");
            var otherDistr = NewDistrict(u + "o", otherCity);
            // One live street, one renamed street with its old name in brackets, one in another
            // city and one deleted, all holding u.
            var sadova = NewStreet(u + " Садовая", u + " Садова", distr);
            var renamed = NewStreet("Новая (" + u + " Старая)", "Нова (" + u + " Стара)", distr);
            NewStreet(u + " Садовая другая", u + " Садова інша", otherDistr);
            NewStreet(u + " Садовая снесённая", u + " Садова знесена", distr, deleted: 1);
            Func<object, List<int>> ids = request => Ids(Api.Post(Dictionary + "getstreets", request)).OrderBy(i => i).ToList();

            // Only the live streets of this city: the other city's and the deleted one drop out.
            Assert.Equal(new[] { sadova, renamed }, ids(new { cityid = city }));
            // In the default culture u starts sadova's name only, and renamed is not brought in.
            Assert.Equal(new[] { sadova }, ids(new { cityid = city, startwithfilter = u }));
            // Neither the prefix nor the added substring matches renamed.
            Assert.Equal(new[] { sadova }, ids(new { cityid = city, startwithfilter = u, likefilter = "садова" }));
            // A substring from inside the brackets is enough to find renamed.
            Assert.Equal(new[] { renamed }, ids(new { cityid = city, likefilter = u + " Стара" }));
            // name is compared with the full default-culture street name.
            Assert.Equal(new[] { sadova }, ids(new { cityid = city, name = u + " Садова" }));
            // Russian: the names of the street, district and type in Russian; a prefix that starts no
            // name is looked for after an opening bracket (an old name).
            var russian = List(Api.Post(Dictionary + "getstreets", new { cityid = city, culture = "ru", startwithfilter = u })).Single();
            Assert.Equal(u + " Садовая", (string)russian["name"]);
            Assert.Equal("Район " + u, (string)russian["distrname"]);
            Assert.Equal("ул.", (string)russian["typename"]);
            // u plus the start of the old name begins no street name, so it is looked for after
            // the bracket and finds renamed.
            Assert.Equal(new[] { renamed }, ids(new { cityid = city, culture = "ru", startwithfilter = u + " Стар" }));
            // No city: an empty list.
            Assert.Empty(ids(new { startwithfilter = u }));
        }

        // ---- The rules of AlertHelper ----

        [Fact]
        public void AlertLists_FilterByCityTypeLanguageAndDateWindow()
        {
            var u = Api.Unique("al");
            var city = NewCity(u);
            var type = NewAlertType("Тип " + u, null);
            var today = DateTime.Today;
            // Starts three, two and one days back fix the order that newest first must give; the
            // future alert hasn't started and is not listed.
            var any = NewAlert(city, type, false, today.AddDays(-3), today.AddMonths(1));
            var ua = NewAlert(city, type, false, today.AddDays(-2), today.AddMonths(1), "ua");
            var ru = NewAlert(city, type, false, today.AddDays(-1), today.AddMonths(1), "ru");
            var otherCity = NewAlert(NewCity(u + "o"), type, false, today.AddDays(-1), today.AddMonths(1));
            var future = NewAlert(city, type, false, today.AddDays(1), today.AddMonths(1));
            var mine = new[] { any, ua, ru, otherCity, future };
            // Only this test's alerts are kept, in the order answered, so rows from other tests
            // don't matter.
            Func<object, List<int>> ids = request => Ids(Api.Post(Alert + "getlistsimplealerts", request)).Where(mine.Contains).ToList();

            // Newest first; no language means "ua"; the rows without a language match every one.
            Assert.Equal(new[] { ua, any }, ids(new { city_id = city, type_id = type }));
            Assert.Equal(new[] { ru, any }, ids(new { city_id = city, type_id = type, culture = "ru" }));
            // Without type_id, and with culture en taken as ru, the result is the same.
            Assert.Equal(new[] { ru, any }, ids(new { city_id = city, culture = "en" }));

            // A window [datefrom, dateto]: alerts that start inside it and are still open at its end.
            var open = NewAlert(city, type, false, new DateTime(2001, 1, 10), new DateTime(2001, 3, 1));
            var closed = NewAlert(city, type, false, new DateTime(2001, 1, 10), new DateTime(2001, 1, 20));
            var window = new { city_id = city, type_id = type, datefrom = "2001-01-01", dateto = "2001-01-31" };
            var inWindow = Ids(Api.Post(Alert + "getlistsimplealerts", window));
            Assert.Contains(open, inWindow);
            Assert.DoesNotContain(closed, inWindow);
            Assert.DoesNotContain(any, inWindow);
            // The count follows the same window as the list.
            Assert.Equal(inWindow.Count, (int)Api.Post(Alert + "getcountsimplealerts", window).Json["count"]);
        }

        [Fact]
        public void AlertLists_PageFromOneAndCityMinusOneListsEveryAlert()
        {
            var u = Api.Unique("al");
            var city = NewCity(u);
            var type = NewAlertType("Тип " + u, null);
            var today = DateTime.Today;
            var oldest = NewAlert(city, type, false, today.AddDays(-3), today.AddMonths(1));
            var middle = NewAlert(city, type, false, today.AddDays(-2), today.AddMonths(1));
            var newest = NewAlert(city, type, false, today.AddDays(-1), today.AddMonths(1));
            Func<object, List<int>> ids = request => Ids(Api.Post(Alert + "getlistallalerts", request));

            // Pages count from 1: page 2 of size 2 holds the third newest, here the oldest.
            Assert.Equal(new[] { newest, middle }, ids(new { city_id = city, type_id = type, page = 1, pagesize = 2 }));
            Assert.Equal(new[] { oldest }, ids(new { city_id = city, type_id = type, page = 2, pagesize = 2 }));
            // No page is the first; no page size, or one below 1, is 10.
            Assert.Equal(new[] { newest, middle }, ids(new { city_id = city, type_id = type, pagesize = 2 }));
            Assert.Equal(new[] { newest, middle, oldest }, ids(new { city_id = city, type_id = type, page = 1, pagesize = 0 }));

            // City -1: every alert newest first, whatever the language, type or city.
            var latest = NewAlert(NewCity(u + "o"), NewAlertType("Інший " + u, "ru"), false,
                new DateTime(2999, 1, 1).AddSeconds((DateTime.UtcNow - new DateTime(2020, 1, 1)).TotalSeconds), today.AddMonths(1), "ru");
            Assert.Equal(latest, ids(new { city_id = -1, type_id = type })[0]);
        }

        // ---- The host ----

        [Fact]
        public void Host_AnswersARequestItCantReadWithJsonAndStaysUp()
        {
            // A body that isn't valid JSON is answered with 400 and a JSON error carrying code
            // 100.
            var notJson = Api.Post(Dictionary + "getcities", "{x");
            Assert.Equal(400, notJson.Status);
            Assert.Equal(100, (int)notJson.Json["code"]);

            // An empty body is treated the same way.
            var empty = Api.Post(Dictionary + "getcities", "");
            Assert.Equal(400, empty.Status);
            Assert.Equal(100, (int)empty.Json["code"]);

            // An operation without a body, called without a body or a Content-Type.
            var noBody = Api.Send(HttpMethod.Post, Alert + "getmiscinfo/ua");
            Assert.Equal(200, noBody.Status);
            Assert.NotNull(noBody.Json["list"]);

            // A method the operation doesn't accept gives 405, still with code 100 in JSON.
            var put = Api.Send(HttpMethod.Put, Dictionary + "getcities", "{}");
            Assert.Equal(405, put.Status);
            Assert.Equal(100, (int)put.Json["code"]);

            // A normal call afterwards succeeds, so the bad requests didn't stop the host.
            Assert.Equal(200, Api.Post(Dictionary + "getcities", new { }).Status);
        }

        [Fact]
        public void Host_OneRequestsCredentialsDontReachTheNext()
        {
            var headers = Api.SignedInClient(out _, out _);
            var body = new { city_id = 1, text = "Один запит" };
            // Unsigned, signed, unsigned, signed: if one request's headers stayed on the host, the
            // third call would pass.
            Assert.Equal(401, Api.Post(Alert + "addalert", body).Status);
            Assert.Equal(200, Api.Post(Alert + "addalert", body, headers).Status);
            Assert.Equal(401, Api.Post(Alert + "addalert", body).Status);
            Assert.Equal(200, Api.Post(Alert + "addalert", body, headers).Status);
        }
    }
}
