/*
 * A lookup row keyed by sbyte, so ids range from -128 to 127, with name_ua and name_rus strings.
 */
namespace CityServer.DAL.Entity
{
    public class dir_kinship : BaseEntity<sbyte>
    {
        sbyte _id;
        public override sbyte id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        string _name_ua;
        public string name_ua {
            get { return this._name_ua; }
            set { if (this._name_ua != value) { this._name_ua = value; } }
        }
    
        string _name_rus;
        public string name_rus {
            get { return this._name_rus; }
            set { if (this._name_rus != value) { this._name_rus = value; } }
        }
    }
}
