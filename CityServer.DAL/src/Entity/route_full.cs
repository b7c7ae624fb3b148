using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with a routings_id and step number, a name, and type,
    /// staff, beginday and endday Int32 values.
    /// </summary>
    public class route_full : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.Int32 step { get; set; }
        public System.Int32 routings_id { get; set; }
        public System.String name { get; set; }
        public System.Int32 type { get; set; }
        public System.Int32 staff { get; set; }
        public System.Int32 beginday { get; set; }
        public System.Int32 endday { get; set; }
    

    }

}
