/*
 * Record keyed by an overridden Int32 id with name, name_ukr and prefix strings; code and type are
 * nullable Int32s that may stay null instead of 0.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gcc_app_source : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.String name_ukr { get; set; }
        public System.String prefix { get; set; }
        public Nullable<System.Int32> code { get; set; }
        public Nullable<System.Int32> type { get; set; }
    

    }

}
