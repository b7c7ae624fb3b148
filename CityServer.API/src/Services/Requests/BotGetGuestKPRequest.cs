/*
 * Input with a string guest id, a KpId, an integer Rate and a comment; the int members read 0 when
 * not supplied.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotGetGuestKPRequest
    {
        [DataMember]
        public string GuestId { get; set; }
        
        [DataMember]
        public int KpId { get; set; }

        [DataMember]
        public int Rate { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
