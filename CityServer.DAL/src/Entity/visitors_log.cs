using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id that records enter_date and exit_date, each with an
    /// escort value, for an Int64 visitor_id, plus response_user, autoexit, office, mission,
    /// document, operator1 and pass_creator.
    /// </summary>
    public class visitors_log : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        /// <summary>
        /// visitor_id is Int64, the same width as the id of visitors.
        /// </summary>
        public System.Int64 visitor_id { get; set; }
        public System.DateTime enter_date { get; set; }
        public System.Int32 enter_escort { get; set; }
        /// <summary>
        /// exit_date is non-nullable DateTime, so it holds DateTime.MinValue, not null, when never
        /// assigned.
        /// </summary>
        public System.DateTime exit_date { get; set; }
        public System.Int32 exit_escort { get; set; }
        public System.Int32 response_user { get; set; }
        public System.Int32 autoexit { get; set; }
        public System.String office { get; set; }
        public System.String mission { get; set; }
        public System.String document { get; set; }
        public System.Int32 operator1 { get; set; }
        public System.Int32 pass_creator { get; set; }
    

    }

}
