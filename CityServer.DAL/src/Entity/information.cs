/*
 * Holds an entry with an optional parent_id, title, url, description and position, keyed by the id
 * it inherits from BaseEntity<int> with no override.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class information : BaseEntity<int>
    {
        /// <summary>
        /// parent_id is int?, the same type as id; null is distinct from 0, and no link is checked
        /// here.
        /// </summary>
        int? _parent_id;
        public Nullable<int> parent_id {
            get { return this._parent_id; }
            set { if (this._parent_id != value) { this._parent_id = value; } }
        }
    
        string _title;
        public string title {
            get { return this._title; }
            set { if (this._title != value) { this._title = value; } }
        }
    
        string _url;
        public string url {
            get { return this._url; }
            set { if (this._url != value) { this._url = value; } }
        }
    
        string _description;
        public string description {
            get { return this._description; }
            set { if (this._description != value) { this._description = value; } }
        }
    
        /// <summary>
        /// position is int?, so entries without one read null; nothing here sorts by it.
        /// </summary>
        int? _position;
        public Nullable<int> position {
            get { return this._position; }
            set { if (this._position != value) { this._position = value; } }
        }
    }
}
