/*
 * Drives the GuestBot service over HTTP the way the bot calls it. Each test posts JSON through
 * Call, checks the reply envelope with AssertOk or AssertFail, then reads the guest and kp_rating
 * tables directly to confirm what was stored. Most tests start from NewGuest, which registers a
 * guest at street 1, house 10, so later checks can compare against those starting values. The
 * first group covers each method's success path. The second covers refusals: code 103 for a bad
 * token, 100 for an unknown guest or a repeated vote, and 106 for a street without a district. It
 * also checks that refused calls leave the stored rows unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CityServer.Tests
{
    /// <summary>
    /// GuestBot as a messenger bot calls it: POST /Services/GuestBot.svc/&lt;Method&gt; with a JSON body
    /// and the header "Token", the sid of the bot's users row (seed.sql, id 1000). Addresses are
    /// geocoded by the outside servers' stand-in (stubs/outside/places.json).
    /// </summary>
    public class GuestBotTests
    {
        /// <summary>
        /// The method name is appended to this path, so a method's URL is this prefix plus a name
        /// such as "Register".
        /// </summary>
        private const string Service = "/Services/GuestBot.svc/";
        /// <summary>
        /// Default token for every call. Passing any other string to Call is how the refusal tests
        /// send an unknown token.
        /// </summary>
        private const string BotToken = "guestbot-token-1000";

        /// <summary>
        /// Every request carries the Token header, even when a test wants it rejected, so the
        /// service always sees a token value.
        /// </summary>
        private static Api.Reply Call(string method, object body, string token = BotToken)
            => Api.Post(Service + method, body, new Dictionary<string, string> { ["Token"] = token });

        private static void AssertOk(Api.Reply reply)
        {
            // The reply's text is the failure message, so a wrong status shows the whole reply in
            // the test output.
            Assert.True(reply.Status == 200, reply.ToString());
            Assert.Equal("ok", (string)reply.Json["Status"]);
        }

        private static void AssertFail(Api.Reply reply, int code, string message = null)
        {
            // Refusals come back as HTTP 400 with Status "fail" and a numeric Code. Message is
            // compared only when the caller gives one.
            Assert.True(reply.Status == 400, reply.ToString());
            Assert.Equal("fail", (string)reply.Json["Status"]);
            Assert.Equal(code, (int)reply.Json["Code"]);
            if (message != null) Assert.Equal(message, (string)reply.Json["Message"]);
        }

        private static string NewGuest()
        {
            var reply = Call("Register", new { StreetId = 1, House = "10" });
            AssertOk(reply);
            // GuestId is read as a string and used unchanged as the key for the guest table
            // lookups below.
            return (string)reply.Json["GuestId"];
        }

        /// <summary>
        /// The column name is concatenated into the SQL while the guest id is a parameter, so
        /// callers pass only fixed column names written in the tests.
        /// </summary>
        private static object Guest(string guestId, string column)
            => Api.Scalar("SELECT " + column + " FROM guest WHERE guest_id = @g", ("@g", guestId));

        /// <summary>
        /// Counts every rating row for the pair regardless of its date, so a back-dated vote plus a
        /// new one counts as 2.
        /// </summary>
        private static int Votes(string guestId, int kpId)
            => Convert.ToInt32(Api.Scalar("SELECT COUNT(*) FROM kp_rating WHERE guest_id = @g AND kp_id = @k", ("@g", guestId), ("@k", kpId)));

        /// <summary>
        /// Returns null when the company is absent from Items, which is how tests assert a company
        /// is not listed. SingleOrDefault throws if the id appears twice.
        /// </summary>
        private static JToken Kp(Api.Reply reply, int id)
            => ((JArray)reply.Json["Items"]).SingleOrDefault(i => (int)i["Id"] == id);

        // ---- One test per job ----

        [Fact]
        public void Register_StoresTheGuestAtTheGeocodedAddress()
        {
            var reply = Call("Register", new { StreetId = 1, House = "10" });
            AssertOk(reply);
            var guestId = (string)reply.Json["GuestId"];
            // The guest id must be exactly 32 lowercase hexadecimal characters.
            Assert.Matches("^[0-9a-f]{32}$", guestId);
            Assert.Equal(1, Convert.ToInt32(Guest(guestId, "city_id")));
            Assert.Equal(1, Convert.ToInt32(Guest(guestId, "street_id")));
            Assert.Equal("10", Guest(guestId, "house"));
            // Полтава, вул. Соборності, 10 of the geocoder.
            Assert.Equal(49.5887, Convert.ToDouble(Guest(guestId, "gmlat")), 6);
            // The precision argument 6 rounds both values to six decimals before comparing, so
            // stored coordinates must match the geocoder's values to that precision.
            Assert.Equal(34.5540, Convert.ToDouble(Guest(guestId, "gmlng")), 6);
        }

        [Fact]
        public void Update_MovesTheGuestToTheNewGeocodedAddress()
        {
            var guestId = NewGuest();
            // Update reuses the existing guest id and overwrites its street, house and coordinates
            // rather than creating a new guest.
            AssertOk(Call("Update", new { GuestId = guestId, StreetId = 2, House = "15" }));
            Assert.Equal(2, Convert.ToInt32(Guest(guestId, "street_id")));
            Assert.Equal("15", Guest(guestId, "house"));
            // Полтава, вул. Європейська, 15 of the geocoder.
            Assert.Equal(49.5921, Convert.ToDouble(Guest(guestId, "gmlat")), 6);
            Assert.Equal(34.5400, Convert.ToDouble(Guest(guestId, "gmlng")), 6);
        }

        [Fact]
        public void GetInformations_ListsTheArticlesUnderTheParentInTheirOrder()
        {
            var guestId = NewGuest();
            var u = Api.Unique("info");
            const string article = "INSERT INTO information (parent_id, title, url, description, position) VALUES (@p, @t, @u, @d, @pos)";
            // The parent is a top-level article with a null parent_id, so it should appear only in
            // the list requested without ParentId.
            var parent = Api.Insert(article, ("@p", null), ("@t", "Розділ " + u), ("@u", "http://127.0.0.1/" + u), ("@d", "Опис"), ("@pos", 1));
            // The second article is inserted before the first but with position 2. The expected
            // order [first, second] therefore proves sorting by position, not by insert order.
            var second = Api.Insert(article, ("@p", parent), ("@t", "Друга " + u), ("@u", "http://127.0.0.1/2"), ("@d", "Опис 2"), ("@pos", 2));
            var first = Api.Insert(article, ("@p", parent), ("@t", "Перша " + u), ("@u", "http://127.0.0.1/1"), ("@d", "Опис 1"), ("@pos", 1));

            var children = Call("GetInformations", new { GuestId = guestId, ParentId = parent });
            AssertOk(children);
            var items = (JArray)children.Json["Items"];
            Assert.Equal(new[] { first, second }, items.Select(i => (int)i["Id"]));
            Assert.Equal("Перша " + u, (string)items[0]["Title"]);
            Assert.Equal("http://127.0.0.1/1", (string)items[0]["Url"]);
            Assert.Equal("Опис 1", (string)items[0]["Description"]);
            // ParentId of a child must echo the parent id it was requested under.
            Assert.Equal(parent, (int)items[0]["ParentId"]);

            // Without a parent: the top level only.
            var top = ((JArray)Call("GetInformations", new { GuestId = guestId }).Json["Items"]).Select(i => (int)i["Id"]).ToList();
            Assert.Contains(parent, top);
            // The child must not leak into the top-level list.
            Assert.DoesNotContain(first, top);
        }

        [Fact]
        public void GetKps_ListsTheRateableCompaniesAndWhetherTheGuestMayVote()
        {
            var guestId = NewGuest();
            var u = Api.Unique("kp");
            const string kp = "INSERT INTO dir_kp (name, name_ukr, deleted, priority, use_rating) VALUES (@n, @u, @d, 0, @r)";
            // Not deleted but with use_rating 0, so it must be missing from GetKps.
            var notRated = Api.Insert(kp, ("@n", "КП " + u), ("@u", "КП укр " + u), ("@d", 0), ("@r", 0));
            // Rateable (use_rating 1) but deleted, so it must be missing as well. Together with
            // the row above, this shows both flags are checked.
            var deleted = Api.Insert(kp, ("@n", "КП 2 " + u), ("@u", "КП 2 укр " + u), ("@d", 1), ("@r", 1));

            var reply = Call("GetKps", new { GuestId = guestId });
            AssertOk(reply);
            // Without Lang, company 1 is named from its Ukrainian name column, and a fresh guest
            // may vote.
            Assert.Equal("КП «Міське господарство»", (string)Kp(reply, 1)["Name"]);
            Assert.True((bool)Kp(reply, 1)["CanVote"]);
            Assert.Null(Kp(reply, notRated));
            Assert.Null(Kp(reply, deleted));

            // Inserts a vote dated now directly, bypassing SaveKpRate, so only the GetKps read
            // side is exercised when CanVote turns false.
            Api.Scalar("INSERT INTO kp_rating (rate, comment, date, kp_id, guest_id) VALUES (5, '', NOW(), 1, @g)", ("@g", guestId));
            // Lang "ru" switches Name to the other name column for the same company.
            var voted = Call("GetKps", new { GuestId = guestId, Lang = "ru" });
            Assert.Equal("КП «Городское хозяйство»", (string)Kp(voted, 1)["Name"]);
            Assert.False((bool)Kp(voted, 1)["CanVote"]);
        }

        [Fact]
        public void SaveKpRate_StoresTheGuestsRating()
        {
            var guestId = NewGuest();
            var comment = Api.Unique("Дякую ");
            AssertOk(Call("SaveKpRate", new { GuestId = guestId, KpId = 1, Rate = 4, Comment = comment }));
            Assert.Equal(1, Votes(guestId, 1));
            // Selecting by guest alone is enough because the guest is new and has exactly this one
            // rating.
            Assert.Equal(4, Convert.ToInt32(Api.Scalar("SELECT rate FROM kp_rating WHERE guest_id = @g", ("@g", guestId))));
            Assert.Equal(comment, Api.Scalar("SELECT comment FROM kp_rating WHERE guest_id = @g", ("@g", guestId)));
        }

        // ---- The rules the jobs rest on ----

        [Fact]
        public void UnknownToken_IsRefusedByEveryJob()
        {
            var guestId = NewGuest();
            var token = Api.Unique("unknown-");
            // Register is refused too, although it needs no existing guest, so the token is
            // checked before any other input.
            AssertFail(Call("Register", new { StreetId = 1, House = "10" }, token), 103, "Token is not valid");
            AssertFail(Call("Update", new { GuestId = guestId, StreetId = 2, House = "15" }, token), 103, "Token is not valid");
            AssertFail(Call("GetInformations", new { GuestId = guestId }, token), 103, "Token is not valid");
            AssertFail(Call("GetKps", new { GuestId = guestId }, token), 103, "Token is not valid");
            AssertFail(Call("SaveKpRate", new { GuestId = guestId, KpId = 1, Rate = 5 }, token), 103, "Token is not valid");
            // The refused Update and SaveKpRate must have changed nothing: street stays 1 and no
            // vote exists.
            Assert.Equal(1, Convert.ToInt32(Guest(guestId, "street_id")));
            Assert.Equal(0, Votes(guestId, 1));
        }

        [Fact]
        public void UnknownGuestId_IsRefused()
        {
            var guestId = Api.Unique("nobody");
            // The refusal message quotes the unknown id back to the caller.
            var message = "GuestId = " + guestId + " is not found.";
            AssertFail(Call("Update", new { GuestId = guestId, StreetId = 2, House = "15" }), 100, message);
            AssertFail(Call("GetInformations", new { GuestId = guestId }), 100, message);
            AssertFail(Call("GetKps", new { GuestId = guestId }), 100, message);
            AssertFail(Call("SaveKpRate", new { GuestId = guestId, KpId = 1, Rate = 5 }), 100, message);
            Assert.Equal(0, Votes(guestId, 1));
        }

        [Fact]
        public void StreetWithoutDistrict_IsRefused()
        {
            // distr 0 makes the street one without a district, which both Register and Update must
            // refuse with code 106.
            var street = Api.Insert("INSERT INTO dir_street (name, name_ukr, type, distr, deleted) VALUES ('Безрайонная', 'Безрайонна', 1, 0, 0)");
            AssertFail(Call("Register", new { StreetId = street, House = "1" }), 106, "Street hasn't district");

            var guestId = NewGuest();
            // The refused Update leaves the guest at street 1, house 10 from NewGuest.
            AssertFail(Call("Update", new { GuestId = guestId, StreetId = street, House = "1" }), 106, "Street hasn't district");
            Assert.Equal(1, Convert.ToInt32(Guest(guestId, "street_id")));
            Assert.Equal("10", Guest(guestId, "house"));
        }

        [Fact]
        public void SecondVote_ForTheSameCompanyIsRefusedWithinAMonth()
        {
            var guestId = NewGuest();
            AssertOk(Call("SaveKpRate", new { GuestId = guestId, KpId = 1, Rate = 5, Comment = "" }));
            // A repeat vote shares code 100 with an unknown guest. Only the message tells the two
            // apart.
            AssertFail(Call("SaveKpRate", new { GuestId = guestId, KpId = 1, Rate = 1, Comment = "" }), 100,
                "Client = " + guestId + " already voted for KP = 1!");
            Assert.Equal(1, Votes(guestId, 1));

            // A vote older than a month no longer counts.
            var returning = NewGuest();
            // A vote back-dated two months is older than the one-month window, so it must not
            // block a new vote.
            Api.Scalar("INSERT INTO kp_rating (rate, comment, date, kp_id, guest_id) VALUES (3, '', NOW() - INTERVAL 2 MONTH, 1, @g)", ("@g", returning));
            Assert.True((bool)Kp(Call("GetKps", new { GuestId = returning }), 1)["CanVote"]);
            AssertOk(Call("SaveKpRate", new { GuestId = returning, KpId = 1, Rate = 4, Comment = "" }));
            // Both rows remain: the old vote is kept and the new one is added beside it.
            Assert.Equal(2, Votes(returning, 1));
        }
    }
}
