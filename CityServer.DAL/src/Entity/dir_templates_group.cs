/*
 * Record keyed by an overridden Int32 id, holding a name and a non-nullable Int32 parent.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class dir_templates_group : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.Int32 parent { get; set; }
    

    }

}
