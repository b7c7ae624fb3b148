using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with a treat_no string, Int64 quest_id and answer,
    /// exec_id, quest_kp, stage, step and col_transfers Int32 values, four DateTime values, and
    /// repair, volume, units, finance and Int32 values such as crash.
    /// </summary>
    public class treat_questions : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.String treat_no { get; set; }
        public System.String quest_num { get; set; }
        public System.Int64 quest_id { get; set; }
        public System.String details { get; set; }
        public System.Int32 exec_id { get; set; }
        public System.Int32 quest_kp { get; set; }
        /// <summary>
        /// date_to, dop_control, date and deadline are non-nullable DateTime, so each holds
        /// DateTime.MinValue rather than null when never assigned.
        /// </summary>
        public System.DateTime date_to { get; set; }
        public System.Int32 stage { get; set; }
        public System.Int32 step { get; set; }
        public System.DateTime dop_control { get; set; }
        public System.Int32 col_transfers { get; set; }
        public System.DateTime date { get; set; }
        public System.DateTime deadline { get; set; }
        public System.String exec_explain { get; set; }
        public System.Int32 repair_type { get; set; }
        /// <summary>
        /// Single keeps about seven significant digits, so a volume of 12345.678 is held as the
        /// nearest float, 12345.677734375.
        /// </summary>
        public System.Single volume { get; set; }
        public System.String units { get; set; }
        public System.String finance_source { get; set; }
        public System.Int32 project_exist { get; set; }
        public System.Int32 project_need { get; set; }
        public System.Int32 payer { get; set; }
        public System.Int32 exec_report { get; set; }
        public System.Int32 client_explain { get; set; }
        public System.Int32 crash { get; set; }
        /// <summary>
        /// answer is Int64, the same width as the id of treat_quest_answers.
        /// </summary>
        public System.Int64 answer { get; set; }
    

    }

}
