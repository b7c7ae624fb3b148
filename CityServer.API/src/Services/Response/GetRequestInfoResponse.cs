/*
 * Flattened view of one request for output: a contact center id, the person's names and phone,
 * type and subject codes, detail text, a location given as city, district and street entities plus
 * house, building and apartment, two status fields, comments and two dates.
 */
using CityServer.DAL.Entity;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Response
{
    [DataContract]
    public class GetRequestInfoResponse
    {
        [DataMember]
        public long ContactCenterId { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        /// <summary>
        /// Id is an int while ContactCenterId is a long, so the two ids have different ranges.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public int? RequestType { get; set; }

        [DataMember]
        public string PersonRequestType { get; set; }

        [DataMember]
        public int? RequestSubject { get; set; }

        [DataMember]
        public string RequestDetail { get; set; }

        [DataMember]
        public dir_city City { get; set; }

        [DataMember]
        public dir_distr District { get; set; }

        [DataMember]
        public dir_street Street { get; set; }

        [DataMember]
        public string House { get; set; }

        /// <summary>
        /// BuildingNumber is a nullable int, while House and ApartmentNumber are strings.
        /// </summary>
        [DataMember]
        public int? BuildingNumber { get; set; }

        [DataMember]
        public string ApartmentNumber { get; set; }

        /// <summary>
        /// Nullable numeric status. TORVAVANRequestStatus carries a separate status as text.
        /// </summary>
        [DataMember]
        public int? ApplicationStatus { get; set; }

        [DataMember]
        public string TORVAVANRequestStatus { get; set; }

        [DataMember]
        public List<cc_comment> TORVAVANRequestComment { get; set; }

        /// <summary>
        /// Both dates are nullable, so a missing date stays null instead of reading as
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? EditDate { get; set; }

        [DataMember]
        public DateTime? CreationDate { get; set; }
    }
}
