/*
 * Holds a cause row tied to an id_problem, with name and name_ukr, an optional reglament_id and
 * exec, deleted and is_public markers, and a code string.
 */
namespace CityServer.DAL.Entity
{
    using System;
    
    public class dir_cc_cause : BaseEntity<int>
    {
        /// <summary>
        /// id_problem is a plain int, the same type as the dir_cc_problem key, and reads 0 until
        /// set.
        /// </summary>
        int _id_problem;
        public int id_problem {
            get { return this._id_problem; }
            set { if (this._id_problem != value) { this._id_problem = value; } }
        }
    
        string _name;
        public string name {
            get { return this._name; }
            set { if (this._name != value) { this._name = value; } }
        }
    
        int? _reglament_id;
        public Nullable<int> reglament_id {
            get { return this._reglament_id; }
            set { if (this._reglament_id != value) { this._reglament_id = value; } }
        }
    
        /// <summary>
        /// deleted is sbyte?; a row holds any value of it, and nothing in this class filters rows
        /// by it.
        /// </summary>
        sbyte? _deleted;
        public Nullable<sbyte> deleted {
            get { return this._deleted; }
            set { if (this._deleted != value) { this._deleted = value; } }
        }
    
        int? _exec;
        public Nullable<int> exec {
            get { return this._exec; }
            set { if (this._exec != value) { this._exec = value; } }
        }
    
        string _name_ukr;
        public string name_ukr {
            get { return this._name_ukr; }
            set { if (this._name_ukr != value) { this._name_ukr = value; } }
        }
    
        sbyte? _is_public;
        public Nullable<sbyte> is_public {
            get { return this._is_public; }
            set { if (this._is_public != value) { this._is_public = value; } }
        }
    
        /// <summary>
        /// code is a string, so leading zeros are kept and the setter compares it as text.
        /// </summary>
        string _code;
        public string code {
            get { return this._code; }
            set { if (this._code != value) { this._code = value; } }
        }

        /// <summary>
        /// The id override sits last but behaves like the others, backed by its own _id.
        /// </summary>
        int _id;
        public override int id
        {
            get { return this._id; }
            set { if (this._id != value) { this._id = value; } }
        }
    }
}
