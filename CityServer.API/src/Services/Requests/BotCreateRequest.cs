/*
 * Input for creating an entry from a bot: user, problem and reason ids, a location given both as
 * ids and as free text, a comment, a ShowOnSite flag and photo strings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotCreateRequest
    {
        /// <summary>
        /// The ids are nullable, so a missing id stays null instead of becoming 0, while ShowOnSite
        /// is a plain bool that defaults to false.
        /// </summary>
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

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public bool ShowOnSite { get; set; }

        [DataMember]
        public IEnumerable<string> Photos { get; set; }
    }
}
