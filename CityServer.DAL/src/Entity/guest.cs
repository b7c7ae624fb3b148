/*
 * Holds a guest row: a creation time, optional city_id and street_id, a house string, optional
 * gmlat/gmlng and a guest_id string.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class guest : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        System.DateTime? _datecreate;
        public Nullable<System.DateTime> datecreate {
            get { return this._datecreate; }
            set { if (this._datecreate != value) { this._datecreate = value; } }
        }
    
        int? _city_id;
        public Nullable<int> city_id {
            get { return this._city_id; }
            set { if (this._city_id != value) { this._city_id = value; } }
        }
    
        int? _street_id;
        public Nullable<int> street_id {
            get { return this._street_id; }
            set { if (this._street_id != value) { this._street_id = value; } }
        }
    
        string _house;
        public string house {
            get { return this._house; }
            set { if (this._house != value) { this._house = value; } }
        }
    
        /// <summary>
        /// gmlat and gmlng are double?, unlike the non-nullable pair in cc_position, so a guest may
        /// have no position at all.
        /// </summary>
        double? _gmlat;
        public Nullable<double> gmlat {
            get { return this._gmlat; }
            set { if (this._gmlat != value) { this._gmlat = value; } }
        }
    
        double? _gmlng;
        public Nullable<double> gmlng {
            get { return this._gmlng; }
            set { if (this._gmlng != value) { this._gmlng = value; } }
        }
    
        /// <summary>
        /// guest_id is a string kept beside the int id; the two are unrelated in this class, and
        /// the same string type is used for guest_id in kp_rating.
        /// </summary>
        string _guest_id;
        public string guest_id {
            get { return this._guest_id; }
            set { if (this._guest_id != value) { this._guest_id = value; } }
        }
    }
}
