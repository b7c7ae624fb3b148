/*
 * Defines the JSON bodies for chat operations: joining, connecting to and checking a room, paging
 * messages and posting one. Ids and paging values are nullable, so members absent from the body
 * arrive as null. Dates travel as strings.
 */
using System.Runtime.Serialization;
using CityServer.DAL.Core;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class AddToChatRequest
    {
        [DataMember]
        public long? room_id { get; set; }
        [DataMember]
        public int? client_id { get; set; }
    }

    [DataContract]
    public class ConnectToChatRequest
    {
        [DataMember]
        public long? room_id { get; set; }
    }

    public class CheckChatRequest
    {
        [DataMember]
        public long? room_id { get; set; }
        [DataMember]
        public string lastread_date { get; set; }
    }

    [DataContract]
    public class DownLoadMessagesRequest
    {
        [DataMember]
        public long? room_id { get; set; }
        /// <summary>
        /// Kept as a string; any parsing into a date happens wherever the request is handled.
        /// </summary>
        [DataMember]
        public string after_date { get; set; }
        [DataMember]
        public int? page { get; set; }
        [DataMember]
        public int? pagesize { get; set; }
    }

    [DataContract]
    public class AddMessageRequest
    {
        [DataMember]
        public long? room_id { get; set; }
        [DataMember]
        public string text { get; set; }
        [DataMember]
        public int? pagesize { get; set; }
    }

}
