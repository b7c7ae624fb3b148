/*
 * Links an optional kp_id to an optional street_id and a house string, with a first_kp_id kept
 * beside kp_id.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_kp_house : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        int? _kp_id;
        public Nullable<int> kp_id {
            get { return this._kp_id; }
            set { if (this._kp_id != value) { this._kp_id = value; } }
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
        /// first_kp_id and kp_id are separate int? values; setting kp_id leaves first_kp_id
        /// unchanged, and the class never copies one into the other.
        /// </summary>
        int? _first_kp_id;
        public Nullable<int> first_kp_id {
            get { return this._first_kp_id; }
            set { if (this._first_kp_id != value) { this._first_kp_id = value; } }
        }
    }
}
