using System;
using System.Security.Cryptography;
using System.Text;

namespace CityServer.BLL.Core
{
    /// <summary>
    /// A client's password. The clients table keeps Hash, its SHA-1 in upper-case hex; rows written
    /// before that keep the text as typed (Scrumble), which sign-in still accepts (Matches); getsid
    /// gives the salted session id.
    /// </summary>
    public class Password
    {
        public string Hash { get; private set; }
        public string Scrumble { get; private set; }

        public Password() : this(string.Empty, false)
        {
        }

        public Password(string password) : this(password, false)
        {
        }

        /// <param name="isHash">true when the text given is already the hash</param>
        public Password(string password, bool isHash)
        {
            Scrumble = password ?? string.Empty;
            Hash = isHash ? Scrumble : Sha1(Scrumble);
        }

        public bool Matches(string stored)
        {
            return stored == Hash || stored == Scrumble;
        }

        public string getsid(string email, string password, string salt)
        {
            return Sha1(email + password + salt);
        }

        private static string Sha1(string text)
        {
            using (var sha1 = SHA1.Create())
                return BitConverter.ToString(sha1.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
        }
    }
}
