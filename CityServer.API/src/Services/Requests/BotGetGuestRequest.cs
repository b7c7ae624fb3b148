/*
 * Input with a string guest id, a nullable street id, a house value kept as text and a language
 * string.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotGetGuestRequest
    {
        [DataMember]
        public string GuestId { get; set; }

        [DataMember]
        public int? StreetId { get; set; }

        [DataMember]
        public string House { get; set; }

        [DataMember]
        public string Lang { get; set; }
    }
}
