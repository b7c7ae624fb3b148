/*
 * Email entry keyed by an overridden Int32 id with the same address, file, user, doc_num,
 * send_try_cnt, subject, message and user_id fields as emails_history, plus a date and no sent
 * value.
 */
using System;

namespace CityServer.DAL.Entity
{
    public class emails_queue : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.DateTime date { get; set; }
        public System.String email { get; set; }
        public System.String file_name { get; set; }
        public System.String user { get; set; }
        public System.String doc_num { get; set; }
        public System.Int32 send_try_cnt { get; set; }
        public System.String subject_text { get; set; }
        public System.String message_text { get; set; }
        public System.Int32 user_id { get; set; }
    

    }

}
