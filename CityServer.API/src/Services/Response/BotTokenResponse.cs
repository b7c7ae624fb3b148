/*
 * Response that adds a token string to the members of BotBaseResponse.
 */
using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    [DataContract]
    public class BotTokenResponse : BotBaseResponse
    {
        [DataMember]
        public string Token { get; set; }
    }
}
