/*
 * Exercises the data layer directly against the database, the way the services use it. Each test
 * seeds or reads rows with Api's raw SQL, then calls ConfigHelper, CityContext, ApiSessHelper,
 * Contact_centerHelper or ChatHelper and checks the result against the tables. Rows get names from
 * Api.Unique, so the tests can run on a shared database that still holds earlier data. The session
 * test works through one UnitOfWork and commits after every change, so the helper built on it sees
 * the altered expiry times.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using CityServer.DAL;
using CityServer.DAL.Code;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;
using CityServer.DAL.Helpers;
using Xunit;

namespace CityServer.Tests
{
    /// <summary>
    /// The DAL on MariaDB, called as the services call it.
    /// </summary>
    public class DalTests
    {
        /// <summary>
        /// 86400000 is 24 × 60 × 60 × 1000, one day in milliseconds, passed as the session
        /// lifetime; sessions moved three days back are past it.
        /// </summary>
        private const long Day = 86400000;

        [Fact]
        public void ConfigHelper_StoresDefaultsAndReportsValuesThatDontConvert()
        {
            // Get on a key with no row writes the default into config as text and returns it.
            var key = Api.Unique("dal-test-");
            Assert.Equal(7, ConfigHelper.Get(key, 7));
            Assert.Equal("7", Api.Scalar("SELECT value FROM config WHERE `key` = @k", ("@k", key)));

            // A value made only of a space counts as unset: Get answers the new default 9 and
            // writes it over the blank.
            ConfigHelper.Set(key, " ");
            Assert.Equal(9, ConfigHelper.Get(key, 9));
            Assert.Equal("9", Api.Scalar("SELECT value FROM config WHERE `key` = @k", ("@k", key)));

            // A value that can't convert to int makes Get throw, with the key in the message;
            // Remove then deletes the row.
            ConfigHelper.Set(key, "seven");
            var error = Assert.Throws<Exception>(() => ConfigHelper.Get(key, 0));
            Assert.Contains(key, error.Message);
            ConfigHelper.Remove(key);
            Assert.Null(Api.Scalar("SELECT value FROM config WHERE `key` = @k", ("@k", key)));

            // With a null default the unset key reads null, and a second read still gives null.
            var unset = Api.Unique("dal-test-");
            Assert.Null(ConfigHelper.Get<int?>(unset, null));
            Assert.Null(ConfigHelper.Get<int?>(unset, null));
            ConfigHelper.Remove(unset);
        }

        [Fact]
        public void CityContext_WithoutRefreshLeavesTheConflictToTheCaller()
        {
            // The row is read through the context, then deleted behind its back with raw SQL, so
            // the update SaveChanges sends matches no row.
            var id = Api.Insert("INSERT INTO config (`key`, value) VALUES (@k, '1')", ("@k", Api.Unique("dal-test-")));
            using (var context = new CityContext())
            {
                var row = context.Set<config>().Single(x => x.id == id);
                Api.Scalar("DELETE FROM config WHERE id = @i", ("@i", id));
                row.value = "2";
                // With false, SaveChanges lets the DbUpdateConcurrencyException out to the caller.
                Assert.Throws<DbUpdateConcurrencyException>(() => context.SaveChanges(false));
            }
        }

        [Fact]
        public void ApiSession_IsReusedWhileFreshAndDroppedOnLogout()
        {
            using (var uow = new UnitOfWork())
            {
                // The client is committed first so it has the id the session rows point at.
                var client = new clients { email = Api.Unique("sess") + "@example.com", password = "secret1", datecreate = DateTime.Now };
                uow.clientsRepository.Insert(client);
                uow.Commit();
                Assert.True(client.id > 0);

                var helper = new ApiSessHelper(uow);
                // While fresh, the session is found by client with the token SetApiSess made, and
                // by token and API key with the client's id.
                var session = helper.SetApiSess(client, Day);
                Assert.Equal(session.token, helper.GetApiSess(client, Day).token);
                Assert.Equal(client.id, helper.GetApiSess(session.token, session.apikey, Day).userid);

                // Moving timesess three days back and committing makes both lookups treat the
                // session as expired.
                session.timesess = DateTime.Now.AddDays(-3);
                uow.Commit();
                Assert.Null(helper.GetApiSess(client, Day));
                Assert.Null(helper.GetApiSess(session.token, session.apikey, Day));

                // RemoveAPISession reports true for the session it deletes, after which the token
                // lookup finds nothing.
                Assert.True(helper.RemoveAPISession(session.token, session.apikey));
                Assert.Null(helper.GetApiSess(session.token, session.apikey, Day));

                // validateAPISession gives an expired session up for a new one that is found again.
                var old = helper.SetApiSess(client, Day);
                old.timesess = DateTime.Now.AddDays(-3);
                uow.Commit();
                // The tuple gives the new token as Item1 and its API key as Item2.
                var renewed = helper.validateAPISession(old.token, old.apikey, client.id, Day);
                Assert.NotEqual(old.token, renewed.Item1);
                Assert.Equal(client.id, helper.GetApiSess(renewed.Item1, renewed.Item2, Day).userid);
            }
        }

        [Fact]
        public void Statistics_EachCallKeepsItsOwnFilter_AndACauseNamesItsOwnProblem()
        {
            // Each city gets a unique name and area 1; appeal files a public contact_center row
            // for it, dated NOW() so it falls in the today-to-tomorrow range queried below.
            Func<int> newCity = () => Api.Insert("INSERT INTO dir_city (name, name_ukr, deleted, IsOsm, area_id) VALUES (@n, @n, 0, 0, 1)", ("@n", Api.Unique("Місто ")));
            Action<int, int> appeal = (city, cause) => Api.Insert("INSERT INTO contact_center (client_id, problem_id, cause_id, city_id, street_id, house, create_date, is_public) " +
                "VALUES (0, 1, @cs, @c, 1, '1', NOW(), 1)", ("@c", city), ("@cs", cause));
            var first = newCity();
            var second = newCity();
            appeal(first, 1);
            appeal(second, 1);
            var helper = new Contact_centerHelper();
            // Each call builds a fresh model but reuses the helper, so a city filter left over
            // from an earlier call would show up as a wrong city id.
            Func<int, List<int>> cities = city =>
            {
                var model = new StatisticSQLAgCModel();
                helper.xanalizeppcc("ua", model, city, DateTime.Today, DateTime.Today.AddDays(1));
                return model.list.Select(l => l.cityid).ToList();
            };
            Assert.Equal(new[] { first }, cities(first));
            Assert.Equal(new[] { second }, cities(second));

            var problem = Api.Unique("Проблема ");
            var parent = Api.Insert("INSERT INTO dir_cc_problem (name, name_ukr, deleted) VALUES (@n, @n, 0)", ("@n", problem));
            // One above the larger of both tables' highest ids, so the id is free in both: with 40
            // the highest problem id and 55 the highest cause id, the new cause and the new
            // problem both get 56.
            var id = 1 + Convert.ToInt32(Api.Scalar("SELECT GREATEST((SELECT MAX(id) FROM dir_cc_problem), (SELECT MAX(id) FROM dir_cc_cause))"));
            Api.Insert("INSERT INTO dir_cc_cause (id, id_problem, name, name_ukr, deleted) VALUES (@i, @p, 'Причина', 'Причина', 0)", ("@i", id), ("@p", parent));
            Api.Insert("INSERT INTO dir_cc_problem (id, name, name_ukr, deleted) VALUES (@i, 'Інша', 'Інша', 0)", ("@i", id));
            var third = newCity();
            appeal(third, id);
            // InitList is called on the helper after the new problem and cause rows exist and
            // before getanalize is asked.
            helper.InitList();
            // The appeal's cause must lead to its parent problem, not to the problem that shares
            // the cause's id.
            Assert.Equal(problem, helper.getanalize("ua", third).list.Single().problem);
        }

        [Fact]
        public void Chats_WithNewMessagesAreThoseWhoseRoomHasALineSinceTheDate()
        {
            // Both chats are created now; only talking gets a room and a line, so quiet has
            // nothing since the date.
            Func<long> newChat = () => Api.Insert("INSERT INTO chat (create_date, client_id, is_closed) VALUES (NOW(), 0, 0)");
            var talking = newChat();
            var quiet = newChat();
            var room = Api.Insert("INSERT INTO chatroom (create_date, moderator, name, is_closed, chat_id) VALUES (NOW(), 0, 'Двір', 0, @c)", ("@c", talking));
            Api.Insert("INSERT INTO chatline (create_date, room_id, client_id, text) VALUES (NOW(), @r, 0, 'Привіт')", ("@r", room));
            // The date is one minute back, so the line just inserted counts as new.
            var ids = new ChatHelper().GetChats(DateTime.Now.AddMinutes(-1)).Select(c => c.id).ToList();
            Assert.Contains(talking, ids);
            Assert.DoesNotContain(quiet, ids);
        }
    }
}
