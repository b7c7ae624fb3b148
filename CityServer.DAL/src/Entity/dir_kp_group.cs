/*
 * Holds a group row with a name, an int parent and an sbyte object_type.
 */
namespace CityServer.DAL.Entity
{
    public class dir_kp_group : BaseEntity<int>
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
    
        /// <summary>
        /// parent is a plain int that reads 0 until set; nothing here checks that it differs from
        /// id or guards against cycles.
        /// </summary>
        int _parent;
        public int parent {
            get { return this._parent; }
            set { if (this._parent != value) { this._parent = value; } }
        }
    
        sbyte _object_type;
        public sbyte object_type {
            get { return this._object_type; }
            set { if (this._object_type != value) { this._object_type = value; } }
        }
    }
}
