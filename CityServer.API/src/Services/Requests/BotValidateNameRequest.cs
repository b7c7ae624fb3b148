/*
 * Input carrying a single name string for validation.
 */
using System.Runtime.Serialization;
using System.Web;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotValidateNameRequest
    {
        [DataMember]
        public string Name { get; set; }
    }
}
