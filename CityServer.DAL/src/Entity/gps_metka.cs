/*
 * Record with idm and namem, a gps_metkatype reference typem, two Double values latmet and lngmet,
 * and a metopis string.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gps_metka : BaseEntity<Int32>
    {

        public System.Int32 idm { get; set; }
        public System.String namem { get; set; }
        public gps_metkatype typem { get; set; }
        public System.Double latmet { get; set; }
        public System.Double lngmet { get; set; }
        public System.String metopis { get; set; }
    

    }

}
