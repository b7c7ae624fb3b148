/*
 * Record keyed by an overridden Int32 id that holds reg_num, doc_num and deal_num strings, a date
 * and a date_control, correspondent, content, executor, header and depart text, and linked Int32
 * and SByte values.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class office : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String reg_num { get; set; }
        public System.DateTime date { get; set; }
        /// <summary>
        /// doc_date is a string, unlike date and date_control, so this type enforces no date format
        /// on it.
        /// </summary>
        public System.String doc_date { get; set; }
        public System.String doc_num { get; set; }
        public System.String from_corresp { get; set; }
        public System.DateTime date_control { get; set; }
        public System.String content { get; set; }
        public System.String executor { get; set; }
        public System.Int32 odt_id { get; set; }
        /// <summary>
        /// sheets_count, sheets_app_count and res_id are SByte, so each holds at most 127.
        /// </summary>
        public SByte sheets_count { get; set; }
        public SByte sheets_app_count { get; set; }
        public System.String header { get; set; }
        public SByte res_id { get; set; }
        public System.String deal_num { get; set; }
        public System.Int32 connected_doc { get; set; }
        public System.String depart { get; set; }
    

    }

}
