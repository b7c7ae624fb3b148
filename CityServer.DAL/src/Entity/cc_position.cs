/*
 * Holds a positioned address for a cc_id: a creation time, gmlat/gmlng coordinates, an int street,
 * and house, flat and address strings.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class cc_position : BaseEntity<long>
    {
        long _id;
        public override long id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        long _cc_id;
        public long cc_id {
            get { return this._cc_id; }
            set { if (this._cc_id != value) { this._cc_id = value; } }
        }
    
        System.DateTime _datecreate;
        public System.DateTime datecreate {
            get { return this._datecreate; }
            set { if (this._datecreate != value) { this._datecreate = value; } }
        }
    
        /// <summary>
        /// gmlat and gmlng are non-nullable doubles, so an unset position reads 0,0 rather than
        /// null; nothing ties either to the street or address fields.
        /// </summary>
        double _gmlat;
        public double gmlat {
            get { return this._gmlat; }
            set { if (this._gmlat != value) { this._gmlat = value; } }
        }
    
        double _gmlng;
        public double gmlng {
            get { return this._gmlng; }
            set { if (this._gmlng != value) { this._gmlng = value; } }
        }
    
        /// <summary>
        /// street is an int, while house and flat are strings, so values such as 12A fit in house.
        /// </summary>
        int _street;
        public int street {
            get { return this._street; }
            set { if (this._street != value) { this._street = value; } }
        }
    
        string _house;
        public string house {
            get { return this._house; }
            set { if (this._house != value) { this._house = value; } }
        }
    
        string _flat;
        public string flat {
            get { return this._flat; }
            set { if (this._flat != value) { this._flat = value; } }
        }
    
        /// <summary>
        /// address is a separate string; it is not built here from street, house and flat, and it
        /// can disagree with them.
        /// </summary>
        string _address;
        public string address {
            get { return this._address; }
            set { if (this._address != value) { this._address = value; } }
        }
    }
}
