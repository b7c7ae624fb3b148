/*
 * Filter input in which every member is nullable, so an unset date bound or flag stays null;
 * Approved, Blocked and Closed are ints rather than bools.
 */
using System;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class DorlaTroGetRequestsByFilter
    {
        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        [DataMember]
        public int? Approved { get; set; }

        [DataMember]
        public int? Blocked { get; set; }

        [DataMember]
        public int? Closed { get; set; }

        [DataMember]
        public int? ProblemId { get; set; }
    }
}
