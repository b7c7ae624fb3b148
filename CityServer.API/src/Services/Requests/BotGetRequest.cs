/*
 * Input carrying only a language string, which may be null.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotGetRequest
    {
        [DataMember]
        public string Lang { get; set; }
    }
}
