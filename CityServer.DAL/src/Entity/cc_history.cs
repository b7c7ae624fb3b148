/*
 * Holds one history step keyed by a long id: cc_id and crash_id, the exec/exec_type and
 * exec_to/exec_to_type pairs, a date, a note and an int state. Every field except the string note
 * is a non-nullable value type, so unset numbers read 0 and an unset date reads default(DateTime).
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    /// <summary>
    /// Closes BaseEntity&lt;long&gt;; the override below stores the key in its own long _id.
    /// </summary>
    public class cc_history : BaseEntity<long>
    {
        long _id;
        public override long id {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    
        long _cc_id;
        public long cc_id {
            get { return this._cc_id; }
            set { if (this._cc_id != value) { this._cc_id = value; } }
        }

        /// <summary>
        /// cc_id and crash_id are both plain longs; a row may carry either, both or neither as
        /// nonzero, and nothing here checks which.
        /// </summary>
        long _crash_id;
        public long crash_id
        {
            get { return this._crash_id; }
            set { if (this._crash_id != value) { this._crash_id = value; } }
        }

        /// <summary>
        /// exec with exec_type, and exec_to with exec_to_type, are stored as four separate ints;
        /// nothing keeps either pair consistent.
        /// </summary>
        int _exec;
        public int exec {
            get { return this._exec; }
            set { if (this._exec != value) { this._exec = value; } }
        }
    
        int _exec_type;
        public int exec_type {
            get { return this._exec_type; }
            set { if (this._exec_type != value) { this._exec_type = value; } }
        }
    
        int _exec_to;
        public int exec_to {
            get { return this._exec_to; }
            set { if (this._exec_to != value) { this._exec_to = value; } }
        }
    
        int _exec_to_type;
        public int exec_to_type {
            get { return this._exec_to_type; }
            set { if (this._exec_to_type != value) { this._exec_to_type = value; } }
        }
    
        System.DateTime _date;
        public System.DateTime date {
            get { return this._date; }
            set { if (this._date != value) { this._date = value; } }
        }
    
        string _note;
        public string note {
            get { return this._note; }
            set { if (this._note != value) { this._note = value; } }
        }
    
        int _state;
        public int state {
            get { return this._state; }
            set { if (this._state != value) { this._state = value; } }
        }
    }
}
