/*
 * Holds a photo row: a path, the owning cc_id, a type string and an is_from_admpanel bool.
 */
namespace CityServer.DAL.Entity
{
    public class cc_photo : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        /// <summary>
        /// path is stored as given; nothing here checks that it exists.
        /// </summary>
        string _path;
        public string path {
            get { return this._path; }
            set { if (this._path != value) { this._path = value; } }
        }
    
        long _cc_id;
        public long cc_id {
            get { return this._cc_id; }
            set { if (this._cc_id != value) { this._cc_id = value; } }
        }
    
        string _type;
        public string type {
            get { return this._type; }
            set { if (this._type != value) { this._type = value; } }
        }

        /// <summary>
        /// A non-nullable bool, false until set, so it has only two states, unlike the sbyte?
        /// markers in other entities.
        /// </summary>
        bool _is_from_admpanel;
        public bool is_from_admpanel
        {
            get { return this._is_from_admpanel; }
            set { if (this._is_from_admpanel != value) { this._is_from_admpanel = value; } }
        }
    }
}
