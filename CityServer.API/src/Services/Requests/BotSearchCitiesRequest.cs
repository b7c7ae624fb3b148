/*
 * Input with a nullable region id, search text and a language string, any of which may be unset.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotSearchCitiesRequest
    {
        [DataMember]
        public int? RegionId { get; set; }

        [DataMember]
        public string Search { get; set; }
        
        [DataMember]
        public string Lang { get; set; }
    }
}
