/*
 * Email entry keyed by an overridden Int32 id, holding the address, file name, user, doc_num,
 * subject and message text, a send_try_cnt counter, an s_date and an is_sended value.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class emails_history : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String email { get; set; }
        public System.String file_name { get; set; }
        public System.String user { get; set; }
        public System.String doc_num { get; set; }
        public System.Int32 send_try_cnt { get; set; }
        public System.DateTime s_date { get; set; }
        /// <summary>
        /// is_sended is an SByte rather than a bool, so it can hold any value from -128 to 127.
        /// </summary>
        public SByte is_sended { get; set; }
        public System.String subject_text { get; set; }
        public System.String message_text { get; set; }
        public System.Int32 user_id { get; set; }
    

    }

}
