/*
 * Input with a non-nullable int user id, a nullable street id and a language string.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotGetUserRequest
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int? StreetId { get; set; }

        [DataMember]
        public string Lang { get; set; }
    }
}
