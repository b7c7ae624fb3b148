/*
 * Input with one int districtId, which reads 0 when not set.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class RequestStreetsByDistrict
    {
        [DataMember]
        public int districtId { get; set; }
    }
}
