/*
 * Input carrying a platform name and an API key, both as plain strings.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotApiKeyRequest
    {
        [DataMember]
        public string Platform { get; set; }

        [DataMember]
        public string ApiKey { get; set; }
    }
}
