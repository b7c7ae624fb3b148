/*
 * Input pairing a nullable street id with a house string.
 */
using System.Web;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotVerifyAddressRequest
    {
        [DataMember]
        public int? StreetId { get; set; }
        
        [DataMember]
        public string House { get; set; }
    }
}
