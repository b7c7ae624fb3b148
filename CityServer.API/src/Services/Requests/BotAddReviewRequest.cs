/*
 * Input carrying an int request id and the review text for it.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotAddReviewRequest
    {
        [DataMember]
        public int RequestId { get; set; }

        [DataMember]
        public string Review { get; set; }
    }
}
