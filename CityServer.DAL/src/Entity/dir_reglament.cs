/*
 * Holds a named row with an optional int time; since time is int?, null stays distinct from 0, and
 * no unit is applied here.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_reglament : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        int? _time;
        public Nullable<int> time {
            get { return this._time; }
            set { if (this._time != value) { this._time = value; } }
        }
    
        string _name;
        public string name {
            get { return this._name; }
            set { if (this._name != value) { this._name = value; } }
        }
    }
}
