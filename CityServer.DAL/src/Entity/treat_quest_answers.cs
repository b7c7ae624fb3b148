using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with text, an Int64 quest_id, date, author and state, a
    /// note, rejected_by and approved_by values and a date_approve.
    /// </summary>
    public class treat_quest_answers : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.String text { get; set; }
        public System.Int64 quest_id { get; set; }
        public System.DateTime date { get; set; }
        public System.Int32 author { get; set; }
        public System.Int32 state { get; set; }
        public System.String note { get; set; }
        public System.Int32 rejected_by { get; set; }
        public System.Int32 approved_by { get; set; }
        /// <summary>
        /// Non-nullable, so date_approve holds DateTime.MinValue, not null, when never assigned.
        /// </summary>
        public System.DateTime date_approve { get; set; }
    

    }

}
