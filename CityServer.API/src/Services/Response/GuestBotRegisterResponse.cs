/*
 * Response that adds the string GuestId to the members of BotBaseResponse.
 */
using CityServer.API.Core;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    public class GuestBotRegisterResponse : BotBaseResponse
    {
        [DataMember]
        public string GuestId { get; set; }
    }
}
