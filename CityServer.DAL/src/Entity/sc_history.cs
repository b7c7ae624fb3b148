using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// History row keyed by an overridden Int32 id for a service_num string, recording step, staff
    /// and user, received and passed values with their dates, a note, and overdue and byyourself
    /// values.
    /// </summary>
    public class sc_history : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String service_num { get; set; }
        public System.Int32 step { get; set; }
        public System.Int32 staff { get; set; }
        public System.Int32 user { get; set; }
        public System.Int32 received { get; set; }
        public System.Int32 passed { get; set; }
        /// <summary>
        /// date_received and date_passed are non-nullable DateTime, so either holds
        /// DateTime.MinValue, not null, when never assigned.
        /// </summary>
        public System.DateTime date_received { get; set; }
        public System.DateTime date_passed { get; set; }
        public System.String note { get; set; }
        public System.Int32 overdue { get; set; }
        public System.Int32 byyourself { get; set; }
    

    }

}
