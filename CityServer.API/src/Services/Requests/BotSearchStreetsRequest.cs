/*
 * Street search input that carries only search text and a language string.
 */
using System.Web;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotSearchStreetsRequest
    {
        [DataMember]
        public string Search { get; set; }

        [DataMember]
        public string Lang { get; set; }
    }
}
