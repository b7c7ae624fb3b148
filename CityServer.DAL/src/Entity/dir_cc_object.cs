/*
 * Holds a named object row with a _ukr name twin and an int owner_id.
 */
namespace CityServer.DAL.Entity
{
    public class dir_cc_object : BaseEntity<int>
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
    
        string _name_ukr;
        public string name_ukr {
            get { return this._name_ukr; }
            set { if (this._name_ukr != value) { this._name_ukr = value; } }
        }
    
        /// <summary>
        /// owner_id is a plain int, so an unset owner reads 0; the class does not check what it
        /// refers to.
        /// </summary>
        int _owner_id;
        public int owner_id {
            get { return this._owner_id; }
            set { if (this._owner_id != value) { this._owner_id = value; } }
        }
    }
}
