/*
 * Record pairing an overridden Int32 id with a single name string.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class dir_treat_type : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
    

    }

}
