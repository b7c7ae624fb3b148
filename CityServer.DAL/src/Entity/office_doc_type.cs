using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with an Int32 id_dep, a name and a nomencl_pref
    /// string.
    /// </summary>
    public class office_doc_type : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.Int32 id_dep { get; set; }
        public System.String name { get; set; }
        public System.String nomencl_pref { get; set; }
    

    }

}
