/*
 * Defines the JSON bodies for alert filtering and account changes: password change by old password
 * or SMS code, email change, and the two-step forgotten-password flow keyed by email. Optional
 * filters are nullable, and dates are carried as strings.
 */
using System.Runtime.Serialization;
using CityServer.DAL.Core;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class AlertRequest
    {
        [DataMember]
        public string lang { get; set; }
        [DataMember]
        public string content { get; set; }
        [DataMember]
        public string text { get; set; }
        /// <summary>
        /// Nullable so an absent flag can be told apart from an explicit false.
        /// </summary>
        [DataMember]
        public bool? is_alarm { get; set; }
        [DataMember]
        public int? type_id { get; set; }
        [DataMember]
        public int? city_id { get; set; }
        [DataMember]
        public string from_date { get; set; }
        [DataMember]
        public string to_date { get; set; }
    }

    [DataContract]
    public class ChangePasswordRequest
    {
        [DataMember]
        public string oldpassword { get; set; }
        [DataMember]
        public string newpassword { get; set; }
    }

    [DataContract]
    public class ChangeSmsPasswordRequest
    {
        /// <summary>
        /// With IsRequired, deserializing a body that lacks phonenumber fails instead of leaving it
        /// null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string phonenumber { get; set; }
        [DataMember]
        public string oldpassword { get; set; }
        [DataMember]
        public string newpassword { get; set; }
        /// <summary>
        /// The initializer applies only to objects built in code; the DataContract serializers
        /// create instances without running initializers, so a body without this member leaves it
        /// null.
        /// </summary>
        [DataMember]
        public string verificationcode { get; set; } = string.Empty;
    }

    public class ChangeEmailRequest
    {
        [DataMember]
        public string email { get; set; }
    }

    [DataContract]
    public class ForgotPasswordRequest
    {
        [DataMember]
        public string Email { get; set; }
    }

    [DataContract]
    public class ForgotPasswordChangeRequest
    {
        [DataMember]
        public string Email { get; set; }
        [DataMember]
        public string newpassword { get; set; }
    }
}
