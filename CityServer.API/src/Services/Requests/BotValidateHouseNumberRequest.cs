/*
 * Input carrying one house number as a string for validation.
 */
using System.Runtime.Serialization;
using System.Web;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotValidateHouseNumberRequest
    {
        [DataMember]
        public string HouseNumber { get; set; }
    }
}
