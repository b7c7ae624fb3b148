/*
 * Data contracts for chat data. ChatModel, ChatLineModel and ChatRoomModel carry ids, string dates
 * and flags, and CheckChatModel carries an optional room id with a nullable last-read time. They
 * hold no logic, and on a type marked [DataContract] only the [DataMember] properties are
 * serialized.
 */
using System.Runtime.Serialization;

namespace CityServer.DAL
{
    [DataContract]
    public class ChatModel
    {
        [DataMember]
        public long id { get; set; }
        [DataMember]
        public string create_date { get; set; }
        [DataMember]
        public string lr_date { get; set; }
        [DataMember]
        public long room_id { get; set; }
        [DataMember]
        public int client_id { get; set; }
        [DataMember]
        public bool is_closed { get; set; }
    }

    [DataContract]
    public class ChatLineModel
    {
        [DataMember]
        public long id { get; set; }
        [DataMember]
        public string create_date { get; set; }
        [DataMember]
        public long room_id { get; set; }
        [DataMember]
        public int client_id { get; set; }
        [DataMember]
        public string text { get; set; }
    }

    [DataContract]
    public class ChatRoomModel
    {
        [DataMember]
        public long id { get; set; }
        [DataMember]
        public string create_date { get; set; }
        [DataMember]
        public string close_date { get; set; }
        [DataMember]
        public string lm_date { get; set; }
        [DataMember]
        public int moderator { get; set; }
        [DataMember]
        public long contact_id { get; set; }
        [DataMember]
        public string name { get; set; }
        [DataMember]
        public string about { get; set; }
        [DataMember]
        public bool is_public { get; set; }
        [DataMember]
        public bool is_closed { get; set; }
    }

    /// <summary>
    /// Unlike the three classes above, this class has no [DataContract] attribute.
    /// </summary>
    public class CheckChatModel
    {
        /// <summary>
        /// Both members are nullable, so a request can leave either one out and it arrives as null.
        /// </summary>
        [DataMember]
        public long? room_id { get; set; }
        [DataMember]
        public System.DateTime? lastread_date { get; set; }
    }
}
