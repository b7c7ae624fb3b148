/*
 * Input with one int cityId, which reads 0 when not set.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class RequestDistrictsByCity
    {
        [DataMember]
        public int cityId { get; set; }
    }
}
