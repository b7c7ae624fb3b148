/*
 * Record keyed by an overridden Int32 id with surname, name, middle_name, email, password and sid
 * strings, email confirmation values, an oldemail and a SignUpJson string.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class not_confirmed_clients : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String surname { get; set; }
        public System.String name { get; set; }
        public System.String middle_name { get; set; }
        public System.String email { get; set; }
        public System.String password { get; set; }
        public System.String sid { get; set; }
        /// <summary>
        /// gender, email_confirmation_date, emailchange and cl_id are nullable, so each reads as
        /// null, not 0 or DateTime.MinValue, until assigned.
        /// </summary>
        public Nullable<System.Int32> gender { get; set; }
        public System.String email_confirmation_guid { get; set; }
        public Nullable<System.DateTime> email_confirmation_date { get; set; }
        /// <summary>
        /// SByte? rather than bool?, so emailchange holds null or any value from -128 to 127.
        /// </summary>
        public Nullable<SByte> emailchange { get; set; }
        public Nullable<System.Int32> cl_id { get; set; }
        public System.String oldemail { get; set; }
        public System.String SignUpJson { get; set; }
    

    }

}
