/*
 * Holds a record of three strings, connected_to, module_id and number_doc, under an int id.
 */
namespace CityServer.DAL.Entity
{
    public class connected_docs : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        string _connected_to;
        public string connected_to {
            get { return this._connected_to; }
            set { if (this._connected_to != value) { this._connected_to = value; } }
        }
    
        /// <summary>
        /// module_id and number_doc are strings, not numbers, so the setter compares them as text
        /// and leading zeros are kept.
        /// </summary>
        string _module_id;
        public string module_id {
            get { return this._module_id; }
            set { if (this._module_id != value) { this._module_id = value; } }
        }
    
        string _number_doc;
        public string number_doc {
            get { return this._number_doc; }
            set { if (this._number_doc != value) { this._number_doc = value; } }
        }
    }
}
