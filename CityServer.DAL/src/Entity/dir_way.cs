/*
 * Record keyed by an overridden Int32 id with a name and a prefix string.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class dir_way : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.String prefix { get; set; }
    

    }

}
