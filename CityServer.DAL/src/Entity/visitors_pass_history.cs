using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with user_creator, response_user and an Int64
    /// visitor_id, a date, pass_date and pass_days, office and mission strings, and Int32 vip and
    /// unlimpass values.
    /// </summary>
    public class visitors_pass_history : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.Int32 user_creator { get; set; }
        public System.Int32 response_user { get; set; }
        /// <summary>
        /// visitor_id is Int64, the same width as the id of visitors.
        /// </summary>
        public System.Int64 visitor_id { get; set; }
        public System.DateTime date { get; set; }
        public System.DateTime pass_date { get; set; }
        public System.Int32 pass_days { get; set; }
        public System.String office { get; set; }
        public System.String mission { get; set; }
        public System.Int32 vip { get; set; }
        public System.Int32 unlimpass { get; set; }
    

    }

}
