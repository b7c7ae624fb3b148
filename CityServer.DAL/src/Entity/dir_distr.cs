/*
 * Holds a row with name, short_name and name_ukr strings, an optional city_id, a numeric prefix
 * and a deleted marker.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_distr : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        string _name;
        public string name {
            get { return this._name; }
            set { if (this._name != value) { this._name = value; } }
        }
    
        /// <summary>
        /// city_id is int?, the same type as the dir_city key; null leaves the row without a city.
        /// </summary>
        int? _city_id;
        public Nullable<int> city_id {
            get { return this._city_id; }
            set { if (this._city_id != value) { this._city_id = value; } }
        }
    
        string _short_name;
        public string short_name {
            get { return this._short_name; }
            set { if (this._short_name != value) { this._short_name = value; } }
        }
    
        /// <summary>
        /// prefix is int? here, while departs keeps prefix_doc as a string; an int drops leading
        /// zeros, so 07 is stored as 7.
        /// </summary>
        int? _prefix;
        public Nullable<int> prefix {
            get { return this._prefix; }
            set { if (this._prefix != value) { this._prefix = value; } }
        }

        sbyte? _deleted;
        public Nullable<sbyte> deleted {
            get { return this._deleted; }
            set { if (this._deleted != value) { this._deleted = value; } }
        }
    
        string _name_ukr;
        public string name_ukr {
            get { return this._name_ukr; }
            set { if (this._name_ukr != value) { this._name_ukr = value; } }
        }
    }
}
