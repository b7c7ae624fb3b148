using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with a label, Int32 candelete, level and admin
    /// values, and an SByte deleted.
    /// </summary>
    public class roles : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String label { get; set; }
        public System.Int32 candelete { get; set; }
        public System.Int32 level { get; set; }
        public System.Int32 admin { get; set; }
        public SByte deleted { get; set; }
    

    }

}
