/*
 * Holds a chat row keyed by the inherited long id, with two optional dates, a required client_id
 * and an optional is_closed marker.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    /// <summary>
    /// Does not override id, so the key lives in the BaseEntity&lt;long&gt; auto-property that
    /// carries the key attributes.
    /// </summary>
    public class chat : BaseEntity<long>
    {
        System.DateTime? _create_date;
        public System.Nullable<System.DateTime> create_date {
            get { return this._create_date; }
            set { if (this._create_date != value) { this._create_date = value; } }
        }
    
        System.DateTime? _lr_date;
        public System.Nullable<System.DateTime> lr_date {
            get { return this._lr_date; }
            set { if (this._lr_date != value) { this._lr_date = value; } }
        }
    
        int _client_id;
        public int client_id {
            get { return this._client_id; }
            set { if (this._client_id != value) { this._client_id = value; } }
        }
    
        /// <summary>
        /// is_closed is sbyte?, so null, 0 and other values are three distinct states here.
        /// </summary>
        sbyte? _is_closed;
        public Nullable<sbyte> is_closed {
            get { return this._is_closed; }
            set { if (this._is_closed != value) { this._is_closed = value; } }
        }
    }
}
