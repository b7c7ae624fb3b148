/*
 * Holds a rating row: optional rate, comment, date, kp_id and client_id, plus a guest_id string.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class kp_rating : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        /// <summary>
        /// rate is int? with no range applied; null means no rate and is distinct from 0.
        /// </summary>
        int? _rate;
        public Nullable<int> rate {
            get { return this._rate; }
            set { if (this._rate != value) { this._rate = value; } }
        }
    
        string _comment;
        public string comment {
            get { return this._comment; }
            set { if (this._comment != value) { this._comment = value; } }
        }
    
        System.DateTime? _date;
        public Nullable<System.DateTime> date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        /// <summary>
        /// kp_id is int?, the same type as the dir_kp key, which carries a use_rating marker; this
        /// class does not read it.
        /// </summary>
        int? _kp_id;
        public Nullable<int> kp_id {
            get { return this._kp_id; }
            set { if (this._kp_id != value) { this._kp_id = value; } }
        }
    
        /// <summary>
        /// client_id is int? and guest_id is a string; the class lets both be set, or neither.
        /// </summary>
        int? _client_id;
        public Nullable<int> client_id {
            get { return this._client_id; }
            set { if (this._client_id != value) { this._client_id = value; } }
        }
    
        string _guest_id;
        public string guest_id {
            get { return this._guest_id; }
            set { if (this._guest_id != value) { this._guest_id = value; } }
        }
    }
}
