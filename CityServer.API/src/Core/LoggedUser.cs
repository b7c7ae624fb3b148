using System;
using CityServer.DAL.Code;
using CityServer.DAL.Core;
using CityServer.DAL.Entity;

namespace CityServer.API.Core
{
    /// <summary>
    /// The user of a request: the api_sess row that the token and api key name gives UserId while it
    /// is not expired (ApiSessHelper's rule: timesess within the expiration of now). Without a valid
    /// session UserId stays null.
    /// </summary>
    public class LoggedUser
    {
        private UnitOfWork unitOfWork;

        private UnitOfWork Uow
        {
            get { return unitOfWork ?? (unitOfWork = new UnitOfWork()); }
        }

        public int? UserId { get; set; }

        public LoggedUser()
        {
        }

        public LoggedUser(string tokenId, string apiKey, long expirationMs)
        {
            var sess = new ApiSessHelper(Uow).GetApiSess(tokenId, apiKey, expirationMs);
            if (sess != null && sess.timesess >= DateTime.Now.AddMilliseconds(-expirationMs))
                UserId = sess.userid;
        }

        public clients GetLoggedUser()
        {
            return UserId.HasValue ? Uow.clientsRepository.GetBoth(UserId.Value) : null;
        }

        public clients GetUser(int id)
        {
            return Uow.clientsRepository.GetBoth(id);
        }

        public users GetUserUser(int id)
        {
            return Uow.usersRepository.GetBoth(id);
        }

        public static clients GetUserST(UnitOfWork uow, int id)
        {
            return uow.clientsRepository.GetBoth(id);
        }

        public static users GetUserUsersST(UnitOfWork uow, int id)
        {
            return uow.usersRepository.GetBoth(id);
        }

        /// <summary>
        /// Stores the new password as the other flows do (its hash, with a new salted sid).
        /// </summary>
        public clients SetNewPassword(clients user, string newPassword)
        {
            var salt = new AppConfigHelper(Uow).getsalt();
            var pass = new BLL.Core.Password(newPassword);
            user.password = pass.Hash;
            user.sid = pass.getsid(user.email, newPassword, salt);
            Save(user);
            return user;
        }

        public bool UpdateProfile(clients user)
        {
            return Save(user);
        }

        /// <summary>
        /// Saved through a context of its own, so a client loaded by any unit of work can be passed.
        /// </summary>
        private static bool Save(clients user)
        {
            using (var uow = new UnitOfWork())
            {
                uow.clientsRepository.Update(user);
                return uow.Commit() >= 0;
            }
        }
    }
}
