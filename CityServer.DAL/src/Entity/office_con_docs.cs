using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with connected_to and doc_num strings and an Int32
    /// module_id.
    /// </summary>
    public class office_con_docs : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String connected_to { get; set; }
        public System.Int32 module_id { get; set; }
        public System.String doc_num { get; set; }
    

    }

}
