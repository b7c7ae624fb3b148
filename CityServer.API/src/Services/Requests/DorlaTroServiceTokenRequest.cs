/*
 * Input carrying one API key string, which is explicitly initialized to null.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class DorlaTroServiceTokenRequest
    {
        [DataMember]
        public string ApiKey { get; set; } = null;
    }
}
