/*
 * Input with an email address and a platform name, both as plain strings.
 */
using System.Web;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotEmailRequest
    {
        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Platform { get; set; }
    }
}
