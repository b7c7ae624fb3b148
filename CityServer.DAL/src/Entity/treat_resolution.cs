using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with a treat_no string and step, resolution and cause
    /// text, a date, res_author_id and res_exec.
    /// </summary>
    public class treat_resolution : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.String treat_no { get; set; }
        public System.Int32 step { get; set; }
        public System.String resolution { get; set; }
        public System.String cause { get; set; }
        public System.DateTime date { get; set; }
        public System.Int32 res_author_id { get; set; }
        public System.Int32 res_exec { get; set; }
    

    }

}
