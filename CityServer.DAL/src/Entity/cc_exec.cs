/*
 * Pairs a long cc_id with an int exec_id; it keeps the id inherited from BaseEntity<int> instead
 * of overriding it.
 */
namespace CityServer.DAL.Entity
{
    public class cc_exec : BaseEntity<int>
    {
        long _cc_id;
        public long cc_id
        {
            get { return this._cc_id; }
            set { if (this._cc_id != value) { this._cc_id = value; } }
        }
    
        int _exec_id;
        public int exec_id {
            get { return this._exec_id; }
            set { if (this._exec_id != value) { this._exec_id = value; } }
        }
    }
}
