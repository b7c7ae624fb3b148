/*
 * Input linking an int request id to an image location given as a URL string.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotSaveImageRequest
    {
        [DataMember]
        public int RequestId { get; set; }
        
        [DataMember]
        public string Url { get; set; }
    }
}
