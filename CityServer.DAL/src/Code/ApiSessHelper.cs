/*
 * Manages API sessions for client users, stored as api_sess rows tagged with the type_of value
 * "clients". Sessions are found either by user or by a token and API key pair. They count as live
 * only when their timesess is no older than the given expiration window. validateAPISession looks
 * up the live session, deletes stale rows, creates a fresh token pair if needed and refreshes the
 * timestamp. All access goes through one unit of work, cast to UnitOfWork to reach the session
 * repository, and each change is committed at once.
 */
using CityServer.DAL.Contracts;
using CityServer.DAL.Entity;
using CityServer.DAL.Core;
using System;
using System.Data;
using System.Linq;
using System.Data.Entity;
using System.Linq.Expressions;
using System.Web.Hosting;
using CityServer.BLL.Core;

namespace CityServer.DAL.Code
{
    public class ApiSessHelper
    {
        protected IUnitOfWork unitOfWork;
        /// <summary>
        /// Tag written to every session this class creates and required by the lookups; the
        /// RemoveAPISession overloads and the cleanup query in validateAPISession do not filter on
        /// it.
        /// </summary>
        private static string type_of = "clients";

        public ApiSessHelper()
        {
            unitOfWork = new UnitOfWork();
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public ApiSessHelper(IUnitOfWork _unitOfWork)
        {
            unitOfWork = _unitOfWork;
        }

        public api_sess GetApiSess(clients user, long expirationMilliseconds)
        {
            // Cutoff time: with expirationMilliseconds 3600000 it is one hour before now, and only
            // sessions stamped at or after it match.
            var apiexp = DateTime.Now.AddMilliseconds(-1 * expirationMilliseconds);
            api_sess apiSess = ((UnitOfWork)unitOfWork).apiSessRepository.AsQueryable().Where(x => x.type_of == type_of && x.userid == user.id && x.timesess >= apiexp).FirstOrDefault();
            return apiSess;
        }

        public api_sess GetApiSess(string token, string apikey, long expirationMilliseconds)
        {
            var apiexp = DateTime.Now.AddMilliseconds(-1 * expirationMilliseconds);
            api_sess apiSess = ((UnitOfWork)unitOfWork).apiSessRepository.AsQueryable().Where(x => x.type_of == type_of && x.apikey == apikey && x.token == token && x.timesess >= apiexp).FirstOrDefault();
            return apiSess;
        }
        public api_sess SetApiSess(clients user, long expirationMilliseconds)
        {
            // Token and API key are independent GUIDs in 32-character hex form without dashes.
            var token = Guid.NewGuid().ToString().Replace("-", "");
            var apikey = Guid.NewGuid().ToString().Replace("-", "");
            api_sess apiSess = new api_sess { token = token, apikey = apikey, userid = user.id, type_of = type_of };
            apiSess.timesess = DateTime.Now;
            ((UnitOfWork)unitOfWork).apiSessRepository.Insert(apiSess);
            unitOfWork.Commit();
            return apiSess;
        }
        /// <summary>
        /// Checking API-user session (CreateOrUpdate)
        /// </summary>
        public Tuple<string, string, clients> validateAPISession(string token, string apikey, int UserId, long expirationMilliseconds)
        {
            var sesexp = DateTime.Now.AddMilliseconds(-1 * expirationMilliseconds);
            var user = unitOfWork.clientsRepository.Get(UserId);
            // The live client session for this pair, if any; it is the one row the cleanup loop
            // below spares.
            var exisApiSess = ((UnitOfWork)unitOfWork).apiSessRepository.AsQueryable().Where(x => x.type_of == type_of && x.apikey == apikey && x.token == token && x.timesess >= sesexp).FirstOrDefault();
            // Every row with this token pair, whatever its type or age; all but the live one are
            // deleted, each with its own commit.
            var exisApiSessList = ((UnitOfWork)unitOfWork).apiSessRepository.AsQueryable().Where(x => x.apikey == apikey && x.token == token).ToList();
            foreach (var expsess in exisApiSessList)
            {
                if ((exisApiSess != null) && (expsess.id == exisApiSess.id))
                    continue;

                Logger.TraceLogST("Drop token by Id=" + expsess.id.ToString());
                ((UnitOfWork)unitOfWork).apiSessRepository.Delete(expsess);
                unitOfWork.Commit();
            }

            // No live session: a new token pair replaces the caller's values, so the returned
            // tuple carries the new credentials; timesess is stamped by the block below.
            if (exisApiSess == null)
            {
                token = Guid.NewGuid().ToString().Replace("-", "");
                apikey = Guid.NewGuid().ToString().Replace("-", "");
                exisApiSess = new api_sess { token = token, apikey = apikey, userid = user.id, type_of = type_of };
                ((UnitOfWork)unitOfWork).apiSessRepository.Insert(exisApiSess);
                unitOfWork.Commit();
            }


            if (exisApiSess != null)
            {
                // The returned user is the session's owner, reloaded by its userid, not
                // necessarily the one loaded by UserId.
                user = unitOfWork.clientsRepository.Get(exisApiSess.userid);

                // Refreshing timesess moves the expiry window forward on each validation.
                exisApiSess.timesess = DateTime.Now;
                ((UnitOfWork)unitOfWork).apiSessRepository.Update(exisApiSess);
                unitOfWork.Commit();
            }
            Tuple<string, string, clients> ret = new Tuple<string, string, clients>(token, apikey, user);
            return ret;
        }
        /// <summary>
        /// Видалення сесії при logout
        /// </summary>
        public bool RemoveAPISession(string token, string apikey)
        {
            // True when at least one row matched and was deleted.
            bool retdel = false;
            var exisApiSessList = ((UnitOfWork)unitOfWork).apiSessRepository.AsQueryable().Where(x => x.apikey == apikey && x.token == token).ToList();
            foreach (var expsess in exisApiSessList)
            {
                ((UnitOfWork)unitOfWork).apiSessRepository.Delete(expsess);
                unitOfWork.Commit();
                retdel = true;
            }
            return retdel;
        }
        /// <summary>
        /// Видалення сесій користувача user.id
        /// </summary>
        public bool RemoveAPISession(clients user)
        {
            bool retdel = false;
            // Matches all of the user's rows, of any type and age.
            var exisApiSessList = ((UnitOfWork)unitOfWork).apiSessRepository.AsQueryable().Where(x => x.userid == user.id).ToList();
            foreach (var expsess in exisApiSessList)
            {
                ((UnitOfWork)unitOfWork).apiSessRepository.Delete(expsess);
                unitOfWork.Commit();
                retdel = true;
            }
            return retdel;
        }
    }
}
