/*
 * Client lookup input in which the three name parts start empty when built with new, while
 * PhoneNumber has no initializer and starts as null.
 */
using System.Web;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class DorlaTroGetClientRequest
    {
        [DataMember]
        public string Name { get; set; } = string.Empty;

        [DataMember]
        public string Surname { get; set; } = string.Empty;

        [DataMember]
        public string Middlename { get; set; } = string.Empty;

        [DataMember]
        public string PhoneNumber { get; set; }
    }
}
