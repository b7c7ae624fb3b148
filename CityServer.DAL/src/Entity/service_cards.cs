using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record with a service_num string and the inherited id that links route_id, client_id and
    /// user_creator, and tracks cur_etap, perfomed and rejected values with their dates, notes and
    /// document details.
    /// </summary>
    public class service_cards : BaseEntity<Int32>
    {

        public System.String service_num { get; set; }
        public System.Int32 route_id { get; set; }
        public System.DateTime date_create { get; set; }
        public System.Int32 client_id { get; set; }
        public System.String docs { get; set; }
        public System.Int32 cur_etap { get; set; }
        public System.Int32 perfomed { get; set; }
        public System.String note { get; set; }
        public System.Int32 user_creator { get; set; }
        /// <summary>
        /// use_cond, perfomed and rejected are plain Int32 values, not bools, so any integer can be
        /// stored in them.
        /// </summary>
        public System.Int32 use_cond { get; set; }
        /// <summary>
        /// date_perfomed, reject_date and doc_date are non-nullable DateTime, so an unset one reads
        /// as DateTime.MinValue rather than null.
        /// </summary>
        public System.DateTime date_perfomed { get; set; }
        public System.Int32 rejected { get; set; }
        public System.Int32 rejected_by { get; set; }
        public System.String reject_note { get; set; }
        public System.DateTime reject_date { get; set; }
        public System.DateTime doc_date { get; set; }
        public System.String doc_num { get; set; }
        public System.String doc_type { get; set; }
    

    }

}
