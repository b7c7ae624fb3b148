using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with surname, name, office and tel strings and an
    /// Int32 user_id.
    /// </summary>
    public class users_all : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String surname { get; set; }
        public System.String name { get; set; }
        public System.Int32 user_id { get; set; }
        public System.String office { get; set; }
        public System.String tel { get; set; }
    

    }

}
