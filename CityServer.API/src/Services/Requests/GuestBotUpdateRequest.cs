/*
 * Inherits the street id and house, and adds the string guest id of the guest to change.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class GuestBotUpdateRequest: GuestBotRegisterRequest
    {
        [DataMember]
        public string GuestId { get; set; }
    }
}
