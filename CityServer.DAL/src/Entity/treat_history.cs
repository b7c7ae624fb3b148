using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with a treat_no string, Int32 stage and exec values and
    /// a date.
    /// </summary>
    public class treat_history : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.String treat_no { get; set; }
        public System.Int32 stage { get; set; }
        public System.Int32 exec { get; set; }
        public System.DateTime date { get; set; }
    

    }

}
