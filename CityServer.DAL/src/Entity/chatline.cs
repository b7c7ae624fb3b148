/*
 * Holds one chat message as an entity: long key, optional creation time, room, client, text and
 * optional read flag, each in a private field behind a property.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class chatline : BaseEntity<long>
    {
        long _id;
        /// <summary>
        /// Overrides the key declared by BaseEntity&lt;long&gt; with a long.
        /// </summary>
        public override long id {
            get { return this._id; }
            // Each setter writes the field only when the new value differs.
            set { if (this._id != value) { this._id = value; } }
        }
    
        System.DateTime? _create_date;
        public Nullable<System.DateTime> create_date {
            get { return this._create_date; }
            set { if (this._create_date != value) { this._create_date = value; } }
        }
    
        /// <summary>
        /// Room the line belongs to, matching chatroom's long key.
        /// </summary>
        long _room_id;
        public long room_id {
            get { return this._room_id; }
            set { if (this._room_id != value) { this._room_id = value; } }
        }
    
        int _client_id;
        public int client_id {
            get { return this._client_id; }
            set { if (this._client_id != value) { this._client_id = value; } }
        }
    
        string _text;
        public string text {
            get { return this._text; }
            // String != compares contents, so an equal string from another instance leaves the
            // stored reference unchanged.
            set { if (this._text != value) { this._text = value; } }
        }
    
        /// <summary>
        /// Nullable read flag. Null differs from 0.
        /// </summary>
        sbyte? _isread;
        public Nullable<sbyte> isread {
            get { return this._isread; }
            // Nullable comparison treats null and 0 as different, so setting 0 on a null flag
            // stores it.
            set { if (this._isread != value) { this._isread = value; } }
        }
    }
}
