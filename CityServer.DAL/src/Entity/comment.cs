/*
 * Holds a comment row: text, a date, an int reciever, a long cc_id, an sbyte send_to_client marker
 * and an int user_id, with all value types non-nullable.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class comment : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        string _text;
        public string text {
            get { return this._text; }
            set { if (this._text != value) { this._text = value; } }
        }
    
        System.DateTime _date;
        public System.DateTime date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        /// <summary>
        /// reciever and user_id are plain ints that read 0 until set; nothing here relates one to
        /// the other.
        /// </summary>
        int _reciever;
        public int reciever {
            get { return this._reciever; }
            set { if (this._reciever != value) { this._reciever = value; } }
        }
    
        long _cc_id;
        public long cc_id {
            get { return this._cc_id; }
            set { if (this._cc_id != value) { this._cc_id = value; } }
        }
    
        /// <summary>
        /// send_to_client is a non-nullable sbyte with no unset state: it reads 0 until written.
        /// </summary>
        sbyte _send_to_client;
        public sbyte send_to_client {
            get { return this._send_to_client; }
            set { if (this._send_to_client != value) { this._send_to_client = value; } }
        }
    
        /// <summary>
        /// Unlike cc_comment, user_id here is not nullable, so a comment without a user reads 0.
        /// </summary>
        int _user_id;
        public int user_id {
            get { return this._user_id; }
            set { if (this._user_id != value) { this._user_id = value; } }
        }
    }
}
