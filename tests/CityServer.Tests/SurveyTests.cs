/*
 * Exercises the survey service as a signed-in client. Api.SignedInClient yields request headers,
 * plus the client id through an out parameter, that each call passes along. Tests use the seed's
 * survey 1, or build an isolated one with NewCitySurvey on a city number from UnusedCity so other
 * rows do not disturb filters and counts. Answer builds a reply that checks one variant and
 * unchecks another on a single field, and Checked reads those flags back through getsurvey.
 * Besides service replies, tests query survey_in_use directly to confirm which usage rows were or
 * were not created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CityServer.Tests
{
    /// <summary>
    /// Services/Survey.svc as a signed-in client calls it, on the seed's survey 1 (field 1, variants
    /// 1 and 2) or on a survey of its own for one city.
    /// </summary>
    public class SurveyTests
    {
        /// <summary>
        /// Method names are appended in lowercase, e.g. "getsurvey".
        /// </summary>
        private const string Survey = "/Services/Survey.svc/json/";
        /// <summary>
        /// A survey id expected to have no template row, used to drive the refusal paths.
        /// </summary>
        private const long Missing = 999999999;

        /// <summary>
        /// complete stays null unless a test passes true. Only the two listed variants of the one
        /// field are sent.
        /// </summary>
        private static object Answer(long survey, long field, long chosen, long other, bool? complete = null)
            => new
            {
                id = survey,
                complete,
                fields = new[] { new { id = field, variants = new[] { new { id = chosen, is_checked = true }, new { id = other, is_checked = false } } } }
            };

        /// <summary>
        /// Returns the checked flags of the first field in variant order, e.g. [true, false] after
        /// checking variant 1 of survey 1.
        /// </summary>
        private static bool[] Checked(Dictionary<string, string> h, long survey)
            => Api.Post(Survey + "getsurvey", new { parentid = survey }, h).Json["fields"][0]["variants"].Select(v => (bool)v["is_checked"]).ToArray();

        /// <summary>
        /// A new active survey (lang 'ua') for one city that no other row uses, with one field and
        /// two variants: { survey, field, variant1, variant2 }.
        /// </summary>
        private static long[] NewCitySurvey(int city)
        {
            // Valid from one day back to thirty days ahead so the survey is active now. SELECT
            // LAST_INSERT_ID() in the same command returns the new row's id.
            long survey = Convert.ToInt64(Api.Scalar("INSERT INTO survey_template (from_date, to_date, name, lang, client_id, city_id, is_active) VALUES (NOW() - INTERVAL 1 DAY, NOW() + INTERVAL 30 DAY, @n, 'ua', 0, @c, 1); SELECT LAST_INSERT_ID();",
                ("@n", Api.Unique("survey")), ("@c", city)));
            long field = Convert.ToInt64(Api.Scalar("INSERT INTO survey_field (name, template_id, type_id) VALUES ('Питання', @t, 1); SELECT LAST_INSERT_ID();", ("@t", survey)));
            long v1 = Convert.ToInt64(Api.Scalar("INSERT INTO survey_variant (name, field_id) VALUES ('Так', @f); SELECT LAST_INSERT_ID();", ("@f", field)));
            long v2 = Convert.ToInt64(Api.Scalar("INSERT INTO survey_variant (name, field_id) VALUES ('Ні', @f); SELECT LAST_INSERT_ID();", ("@f", field)));
            // The order matters to callers: index 0 is the survey, 1 the field, 2 and 3 the
            // variants.
            return new[] { survey, field, v1, v2 };
        }

        /// <summary>
        /// Next(1000000) yields 0 to 999999, so cities fall between 1000000 and 1999999.
        /// </summary>
        private static int UnusedCity() => 1000000 + new Random().Next(1000000);

        [Fact]
        public void GetListSurveys_ListsTheActiveSurveyNotYetUsed()
        {
            var h = Api.SignedInClient(out _, out _);

            var reply = Api.Post(Survey + "getlistsurveys", new { }, h);

            Assert.Equal(200, reply.Status);
            // Single fails if survey 1 is missing or listed more than once.
            var line = reply.Json["surveys"].Single(s => (long)s["id"] == 1);
            Assert.Equal("Якість прибирання", (string)line["name"]);
            Assert.False((bool)line["used"]);
        }

        [Fact]
        public void GetListOfMySurveys_ListsOnlySurveysIStarted()
        {
            var h = Api.SignedInClient(out _, out _);
            // A fresh client starts with zero surveys of its own.
            Assert.Equal(0, (int)Api.Post(Survey + "getlistofmysurveys", new { }, h).Json["count"]);
            // The reply is ignored. Only the usage row this call creates matters to the list
            // below.
            Api.Post(Survey + "startusesurvey", new { parentid = 1 }, h);

            var reply = Api.Post(Survey + "getlistofmysurveys", new { }, h);

            Assert.Equal(200, reply.Status);
            var line = reply.Json["surveys"].Single();
            Assert.Equal(1L, (long)line["id"]);
            Assert.True((bool)line["used"]);
            // Started but not yet answered with complete, so complete is false.
            Assert.False((bool)line["complete"]);
        }

        [Fact]
        public void GetSurvey_GivesItsFieldsAndVariants()
        {
            var h = Api.SignedInClient(out _, out _);

            var reply = Api.Post(Survey + "getsurvey", new { parentid = 1 }, h);

            Assert.Equal(200, reply.Status);
            Assert.False((bool)reply.Json["complete"]);
            var field = reply.Json["fields"].Single();
            Assert.Equal(1L, (long)field["id"]);
            // Variant names must arrive in this order.
            Assert.Equal(new[] { "Добре", "Погано" }, field["variants"].Select(v => (string)v["name"]));
            Assert.All(field["variants"], v => Assert.False((bool)v["is_checked"]));
        }

        [Fact]
        public void StartUseSurvey_RecordsTheStartAndGivesTheSurvey()
        {
            var h = Api.SignedInClient(out int me, out _);

            var reply = Api.Post(Survey + "startusesurvey", new { parentid = 1 }, h);

            Assert.Equal(200, reply.Status);
            Assert.Equal(1L, (long)reply.Json["id"]);
            Assert.Single(reply.Json["fields"]);
            // Starting creates exactly one usage row for this client and survey, with complete 0.
            Assert.Equal(1L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM survey_in_use WHERE client_id = @c AND template_id = 1 AND complete = 0", ("@c", me))));
        }

        [Fact]
        public void AddAnswersOnSurvey_StoresTheChosenVariant()
        {
            var h = Api.SignedInClient(out int me, out _);

            // Answers survey 1 without calling startusesurvey first, yet a usage row must still
            // exist afterwards.
            var reply = Api.Post(Survey + "addanswersonsurvey", Answer(1, 1, 1, 2), h);

            Assert.Equal(200, reply.Status);
            // The reply's id is the survey_in_use row id, not the template id.
            Assert.Equal(Convert.ToInt64(Api.Scalar("SELECT id FROM survey_in_use WHERE client_id = @c AND template_id = 1", ("@c", me))), (long)reply.Json["id"]);
            Assert.Equal(new[] { true, false }, Checked(h, 1));
        }

        [Fact]
        public void GetSurveyStat_CountsCheckedAnswersPerVariant()
        {
            var s = NewCitySurvey(UnusedCity());
            foreach (var chosen in new[] { s[2], s[2], s[3] })
                Api.Post(Survey + "addanswersonsurvey", Answer(s[0], s[1], chosen, chosen == s[2] ? s[3] : s[2]), Api.SignedInClient(out _, out _));

            // Statistics use GET with the survey id in the path.
            var reply = Api.Get(Survey + "getsurveystat/" + s[0], Api.SignedInClient(out _, out _));

            Assert.Equal(200, reply.Status);
            var stat = reply.Json["stat"];
            // Sums only rows with check_it 1, so unchecked answers are not counted: variant 1 was
            // checked twice, variant 2 once.
            Assert.Equal(2, stat.Where(x => (long)x["variant_id"] == s[2] && (int?)x["check_it"] == 1).Sum(x => (int)x["count"]));
            Assert.Equal(1, stat.Where(x => (long)x["variant_id"] == s[3] && (int?)x["check_it"] == 1).Sum(x => (int)x["count"]));
        }

        [Fact]
        public void AddAnswersOnSurvey_ReplacesAnswersUntilCompleteThenKeepsThem()
        {
            var h = Api.SignedInClient(out _, out _);
            long id = (long)Api.Post(Survey + "addanswersonsurvey", Answer(1, 1, 1, 2), h).Json["id"];

            // Before completion a new answer replaces the old one, so the flags flip to [false,
            // true].
            Api.Post(Survey + "addanswersonsurvey", Answer(1, 1, 2, 1), h);
            Assert.Equal(new[] { false, true }, Checked(h, 1));

            Api.Post(Survey + "addanswersonsurvey", Answer(1, 1, 1, 2, complete: true), h);
            // After completion, answering again still returns 200 and the same usage id, but the
            // stored flags stay [true, false].
            var again = Api.Post(Survey + "addanswersonsurvey", Answer(1, 1, 2, 1), h);

            Assert.Equal(200, again.Status);
            Assert.Equal(id, (long)again.Json["id"]);
            Assert.Equal(new[] { true, false }, Checked(h, 1));
            Assert.True((bool)Api.Post(Survey + "getsurvey", new { parentid = 1 }, h).Json["complete"]);
        }

        [Fact]
        public void SurveyCalls_RefuseAnUnknownSurvey()
        {
            var h = Api.SignedInClient(out int me, out _);

            var get = Api.Post(Survey + "getsurvey", new { parentid = Missing }, h);
            var start = Api.Post(Survey + "startusesurvey", new { parentid = Missing }, h);
            var answer = Api.Post(Survey + "addanswersonsurvey", Answer(Missing, 1, 1, 2), h);

            Assert.Equal(400, get.Status);
            Assert.Equal(100, (int)get.Json["code"]);
            Assert.Equal(400, start.Status);
            // Unknown survey codes differ by call: getsurvey gives 100, while startusesurvey and
            // addanswersonsurvey give 106.
            Assert.Equal(106, (int)start.Json["code"]);
            Assert.Equal(400, answer.Status);
            Assert.Equal(106, (int)answer.Json["code"]);
            // None of the refused calls left a usage row for this client.
            Assert.Equal(0L, Convert.ToInt64(Api.Scalar("SELECT COUNT(*) FROM survey_in_use WHERE client_id = @c", ("@c", me))));
        }

        [Fact]
        public void GetListSurveys_FiltersByCityAndLanguageAndPages()
        {
            var h = Api.SignedInClient(out int me, out _);
            int city = UnusedCity();
            long survey = NewCitySurvey(city)[0];
            Func<object, JToken> ids = request => Api.Post(Survey + "getlistsurveys", request, h).Json["surveys"];

            Assert.Contains(ids(new { city_id = city }), s => (long)s["id"] == survey);
            Assert.Contains(ids(new { city_id = city, culture = "ua" }), s => (long)s["id"] == survey);
            // The survey's lang is 'ua', so the culture "en" filter excludes it.
            Assert.DoesNotContain(ids(new { city_id = city, culture = "en" }), s => (long)s["id"] == survey);
            Assert.DoesNotContain(ids(new { city_id = city + 1 }), s => (long)s["id"] == survey);
            // Without city_id the client's own city is used, so the survey appears only after the
            // client is moved to that city below.
            Assert.DoesNotContain(ids(new { }), s => (long)s["id"] == survey);
            Api.Scalar("UPDATE clients SET city_id = @c WHERE id = @id", ("@c", city), ("@id", me));
            Assert.Contains(ids(new { }), s => (long)s["id"] == survey);

            Assert.Single(ids(new { city_id = city, pagesize = 1 }));
            // Page 2 of size 1 equals the second entry of the unpaged list, so pages are numbered
            // from 1.
            Assert.Equal((long)ids(new { city_id = city, page = 2, pagesize = 1 })[0]["id"], (long)ids(new { city_id = city })[1]["id"]);
        }

        [Fact]
        public void SurveyCalls_WithoutSignInAreUnauthorizedExceptTheStatistics()
        {
            // Sent without headers, i.e. not signed in.
            var list = Api.Post(Survey + "getlistsurveys", new { });
            var stat = Api.Get(Survey + "getsurveystat/1");

            Assert.Equal(401, list.Status);
            // An unsigned list call gets HTTP 401 with code 101, while the statistics call below
            // answers normally.
            Assert.Equal(101, (int)list.Json["code"]);
            Assert.Equal(200, stat.Status);
            Assert.NotEmpty(stat.Json["stat"]);
        }
    }
}
