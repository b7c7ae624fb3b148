/*
 * Input with an int request id, a nullable Mark that keeps a missing mark apart from 0, and a
 * comment.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotRateRequest
    {
        [DataMember]
        public int RequestId { get; set; }

        [DataMember]
        public int? Mark { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
