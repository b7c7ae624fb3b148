/*
 * Credential input with a user name and a password, both as plain strings.
 */
using System.Web;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotTokenRequest
    {
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
