/*
 * Holds a street row: name and name_ukr, optional type, distr and new_id, and a deleted marker.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_street : BaseEntity<int>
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
    
        int? _type;
        public Nullable<int> type {
            get { return this._type; }
            set { if (this._type != value) { this._type = value; } }
        }
    
        /// <summary>
        /// distr is int?, the same type as the dir_distr key; null leaves the street without one.
        /// </summary>
        int? _distr;
        public Nullable<int> distr {
            get { return this._distr; }
            set { if (this._distr != value) { this._distr = value; } }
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
    
        /// <summary>
        /// new_id is int?, like id; nothing here follows it or checks that it differs from id.
        /// </summary>
        int? _new_id;
        public Nullable<int> new_id {
            get { return this._new_id; }
            set { if (this._new_id != value) { this._new_id = value; } }
        }
    }
}
