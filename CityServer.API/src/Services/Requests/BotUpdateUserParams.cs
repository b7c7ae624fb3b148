/*
 * Update input for an existing user identified by the int UserId, carrying phone, city and street
 * ids, house, flat, names, gender, password and a full address string.
 */
using System.Web;
using System.Runtime.Serialization;

namespace CityServer.API.Services.Requests
{
    public class BotUpdateUserParams
    {
        /// <summary>
        /// User id
        /// </summary>
        [DataMember]
        public int UserId { get; set; }

        /// <summary>
        /// The member set differs from BotRegisterRequest: this type has no Email or Platform, and
        /// UserId is a non-nullable int that reads 0 when absent.
        /// </summary>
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

        [DataMember]
        public string House { get; set; }

        [DataMember]
        public string Flat { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string MiddleName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string Gender { get; set; }

        [DataMember]
        public string Password { get; set; }

        /// <summary>
        /// FullAddress
        /// </summary>
        [DataMember]
        public string Address { get; set; }
    }
}
