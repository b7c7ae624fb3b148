/*
 * A key/value row of two strings under an int id; nothing here checks that key is unique.
 */
namespace CityServer.DAL.Entity
{
    public class config : BaseEntity<int>
    {
        int _id;
        public override int id { 
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        string _key;
        public string key {
            get { return this._key; }
            set { if (this._key != value) { this._key = value; } }
        }
    
        string _value;
        public string value {
            get { return this._value; }
            // Inside this setter, value is the implicit setter parameter, not the property, so the
            // test compares the field with the incoming text.
            set { if (this._value != value) { this._value = value; } }
        }
    }
}
