/*
 * Links an obj_id to a street_id and a house string.
 */
namespace CityServer.DAL.Entity
{
    public class dir_cc_object_house : BaseEntity<int>
    {
        int _id;
        public override int id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        int _obj_id;
        public int obj_id {
            get { return this._obj_id; }
            set { if (this._obj_id != value) { this._obj_id = value; } }
        }
    
        int _street_id;
        public int street_id {
            get { return this._street_id; }
            set { if (this._street_id != value) { this._street_id = value; } }
        }
    
        /// <summary>
        /// house is a string, so values such as 12A fit; obj_id and street_id are plain ints that
        /// read 0 until set.
        /// </summary>
        string _house;
        public string house {
            get { return this._house; }
            set { if (this._house != value) { this._house = value; } }
        }
    }
}
