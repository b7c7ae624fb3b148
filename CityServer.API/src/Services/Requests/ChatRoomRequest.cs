/*
 * Body for creating a chat room; an absent is_public arrives as false.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class ChatRoomRequest
    {
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string about { get; set; }
        [DataMember]
        public bool is_public { get; set; }
    }
}
