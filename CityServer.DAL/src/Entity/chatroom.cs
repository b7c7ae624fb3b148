/*
 * Holds a chat room row: create, close and lm dates, a required moderator, an optional contact_id,
 * name and about texts, is_public and is_closed markers, and an optional chat_id. Only id and
 * moderator are non-nullable value types, so they read 0 when unset.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class chatroom : BaseEntity<long>
    {
        long _id;
        public override long id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        System.DateTime? _create_date;
        public Nullable<System.DateTime> create_date {
            get { return this._create_date; }
            set { if (this._create_date != value) { this._create_date = value; } }
        }
    
        /// <summary>
        /// close_date and is_closed are separate; setting one leaves the other as it was, so a room
        /// can carry a close date while is_closed is still null.
        /// </summary>
        System.DateTime? _close_date;
        public Nullable<System.DateTime> close_date {
            get { return this._close_date; }
            set { if (this._close_date != value) { this._close_date = value; } }
        }
    
        System.DateTime? _lm_date;
        public Nullable<System.DateTime> lm_date {
            get { return this._lm_date; }
            set { if (this._lm_date != value) { this._lm_date = value; } }
        }
    
        /// <summary>
        /// moderator is a plain int, so an unset room reads 0, and this class cannot tell that from
        /// a real 0.
        /// </summary>
        int _moderator;
        public int moderator {
            get { return this._moderator; }
            set { if (this._moderator != value) { this._moderator = value; } }
        }
    
        long? _contact_id;
        public Nullable<long> contact_id {
            get { return this._contact_id; }
            set { if (this._contact_id != value) { this._contact_id = value; } }
        }
    
        string _name;
        public string name {
            get { return this._name; }
            set { if (this._name != value) { this._name = value; } }
        }
    
        string _about;
        public string about {
            get { return this._about; }
            set { if (this._about != value) { this._about = value; } }
        }
    
        sbyte? _is_public;
        public Nullable<sbyte> is_public {
            get { return this._is_public; }
            set { if (this._is_public != value) { this._is_public = value; } }
        }
    
        sbyte? _is_closed;
        public Nullable<sbyte> is_closed {
            get { return this._is_closed; }
            set { if (this._is_closed != value) { this._is_closed = value; } }
        }
    
        /// <summary>
        /// chat_id is long?, the same type as the key chat inherits; null leaves the room without
        /// one.
        /// </summary>
        long? _chat_id;
        public Nullable<long> chat_id {
            get { return this._chat_id; }
            set { if (this._chat_id != value) { this._chat_id = value; } }
        }
    }
}
