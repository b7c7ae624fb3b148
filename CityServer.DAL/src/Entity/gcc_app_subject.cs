/*
 * Record keyed by an overridden Int32 id with name, name_ukr and prefix strings and a nullable
 * Int32 code.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gcc_app_subject : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.String name_ukr { get; set; }
        public System.String prefix { get; set; }
        public Nullable<System.Int32> code { get; set; }
    

    }

}
