/*
 * Record keyed by an overridden Int32 id with name and name_ukr strings and an Int32 deleted
 * value.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gcc_area : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.String name_ukr { get; set; }
        public System.Int32 deleted { get; set; }
    

    }

}
