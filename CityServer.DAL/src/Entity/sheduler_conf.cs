using System;

namespace CityServer.DAL.Entity
{
    /// <summary>
    /// Record keyed by an overridden Int32 id with user_name, pass, host and port, Int32
    /// portion_length, interval and timer_state, subject and message text, and an SByte
    /// send_for_all.
    /// </summary>
    public class sheduler_conf : BaseEntity<Int32>
    {

        public override Int32 id { get; set; }
        public System.String user_name { get; set; }
        public System.String pass { get; set; }
        public System.String host { get; set; }
        public System.Int32 port { get; set; }
        public System.Int32 portion_length { get; set; }
        public System.Int32 interval { get; set; }
        public System.Int32 timer_state { get; set; }
        public System.String subject_text { get; set; }
        public System.String message_text { get; set; }
        public SByte send_for_all { get; set; }
    

    }

}
