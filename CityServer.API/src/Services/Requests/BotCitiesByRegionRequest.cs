/*
 * Input with a nullable int Id and a language string, either of which may arrive unset.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotCitiesByRegionRequest
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public string Lang { get; set; }
    }
}
