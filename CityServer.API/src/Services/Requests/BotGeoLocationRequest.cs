/*
 * Input with a nullable user id, a latitude and longitude as nullable single-precision floats, and
 * a language string.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotGeoLocationRequest
    { 
        [DataMember]
        public int? UserId { get; set; }

        [DataMember]
        public float? Lat { get; set; }

        [DataMember]
        public float? Lng { get; set; }

        [DataMember]
        public string Lang { get; set; }      
    }  
}
