/*
 * Holds three strings, name_full, name_short and prefix_doc, under an int id; name_short is not
 * derived from name_full.
 */
namespace CityServer.DAL.Entity
{
    public class departs : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        string _name_full;
        public string name_full {
            get { return this._name_full; }
            set { if (this._name_full != value) { this._name_full = value; } }
        }
    
        string _name_short;
        public string name_short {
            get { return this._name_short; }
            set { if (this._name_short != value) { this._name_short = value; } }
        }
    
        /// <summary>
        /// prefix_doc is a free string; nothing here limits its length or content.
        /// </summary>
        string _prefix_doc;
        public string prefix_doc {
            get { return this._prefix_doc; }
            set { if (this._prefix_doc != value) { this._prefix_doc = value; } }
        }
    }
}
