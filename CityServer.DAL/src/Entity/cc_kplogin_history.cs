/*
 * Holds one login record: a kpuser_id, a required date and an ip string.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class cc_kplogin_history : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        int _kpuser_id;
        public int kpuser_id {
            get { return this._kpuser_id; }
            set { if (this._kpuser_id != value) { this._kpuser_id = value; } }
        }
    
        /// <summary>
        /// date is non-nullable and reads default(DateTime) until set.
        /// </summary>
        System.DateTime _date;
        public System.DateTime date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        /// <summary>
        /// ip is a plain string; no address format is parsed or checked.
        /// </summary>
        string _ip;
        public string ip {
            get { return this._ip; }
            set { if (this._ip != value) { this._ip = value; } }
        }
    }
}
