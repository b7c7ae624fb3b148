/*
 * Record keyed by an overridden Int32 id that carries two name strings, name_short and name_full,
 * each with a _ukr counterpart.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class dir_street_type : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name_short { get; set; }
        public System.String name_full { get; set; }
        public System.String name_short_ukr { get; set; }
        public System.String name_full_ukr { get; set; }
    

    }

}
