/*
 * Request contract with a single contact-center id that defaults to zero when omitted.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services
{
    [DataContract]
    public class DorlaTroGetRequest
    {
        [DataMember]
        public int ContactCenterId { get; set; }
    }
}
