/*
 * Returns a token together with a status, both as strings, and has no base class.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    public class ServiceTokenResponse
    {
        [DataMember]
        public string Token { get; set; }

        [DataMember]
        public string Status { get; set; }
    }
}
