/*
 * Data contract carrying nullable ids for user, problem, reason and city/street, together with
 * house, flat, comment, source flags and a list of photo strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services
{
    [DataContract]
    public class DorlaTroAddRequest
    {
        [DataMember]
        public int? UserId { get; set; }
        
        [DataMember]
        public int? ProblemId { get; set; }
        
        [DataMember]
        public int? ReasonId { get; set; }
        
        [DataMember]
        public int? CityId { get; set; }
        
        [DataMember]
        public int? StreetId { get; set; }
        
        [DataMember]
        public string House { get; set; }
        
        [DataMember]
        public string Flat { get; set; }
        
        [DataMember]
        public string Comment { get; set; }
        
        /// <summary>
        /// Not nullable, so an omitted value reads as false.
        /// </summary>
        [DataMember]
        public bool ShowOnSite { get; set; }
        
        [DataMember]
        public int? IsMobileApp { get; set; }
        
        [DataMember]
        public int? IsChatBot { get; set; }
        
        [DataMember]
        public int? AcbboId { get; set; }
        
        /// <summary>
        /// Unlike the other ids this one is not nullable, so an omitted KpId reads as 0 and cannot
        /// be told apart from an explicit 0.
        /// </summary>
        [DataMember]
        public int KpId { get; set; }
        
        [DataMember]
        public IEnumerable<string> Photos { get; set; }
    }
}
