/*
 * Holds a comment row with text, a required date, a long cc_id, an optional user_id and a changes
 * string, each behind a setter that writes only a differing value.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class cc_comment : BaseEntity<int>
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
    
        /// <summary>
        /// date is a non-nullable DateTime, so a comment that is never given a date reads
        /// default(DateTime), not null.
        /// </summary>
        System.DateTime _date;
        public System.DateTime date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        long _cc_id;
        public long cc_id {
            get { return this._cc_id; }
            set { if (this._cc_id != value) { this._cc_id = value; } }
        }
    
        /// <summary>
        /// user_id is int?, so a comment can carry no user; null and 0 are different states.
        /// </summary>
        int? _user_id;
        public Nullable<int> user_id {
            get { return this._user_id; }
            set { if (this._user_id != value) { this._user_id = value; } }
        }

        string _changes;
        public string changes
        {
            get { return this._changes; }
            set { if (this._changes != value) { this._changes = value; } }
        }
    }
}
