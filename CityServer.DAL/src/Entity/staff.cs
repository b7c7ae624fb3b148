using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with staff_name, depart, five Int32 slots exec1 to
    /// exec5 and an SByte deleted.
    /// </summary>
    public class staff : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String staff_name { get; set; }
        public System.Int32 depart { get; set; }
        /// <summary>
        /// The slots are five fixed properties, so holding a sixth value means adding exec6 here.
        /// </summary>
        public System.Int32 exec1 { get; set; }
        public System.Int32 exec2 { get; set; }
        public System.Int32 exec3 { get; set; }
        public System.Int32 exec4 { get; set; }
        public System.Int32 exec5 { get; set; }
        public SByte deleted { get; set; }
    

    }

}
