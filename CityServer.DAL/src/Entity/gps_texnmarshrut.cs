using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record with idtm, a gps_texnika reference ptexnika, and pmarshrut held as a plain Int32.
    /// </summary>
    public class gps_texnmarshrut : BaseEntity<Int32>
    {

        public System.Int32 idtm { get; set; }
        public gps_texnika ptexnika { get; set; }
        public System.Int32 pmarshrut { get; set; }
    

    }

}
