/*
 * Same shape as BotGetGuestKPRequest but keyed by a numeric UserId; all three int members read 0
 * when absent.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotGetUserKPRequest
    {
        [DataMember]
        public int UserId { get; set; }
        
        [DataMember]
        public int KpId { get; set; }

        [DataMember]
        public int Rate { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
