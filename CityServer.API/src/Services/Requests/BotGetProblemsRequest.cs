/*
 * Request model holding one serializable string, Lang, for data-contract serializers.
 */
using System.Runtime.Serialization;
using System.Web;

namespace CityServer.API.Services.Requests
{
    public class BotGetProblemsRequest
    {
        /// <summary>
        /// Lang is null until a caller or deserializer sets it.
        /// </summary>
        [DataMember]
        public string Lang { get; set; }
    }
}
