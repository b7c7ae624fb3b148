using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Row keyed by an overridden Int64 id with date, user_id, Int64 quest_id and answer_id,
    /// transfer_to, transfer_type, days_to and a note.
    /// </summary>
    public class treat_quest_history : BaseEntity<Int64>
    {

        public override Int64 id { get; set; }
        public System.DateTime date { get; set; }
        public System.Int32 user_id { get; set; }
        public System.Int64 quest_id { get; set; }
        public System.Int32 transfer_to { get; set; }
        public System.Int32 transfer_type { get; set; }
        public System.String note { get; set; }
        public System.Int64 answer_id { get; set; }
        public System.Int32 days_to { get; set; }
    

    }

}
