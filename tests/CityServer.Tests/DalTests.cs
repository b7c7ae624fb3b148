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
        private const long Day = 86400000;

        [Fact]
        public void ConfigHelper_StoresDefaultsAndReportsValuesThatDontConvert()
        {
            var key = Api.Unique("dal-test-");
            Assert.Equal(7, ConfigHelper.Get(key, 7));
            Assert.Equal("7", Api.Scalar("SELECT value FROM config WHERE `key` = @k", ("@k", key)));

            ConfigHelper.Set(key, " ");
            Assert.Equal(9, ConfigHelper.Get(key, 9));
            Assert.Equal("9", Api.Scalar("SELECT value FROM config WHERE `key` = @k", ("@k", key)));

            ConfigHelper.Set(key, "seven");
            var error = Assert.Throws<Exception>(() => ConfigHelper.Get(key, 0));
            Assert.Contains(key, error.Message);
            ConfigHelper.Remove(key);
            Assert.Null(Api.Scalar("SELECT value FROM config WHERE `key` = @k", ("@k", key)));
        }

        [Fact]
        public void ApiSession_IsReusedWhileFreshAndDroppedOnLogout()
        {
            using (var uow = new UnitOfWork())
            {
                var client = new clients { email = Api.Unique("sess") + "@example.com", password = "secret1", datecreate = DateTime.Now };
                uow.clientsRepository.Insert(client);
                uow.Commit();
                Assert.True(client.id > 0);

                var helper = new ApiSessHelper(uow);
                var session = helper.SetApiSess(client, Day);
                Assert.Equal(session.token, helper.GetApiSess(client, Day).token);
                Assert.Equal(client.id, helper.GetApiSess(session.token, session.apikey, Day).userid);

                session.timesess = DateTime.Now.AddDays(-3);
                uow.Commit();
                Assert.Null(helper.GetApiSess(client, Day));
                Assert.Null(helper.GetApiSess(session.token, session.apikey, Day));

                Assert.True(helper.RemoveAPISession(session.token, session.apikey));
                Assert.Null(helper.GetApiSess(session.token, session.apikey, Day));

                // validateAPISession gives an expired session up for a new one that is found again.
                var old = helper.SetApiSess(client, Day);
                old.timesess = DateTime.Now.AddDays(-3);
                uow.Commit();
                var renewed = helper.validateAPISession(old.token, old.apikey, client.id, Day);
                Assert.NotEqual(old.token, renewed.Item1);
                Assert.Equal(client.id, helper.GetApiSess(renewed.Item1, renewed.Item2, Day).userid);
            }
        }
    }
}
