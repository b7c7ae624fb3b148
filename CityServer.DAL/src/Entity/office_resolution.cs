using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with author_res_id, created_date, commitment_date, a
    /// state and a res_reject string.
    /// </summary>
    public class office_resolution : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.Int32 author_res_id { get; set; }
        public System.DateTime created_date { get; set; }
        public System.DateTime commitment_date { get; set; }
        /// <summary>
        /// state is an SByte, so its range is -128 to 127.
        /// </summary>
        public SByte state { get; set; }
        public System.String res_reject { get; set; }
    

    }

}
