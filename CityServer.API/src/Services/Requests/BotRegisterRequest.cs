/*
 * Registration input holding a person's names, gender as text, phone, email, password and
 * platform, plus a location given both as city and street ids and as a free-text full address.
 */
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    [DataContract]
    public class BotRegisterRequest
    {
        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        /// <summary>
        /// Gender is a string here, unlike the int gender in SmsUserRequest, so code that maps
        /// between the two types must convert it.
        /// </summary>
        [DataMember]
        public string Gender { get; set; }

        [DataMember]
        public string Phone { get; set; }

        /// <summary>
        /// City id
        /// </summary>
        [DataMember]
        public int? CityId { get; set; }

        /// <summary>
        /// Street id
        /// </summary>
        [DataMember]
        public int? StreetId { get; set; }

        /// <summary>
        /// House and Flat are strings, so values that contain letters or slashes fit as given.
        /// </summary>
        [DataMember]
        public string House { get; set; }

        [DataMember]
        public string Flat { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string Platform { get; set; }

        /// <summary>
        /// Full Address 
        /// </summary>
        [DataMember]
        public string Address { get; set; }
    }
}
