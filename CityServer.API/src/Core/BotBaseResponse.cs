using System.Runtime.Serialization;

namespace CityServer.API.Core
{
    /// <summary>
    /// Base of the answers to bots: Status is "ok" or "fail".
    /// </summary>
    [DataContract]
    public class BotBaseResponse
    {
        [DataMember]
        public string Status { get; set; }
    }
}
