/*
 * Record keyed by an overridden Int32 id with name and name_ukr strings and a nullable Int32 code.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gcc_client_category : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.String name_ukr { get; set; }
        public Nullable<System.Int32> code { get; set; }
    

    }

}
