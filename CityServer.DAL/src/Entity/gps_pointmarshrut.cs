/*
 * Record keyed by an overridden Int32 id, tied to a gps_marshrut through id_marshrut, with
 * n_tochka and Double lat and lng.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gps_pointmarshrut : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public gps_marshrut id_marshrut { get; set; }
        public System.Int32 n_tochka { get; set; }
        public System.Double lat { get; set; }
        public System.Double lng { get; set; }
    

    }

}
