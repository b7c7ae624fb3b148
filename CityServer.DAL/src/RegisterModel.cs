/*
 * Data contracts for sign-up and email-change requests. Each DataMember(Name = ...) fixes its wire
 * name, so renaming a property leaves the payload unchanged. RegisterModel groups account,
 * personal and address fields with door_code, entrance and block, and holds no logic.
 */
using System.Runtime.Serialization;

namespace CityServer.DAL
{
    [DataContract]
    public class RegisterModel
    {
        [DataMember(Name = "Email")]
        public string Email { get; set; }
        [DataMember(Name = "Password")]
        public string Password { get; set; }

        #region User
        [DataMember(Name = "surname")]
        public string surname { get; set; }
        [DataMember(Name = "name")]
        public string name { get; set; }
        [DataMember(Name = "middle_name")]
        public string middle_name { get; set; }
        /// <summary>
        /// gender is a plain int, so a request that omits it yields 0. The same holds for
        /// category_id and entrance.
        /// </summary>
        [DataMember(Name = "gender")]
        public int gender { get; set; }
        [DataMember(Name = "phone")]
        public string phone { get; set; }
        [DataMember(Name = "address")]
        public string address { get; set; }
        /// <summary>
        /// cityid, distrid and streetid are nullable, so an omitted id stays null rather than
        /// becoming 0. The same holds for gmlat and gmlng.
        /// </summary>
        [DataMember(Name = "cityid")]
        public int? cityid { get; set; }
        [DataMember(Name = "distrid")]
        public int? distrid { get; set; }
        [DataMember(Name = "streetid")]
        public int? streetid { get; set; }
        [DataMember(Name = "house")]
        public string house { get; set; }
        [DataMember(Name = "flat")]
        public string flat { get; set; }
        [DataMember(Name = "gmlat")]
        public double? gmlat { get; set; }
        [DataMember(Name = "gmlng")]
        public double? gmlng { get; set; }
        [DataMember(Name = "category_id")]
        public int category_id { get; set; }
        #endregion
        #region Domofon
        [DataMember(Name = "door_code")]
        public string door_code { get; set; }
        [DataMember(Name = "entrance")]
        public int entrance { get; set; }
        [DataMember(Name = "block")]
        public string block { get; set; }
        #endregion

        /// <summary>
        /// This property has no [DataMember], so a data contract serializer neither writes nor
        /// reads it.
        /// </summary>
        public string SignUpJson { get; set; }
    }

    [DataContract]
    public class ChangeEmailModel
    {
        /// <summary>
        /// id is a plain int, so an omitted value arrives as 0.
        /// </summary>
        [DataMember(Name = "id")]
        public int id { get; set; }

        [DataMember(Name = "Email")]
        public string Email { get; set; }
    }
}
