/*
 * Input with a nullable problem id and a language string, either of which may be unset.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotGetReasonsRequest
    {
        [DataMember]
        public int? ProblemId { get; set; }

        [DataMember]
        public string Lang { get; set; }
    }
}
