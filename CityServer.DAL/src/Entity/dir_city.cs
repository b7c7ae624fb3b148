/*
 * Holds a city row: a name with its _ukr twin, a deleted marker, an IsOsm marker, an optional
 * area_id and an id_visicom string.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_city : BaseEntity<int>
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
    
        sbyte _deleted;
        public sbyte deleted {
            get { return this._deleted; }
            set { if (this._deleted != value) { this._deleted = value; } }
        }
    
        string _name_ukr;
        public string name_ukr {
            get { return this._name_ukr; }
            set { if (this._name_ukr != value) { this._name_ukr = value; } }
        }
    
        /// <summary>
        /// deleted and IsOsm are non-nullable sbytes that read 0 until set, while area_id is int?,
        /// so its null is distinct from 0.
        /// </summary>
        sbyte _IsOsm;
        public sbyte IsOsm {
            get { return this._IsOsm; }
            set { if (this._IsOsm != value) { this._IsOsm = value; } }
        }
    
        int? _area_id;
        public Nullable<int> area_id {
            get { return this._area_id; }
            set { if (this._area_id != value) { this._area_id = value; } }
        }
    
        /// <summary>
        /// id_visicom is a string, not a number, so it is compared as text and kept exactly as
        /// given.
        /// </summary>
        string _id_visicom;
        public string id_visicom {
            get { return this._id_visicom; }
            set { if (this._id_visicom != value) { this._id_visicom = value; } }
        }
    }
}
