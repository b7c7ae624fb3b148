/*
 * Guest input with a nullable street id and a house string; GuestBotUpdateRequest extends it with
 * a guest id.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    
    public class GuestBotRegisterRequest
    {
        /// <summary>
        /// Street id
        /// </summary>
        [DataMember]
        public int? StreetId { get; set; }

        [DataMember]
        public string House { get; set; }
    }
}
