/*
 * Holds a file row: a name, a link, the owning cc_id, and two sbyte markers, is_public and
 * deleted.
 */
namespace CityServer.DAL.Entity
{
    public class cc_files : BaseEntity<int>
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
        /// link is stored as given; nothing here checks that it resolves or matches name.
        /// </summary>
        string _link;
        public string link {
            get { return this._link; }
            set { if (this._link != value) { this._link = value; } }
        }
    
        /// <summary>
        /// is_public and deleted are non-nullable sbytes that read 0 until set; any value from -128
        /// to 127 is stored, and the class gives none a meaning.
        /// </summary>
        sbyte _is_public;
        public sbyte is_public {
            get { return this._is_public; }
            set { if (this._is_public != value) { this._is_public = value; } }
        }
    
        long _cc_id;
        public long cc_id {
            get { return this._cc_id; }
            set { if (this._cc_id != value) { this._cc_id = value; } }
        }
    
        sbyte _deleted;
        public sbyte deleted {
            get { return this._deleted; }
            set { if (this._deleted != value) { this._deleted = value; } }
        }
    }
}
