using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with a name, cond and cond_name, a steps count, docs
    /// and fields strings, and max_day, depart_owner, depart_exec and renewed Int32 values.
    /// </summary>
    public class routings : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public System.Int32 cond { get; set; }
        public System.String cond_name { get; set; }
        public System.Int32 steps { get; set; }
        public System.String docs { get; set; }
        public System.Int32 max_day { get; set; }
        public System.Int32 depart_owner { get; set; }
        public System.Int32 depart_exec { get; set; }
        public System.Int32 renewed { get; set; }
        public System.String fields { get; set; }
    

    }

}
