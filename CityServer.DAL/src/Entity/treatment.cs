using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record with a reg_no string and the inherited Int32 id, holding date_create and creator,
    /// Int32 way, type, sign and reason values, ref_ fields, client_id, state, stage and exec
    /// values, content and resolution text, and an Int64 answer.
    /// </summary>
    public class treatment : BaseEntity<Int32>
    {

        public System.String reg_no { get; set; }
        public System.DateTime date_create { get; set; }
        public System.Int32 creator { get; set; }
        public System.Int32 way { get; set; }
        public System.Int32 type { get; set; }
        public System.Int32 collective { get; set; }
        public System.Int32 sign { get; set; }
        public System.Int32 reason { get; set; }
        public System.Int32 ref_from { get; set; }
        public System.String ref_num { get; set; }
        /// <summary>
        /// ref_date and ref_time are strings, unlike date_create and deadline, so this type
        /// enforces no date or time format on them.
        /// </summary>
        public System.String ref_date { get; set; }
        public System.String ref_time { get; set; }
        public System.Int32 client_id { get; set; }
        public System.Int32 state { get; set; }
        /// <summary>
        /// date_close, deadline and date_res are non-nullable DateTime, so each reads as
        /// DateTime.MinValue, not null, when never assigned.
        /// </summary>
        public System.DateTime date_close { get; set; }
        public System.Int32 questions { get; set; }
        public System.Int32 stage { get; set; }
        public System.Int32 exec { get; set; }
        /// <summary>
        /// exec, resolution_exec and assembly_exec are three separate Int32 values, each plain
        /// rather than nullable, so an unset one reads as 0.
        /// </summary>
        public System.Int32 resolution_exec { get; set; }
        public System.Int32 assembly_exec { get; set; }
        public System.String content { get; set; }
        public System.String resolution { get; set; }
        public System.DateTime deadline { get; set; }
        public System.DateTime date_res { get; set; }
        public System.Int32 resolution_reject { get; set; }
        /// <summary>
        /// answer is Int64, while id here stays Int32.
        /// </summary>
        public System.Int64 answer { get; set; }
    

    }

}
