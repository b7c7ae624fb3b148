/*
 * Input with a non-nullable int user id, which reads 0 when absent, and a comment text.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotTechIssueRequest
    {
        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public string Comment { get; set; }
    }
}
