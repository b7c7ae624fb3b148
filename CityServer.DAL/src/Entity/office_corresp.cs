using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record pairing an overridden Int32 id with a single name string.
    /// </summary>
    public class office_corresp : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String name { get; set; }
    

    }

}
