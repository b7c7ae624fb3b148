/*
 * Record with idoblast, nameobl and a gps_oblasttype reference typeobls, holding gps_oblastpoint
 * children that refer back through ididefobl.
 */
using System;
using System.Collections.Generic;

namespace CityServer.DAL.Entity
{

    public class gps_oblast : BaseEntity<Int32>
    {

        public System.Int32 idoblast { get; set; }
        public System.String nameobl { get; set; }
        public gps_oblasttype typeobls { get; set; }
        public virtual ICollection<gps_oblastpoint> gps_oblastpoints { get; set; }
    

    }

}
