using System.Web;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    /// <summary>
    /// Carries every field of DorlaTroAddRequest plus the id of the request to change.
    /// </summary>
    [DataContract]
    public class DorlaTroUpdateRequest : DorlaTroAddRequest
    { 
        [DataMember]
        public int RequestId { get; set; }
    }
}
