/*
 * A lookup row of an int id and a name string; each setter writes only when the value differs.
 */
namespace CityServer.DAL.Entity
{
    public class dir_referral : BaseEntity<int>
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
    }
}
