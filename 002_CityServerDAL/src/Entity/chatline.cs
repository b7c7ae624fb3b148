namespace CityServer.DAL.Entity
{
    using System;
    
    /// <summary>
    /// id here is declared with new instead of override. Code that holds this object as
    /// BaseEntity&lt;long&gt; reads the base property, and code that holds it as chatline reads
    /// this one.
    /// </summary>
    public class chatline : BaseEntity<long>
    {
        long _id;
        public new long id {
            get { return this._id; }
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
            set { if (this._text != value) { this._text = value; } }
        }
    
        /// <summary>
        /// Nullable read flag. Null differs from 0.
        /// </summary>
        sbyte? _isread;
        public Nullable<sbyte> isread {
            get { return this._isread; }
            set { if (this._isread != value) { this._isread = value; } }
        }
    }
}
