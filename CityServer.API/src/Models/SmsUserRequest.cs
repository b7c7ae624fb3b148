/*
 * Carries data for phone-based users: SmsUserRequest holds personal, address, platform and
 * verification fields, while GetUserRequest holds only a phone number.
 */
using CityServer.API.Models;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace CityServer.API.Models
{
    [DataContract]
    public class SmsUserRequest
    {
        /// <summary>
        /// String members start as empty strings when built with new, and members without an
        /// explicit Name use the property name as written, giving mixed wire names such as
        /// Password, surname and middle_name.
        /// </summary>
        [DataMember]
        public string Password { get; set; } = string.Empty;
        [DataMember]
        public string surname { get; set; } = string.Empty;
        [DataMember]
        public string name { get; set; } = string.Empty;
        [DataMember]
        public string middle_name { get; set; } = string.Empty;

        /// <summary>
        /// Int members such as gender and platform read 0 when absent, while cityid and streetid
        /// stay null.
        /// </summary>
        [DataMember(Name = "gender")]
        public int gender { get; set; }        

        [DataMember(Name = "cityid")]
        public int? cityid { get; set; }

        [DataMember(Name = "streetid")]
        public int? streetid { get; set; }
        [DataMember]
        public string address { get; set; } = string.Empty;
        [DataMember]
        public string house { get; set; } = string.Empty;
        [DataMember]
        public string flat { get; set; } = string.Empty;
        [DataMember(Name = "platform")]
        public int platform { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; } = string.Empty;
        [DataMember]
        public string VerificationCode { get; set; } = string.Empty;
        [DataMember]
        public bool IsVerified { get; set; } = false;
    }

    [DataContract]
    public class GetUserRequest
    {
        [DataMember]
        public string PhoneNumber { get; set; } = string.Empty;
    }

}
