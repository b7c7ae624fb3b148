/*
 * Record keyed by an overridden Int32 id with name, typemarshrut and marshopis, and the parent
 * side of three child record types.
 */
using System;
using System.Collections.Generic;

namespace CityServer.DAL.Entity
{

    public class gps_marshrut : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.Int32 typemarshrut { get; set; }
        public System.String marshopis { get; set; }
        /// <summary>
        /// Each child type in these collections has its own gps_marshrut field back to this class:
        /// idefmarsh, idmarsh and id_marshrut respectively.
        /// </summary>
        public virtual ICollection<gps_marshsostdo> gps_marshsostdos { get; set; }
        public virtual ICollection<gps_marshsostposle> gps_marshsostposles { get; set; }
        public virtual ICollection<gps_pointmarshrut> gps_pointmarshruts { get; set; }
    

    }

}
