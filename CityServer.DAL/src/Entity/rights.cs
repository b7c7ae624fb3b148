using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id that ties a user_id to a module_id with five Int32
    /// values: rview, rcreate, redit, rreport and rdelete.
    /// </summary>
    public class rights : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.Int32 user_id { get; set; }
        public System.Int32 module_id { get; set; }
        public System.Int32 rview { get; set; }
        public System.Int32 rcreate { get; set; }
        public System.Int32 redit { get; set; }
        public System.Int32 rreport { get; set; }
        public System.Int32 rdelete { get; set; }
    

    }

}
