using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with a name and an SByte deleted value.
    /// </summary>
    public class modules : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
        public SByte deleted { get; set; }
    

    }

}
