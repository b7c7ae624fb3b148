/*
 * Record with idp, tochkan and Double latp and lngp, linked to its parent gps_oblast through the
 * ididefobl reference.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class gps_oblastpoint : BaseEntity<Int32>
    {

        public System.Int32 idp { get; set; }
        public gps_oblast ididefobl { get; set; }
        public System.Int32 tochkan { get; set; }
        public System.Double latp { get; set; }
        public System.Double lngp { get; set; }
    

    }

}
