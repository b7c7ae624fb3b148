/*
 * Data contract for creating a client: name parts, phones, city and street ids, coordinates and
 * optional profile fields. Ids, flags and coordinates are nullable, so an absent value stays null
 * rather than zero. String fields start as empty strings when the object is created with new.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace CityServer.API.Services
{
    [DataContract]
    public class DorlaTroCreateClientRequest
    {
        [DataMember]
        public string surname { get; set; }
        
        [DataMember]
        public string name { get; set; }
        
        [DataMember]
        public string middle_name { get; set; }
        
        [DataMember]
        public int? city_id { get; set; }
        
        [DataMember]
        public string tel { get; set; }
        
        /// <summary>
        /// datecreate is a typed DateTime, while birthdayDate below is a plain string whose format
        /// the contract does not check.
        /// </summary>
        [DataMember]
        public DateTime? datecreate { get; set; }
        
        [DataMember, Description("Type of client (OptionalField) always set to 0")]
        public int? type { get; set; }
        
        [DataMember]
        public int? street_id { get; set; }
        
        /// <summary>
        /// gmlat and gmlng are separately nullable, so one coordinate can be present without the
        /// other.
        /// </summary>
        [DataMember]
        public double? gmlat { get; set; }
        
        [DataMember]
        public double? gmlng { get; set; }
        
        [DataMember]
        public int? gender { get; set; }
        
        [DataMember]
        public string mobtel { get; set; }
        
        /// <summary>
        /// check_coord is a signed byte, limited to the range -128 through 127.
        /// </summary>
        [DataMember, Description("(Optional) Empty by default")]
        public sbyte? check_coord { get; set; }
        
        [DataMember]
        public string birthdayDate { get; set; }
        
        [DataMember, Description("Type id of user (Individual, Legal entity, Anonimous etc..) from dictionary client_category (Optional) Empty by default")]
        public int? type_id { get; set; }
        
        [DataMember, Description("Category id of user (student, worker, teacher, child etc..) from dictionary client_category (Optional) Empty by default")]
        public int? category_id { get; set; }
        
        [DataMember, Description("(Optional) Empty by default")]
        public int? entrance { get; set; }
        
        [DataMember, Description("flag that indicate user is accept rules of service, 1 by default")]
        public int? accept_rules { get; set; }
        
        [DataMember, Description("(Optional) Empty by default")]
        public int? messengers_flags { get; set; }
        
        /// <summary>
        /// From here on every string property has an empty-string initializer, so code that builds
        /// the request directly gets empty strings rather than null.
        /// </summary>
        [DataMember]
        public string email { get; set; } = string.Empty;
        
        [DataMember]
        public string address { get; set; } = string.Empty;
        
        [DataMember]
        public string house { get; set; } = string.Empty;
        
        [DataMember]
        public string flat { get; set; } = string.Empty;
        
        [DataMember, Description("use for external login (Optional) Empty by default")]
        public string social { get; set; } = string.Empty;
        
        [DataMember]
        public string password { get; set; } = string.Empty;
        
        [DataMember, Description("use for external login (Optional) Empty by default")]
        public string social_login { get; set; } = string.Empty;
        
        [DataMember]
        public string addtel { get; set; } = string.Empty;
        
        [DataMember]
        public string avatar { get; set; } = string.Empty;
        
        [DataMember, Description("(Optional) Empty by default")]
        public string title { get; set; } = string.Empty;
        
        [DataMember, Description("(Optional) Empty by default")]
        public string statuses { get; set; } = string.Empty;
        
        [DataMember, Description("(Optional) Empty by default")]
        public string door_code { get; set; } = string.Empty;
        
        [DataMember, Description("(Optional) Empty by default")]
        public string block { get; set; } = string.Empty;
    }
}
