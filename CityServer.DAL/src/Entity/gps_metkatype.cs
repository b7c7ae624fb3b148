/*
 * Record with idmet and namemet plus a collection of gps_metka, the class whose typem field refers
 * back to this type.
 */
using System;
using System.Collections.Generic;

namespace CityServer.DAL.Entity
{

    public class gps_metkatype : BaseEntity<Int32>
    {

        public System.Int32 idmet { get; set; }
        public System.String namemet { get; set; }
        public virtual ICollection<gps_metka> gps_metkas { get; set; }
    

    }

}
