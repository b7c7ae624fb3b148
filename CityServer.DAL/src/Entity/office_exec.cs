using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with an Int32 exec and an executed_doc string.
    /// </summary>
    public class office_exec : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.Int32 exec { get; set; }
        public System.String executed_doc { get; set; }
    

    }

}
