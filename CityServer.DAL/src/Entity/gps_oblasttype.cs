/*
 * Record with idtypeobl and nametype, plus a collection of gps_oblast, whose typeobls field refers
 * to this type.
 */
using System;
using System.Collections.Generic;

namespace CityServer.DAL.Entity
{

    public class gps_oblasttype : BaseEntity<Int32>
    {

        public System.Int32 idtypeobl { get; set; }
        public System.String nametype { get; set; }
        public virtual ICollection<gps_oblast> gps_oblasts { get; set; }
    

    }

}
