/*
 * Record keyed by an overridden Int32 id with a name, an Int32 predprijatie and a collection of
 * gps_texnmarshrut, whose ptexnika field refers here.
 */
using System;
using System.Collections.Generic;

namespace CityServer.DAL.Entity
{

    public class gps_texnika : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.Int32 predprijatie { get; set; }
        public virtual ICollection<gps_texnmarshrut> gps_texnmarshruts { get; set; }
    

    }

}
